// Stand-in for NGUI's UITweener: runs a factor from 0 to 1 (or back) over game time, eased by its method, then tells eventReceiver.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }

    public Method method = Method.Linear;
    public float delay = 0f;
    public float duration = 1f;
    public string callWhenFinished;
    public GameObject eventReceiver { get; set; }

    float mFactor;
    float mAmountPerDelta = 1f;
    float mDelayLeft;
    bool mStarted;

    float amountPerDelta { get { return duration > 0f ? 1f / duration : 1000f; } }

    void Update()
    {
        float delta = Time.deltaTime;
        if (!mStarted) { mStarted = true; mDelayLeft = delay; }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f) return;
            delta = -mDelayLeft;
        }
        mFactor += mAmountPerDelta * delta;
        if (mFactor > 0f && mFactor < 1f) { Sample(mFactor, false); return; }
        mFactor = Mathf.Clamp01(mFactor);
        Sample(mFactor, true);
        enabled = false;
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
    }

    void Sample(float factor, bool isFinished)
    {
        float f = Mathf.Clamp01(factor);
        switch (method)
        {
            case Method.EaseIn: f = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - f)); break;
            case Method.EaseOut: f = Mathf.Sin(0.5f * Mathf.PI * f); break;
            case Method.EaseInOut: f = f - Mathf.Sin(2f * Mathf.PI * f) / (2f * Mathf.PI); break;
            case Method.BounceIn: f = Bounce(f); break;
            case Method.BounceOut: f = 1f - Bounce(1f - f); break;
        }
        OnUpdate(f, isFinished);
    }

    // Reaches 1 with three shrinking bounces.
    static float Bounce(float t)
    {
        if (t < 1f / 2.75f) return 7.5625f * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }

    // Plays back from where it stands when it has moved forward, else forward.
    public void Toggle()
    {
        mAmountPerDelta = mFactor > 0f ? -amountPerDelta : amountPerDelta;
        mStarted = false;
        enabled = true;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    // Sets a tween of type T on go going forward from 0 over duration; the caller sets from/to, then calls Ready.
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = comp.amountPerDelta;
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.enabled = true;
        return comp;
    }

    // A tween of no duration jumps to its end at once.
    protected static T Ready<T>(T comp) where T : UITweener
    {
        if (comp.duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}
