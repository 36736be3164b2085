// Stand-in for NGUI's TweenPosition, TweenScale, TweenRotation, TweenAlpha, TweenColor and TweenTransform: what each tween moves between from and to.
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float f, bool isFinished) { transform.localPosition = from * (1f - f) + to * f; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = pos;
        return Ready(comp);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void OnUpdate(float f, bool isFinished) { transform.localScale = from * (1f - f) + to * f; }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = scale;
        return Ready(comp);
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;

    /// <summary>
    /// NGUI's TweenRotation by default lerps each Euler angle, but this one always slerps, so a
    /// turn on y from 0 to 270 degrees goes the short way, by -90, instead of +270.
    /// </summary>
    protected override void OnUpdate(float f, bool isFinished) { transform.localRotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), f); }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
        comp.from = go.transform.localRotation.eulerAngles;
        comp.to = rot.eulerAngles;
        return Ready(comp);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    // The widget or panel on this object, else the first one below it.
    UIRect target
    {
        get
        {
            UIRect rect = GetComponent<UIRect>();
            return rect != null ? rect : GetComponentInChildren<UIRect>();
        }
    }

    protected override void OnUpdate(float f, bool isFinished)
    {
        UIRect rect = target;
        if (rect != null) rect.alpha = from * (1f - f) + to * f;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        UIRect rect = comp.target;
        comp.from = rect != null ? rect.alpha : 1f;
        comp.to = alpha;
        comp.delay = delay;
        return Ready(comp);
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;

    UIWidget target
    {
        get
        {
            UIWidget widget = GetComponent<UIWidget>();
            return widget != null ? widget : GetComponentInChildren<UIWidget>();
        }
    }

    protected override void OnUpdate(float f, bool isFinished)
    {
        UIWidget widget = target;
        if (widget != null) widget.color = from * (1f - f) + to * f;
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        UIWidget widget = comp.target;
        comp.from = widget != null ? widget.color : Color.white;
        comp.to = color;
        return Ready(comp);
    }
}

// Moves and turns this object from one transform's place to another's (from its own start when from is unset), scaling between their local scales.
public class TweenTransform : UITweener
{
    /// <summary>
    /// These are properties here, where NGUI has fields, and Unity does not serialize properties,
    /// so from and to can't be set in the Inspector. There is also no parentWhenFinished.
    /// </summary>
    public Transform from { get; set; }
    public Transform to { get; set; }
    Vector3 mPos, mScale;
    Quaternion mRot;
    bool mHaveStart;

    protected override void OnUpdate(float f, bool isFinished)
    {
        if (to == null) return;
        if (!mHaveStart) { mHaveStart = true; mPos = transform.position; mRot = transform.rotation; mScale = transform.localScale; }
        transform.position = (from != null ? from.position : mPos) * (1f - f) + to.position * f;
        transform.rotation = Quaternion.Slerp(from != null ? from.rotation : mRot, to.rotation, f);
        transform.localScale = (from != null ? from.localScale : mScale) * (1f - f) + to.localScale * f;
    }
}
