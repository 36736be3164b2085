// Stand-in for NGUI's UIPanel: keeps its depth, alpha and clip region (centre and size, shifted by clipOffset).
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipOffset;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
    public Vector4 finalClipRegion { get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); } }

    // Nothing is drawn, so there is nothing to rebuild.
    public void Refresh() { }

    // How far content spanning min..max must move to lie inside the clip region (or, when larger, to cover it).
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector4 clip = finalClipRegion;
        Vector2 viewMin = new Vector2(clip.x - clip.z * 0.5f, clip.y - clip.w * 0.5f);
        Vector2 viewMax = new Vector2(clip.x + clip.z * 0.5f, clip.y + clip.w * 0.5f);
        return new Vector3(Constrain(min.x, max.x, viewMin.x, viewMax.x), Constrain(min.y, max.y, viewMin.y, viewMax.y), 0f);
    }

    static float Constrain(float min, float max, float viewMin, float viewMax)
    {
        if (max - min > viewMax - viewMin)
        {
            if (min > viewMin) return viewMin - min;
            if (max < viewMax) return viewMax - max;
        }
        else
        {
            if (min < viewMin) return viewMin - min;
            if (max > viewMax) return viewMax - max;
        }
        return 0f;
    }
}
