// Stand-in for NGUI's UIScrollView, UIDragScrollView and SpringPanel: a panel whose content is scrolled by moving the panel and counter-shifting its clip.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum DragEffect { None, Momentum, MomentumAndSpring }

    public DragEffect dragEffect = DragEffect.MomentumAndSpring;

    protected Transform mTrans;
    protected UIPanel mPanel;
    protected Bounds mBounds;
    protected bool mCalculatedBounds;
    protected Vector3 mMomentum = Vector3.zero;
    protected float mScroll;

    public UIPanel panel { get { if (mPanel == null) Awake(); return mPanel; } }

    public virtual Bounds bounds
    {
        get
        {
            if (!mCalculatedBounds)
            {
                mCalculatedBounds = true;
                mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans);
            }
            return mBounds;
        }
    }

    protected void Awake()
    {
        mTrans = transform;
        mPanel = GetComponent<UIPanel>();
        if (mPanel == null) mPanel = gameObject.AddComponent<UIPanel>();
    }

    protected void Start() { }

    public void ResetPosition()
    {
        mCalculatedBounds = false;
        SetDragAmount(0f, 0f, false);
    }

    // x = 0 shows the left edge of the content, 1 the right edge; y = 0 the top, 1 the bottom. An axis whose content fits the view does not move.
    public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        if (mPanel == null) Awake();
        Bounds b = bounds;
        Vector4 clip = mPanel.finalClipRegion;
        Vector3 move = Vector3.zero;
        if (b.size.x > clip.z)
            move.x = (clip.x - clip.z * 0.5f) - (b.min.x + x * (b.size.x - clip.z));
        if (b.size.y > clip.w)
            move.y = (clip.y + clip.w * 0.5f) - (b.max.y - y * (b.size.y - clip.w));
        if (move != Vector3.zero) MoveRelative(move);
    }

    public virtual void MoveRelative(Vector3 relative)
    {
        if (mPanel == null) Awake();
        mTrans.localPosition += relative;
        Vector2 offset = mPanel.clipOffset;
        mPanel.clipOffset = new Vector2(offset.x - relative.x, offset.y - relative.y);
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView { get; set; }
}

public class SpringPanel : MonoBehaviour
{
    Vector3 mTarget;
    float mStrength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.mTarget = pos;
        sp.mStrength = strength;
        sp.enabled = true;
        return sp;
    }

    // Moves the panel a share of the way each frame and shifts its clip back, so the content scrolls under a fixed view.
    void Update()
    {
        Vector3 current = transform.localPosition;
        Vector3 next = Vector3.Lerp(current, mTarget, mStrength * Time.deltaTime);
        if ((next - mTarget).sqrMagnitude < 0.01f) { next = mTarget; enabled = false; }
        transform.localPosition = next;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null) panel.clipOffset = new Vector2(panel.clipOffset.x - (next.x - current.x), panel.clipOffset.y - (next.y - current.y));
    }
}
