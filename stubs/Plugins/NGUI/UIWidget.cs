// Stand-in for NGUI's UIRect and UIWidget: a rectangle that keeps its colour, alpha, depth, size and pivot.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public virtual int width { get { return mWidth; } set { mWidth = Mathf.Max(value, 2); } }
    public virtual int height { get { return mHeight; } set { mHeight = Mathf.Max(value, 2); } }

    // Share of the rectangle that lies left of / below the pivot.
    internal Vector2 pivotOffset
    {
        get
        {
            int p = (int)mPivot;
            return new Vector2(p % 3 * 0.5f, 1f - p / 3 * 0.5f);
        }
    }

    /// <summary>
    /// Only the position is rounded here. NGUI's widget also sets the local scale to the sign of x
    /// and y, with z set to 1.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
    }
}
