// Stand-in for NGUI's NGUIMath: the bounds of the widgets under a transform, in another transform's space.
using UnityEngine;

public static class NGUIMath
{
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        return CalculateRelativeWidgetBounds(trans, trans, false, true);
    }

    /// <summary>
    /// NGUI maps each widget's world corners through relativeTo's world-to-local matrix, but here
    /// only positions and scales are walked, so rotated widgets or parents give other bounds than
    /// NGUI would.
    /// </summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive, bool considerChildren)
    {
        if (relativeTo == null || content == null) return new Bounds(Vector3.zero, Vector3.zero);
        UIWidget[] widgets = considerChildren ? content.GetComponentsInChildren<UIWidget>(considerInactive) : content.GetComponents<UIWidget>();
        bool any = false;
        Vector3 min = Vector3.zero, max = Vector3.zero;
        foreach (UIWidget w in widgets)
        {
            if (!considerInactive && !w.enabled) continue;
            Vector2 po = w.pivotOffset;
            float x0 = -po.x * w.width, y0 = -po.y * w.height;
            Vector3[] corners = { new Vector3(x0, y0, 0f), new Vector3(x0 + w.width, y0 + w.height, 0f) };
            foreach (Vector3 c in corners)
            {
                Vector3 p = FromWorld(relativeTo, ToWorld(w.transform, c));
                if (!any) { min = max = p; any = true; }
                else { min = Vector3.Min(min, p); max = Vector3.Max(max, p); }
            }
        }
        if (!any)
        {
            Vector3 at = FromWorld(relativeTo, ToWorld(content, Vector3.zero));
            return new Bounds(at, Vector3.zero);
        }
        return new Bounds((min + max) * 0.5f, max - min);
    }

    // Position and scale only: NGUI layouts here are not rotated.
    static Vector3 ToWorld(Transform t, Vector3 p)
    {
        for (; t != null; t = t.parent) p = Vector3.Scale(p, t.localScale) + t.localPosition;
        return p;
    }

    static Vector3 FromWorld(Transform t, Vector3 p)
    {
        if (t == null) return p;
        p = FromWorld(t.parent, p) - t.localPosition;
        Vector3 s = t.localScale;
        return new Vector3(s.x != 0f ? p.x / s.x : 0f, s.y != 0f ? p.y / s.y : 0f, s.z != 0f ? p.z / s.z : 0f);
    }
}
