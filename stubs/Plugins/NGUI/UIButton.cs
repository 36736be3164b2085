// Stand-in for NGUI's UIButtonColor, UIButton and UIButtonScale: a button's enabled state, colours and normal sprite.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public Color disabledColor = Color.grey;
    Color mDefaultColor;
    bool mInitDone;

    public Color defaultColor
    {
        get { Init(); return mDefaultColor; }
        set { mInitDone = true; mDefaultColor = value; }
    }

    public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

    void Init()
    {
        if (mInitDone) return;
        mInitDone = true;
        UIWidget widget = GetComponent<UIWidget>();
        mDefaultColor = widget != null ? widget.color : Color.white;
    }

    public void UpdateColor(bool instant)
    {
        Init();
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.color = isEnabled ? defaultColor : disabledColor;
    }
}

public class UIButton : UIButtonColor
{
    [SerializeField] string mNormalSprite;

    // A disabled button turns its collider off, so it takes no clicks.
    public override bool isEnabled
    {
        // NGUI's UIButton counts as disabled when it has no enabled collider. Here a button
        // without a collider counts as enabled whenever the component is.
        get
        {
            Collider col = GetComponent<Collider>();
            return enabled && (col == null || col.enabled);
        }
        set
        {
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            else enabled = value;
            UpdateColor(true);
        }
    }

    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null) sprite.spriteName = value;
        }
    }
}

public class UIButtonScale : MonoBehaviour
{
}
