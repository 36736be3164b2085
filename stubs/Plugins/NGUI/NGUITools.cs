// Stand-in for NGUI's NGUITools: adding a prefab instance under a parent (named as the prefab), the next free widget depth, and destroying objects.
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            // The child keeps the prefab's name (the game finds such children by it).
            go.name = prefab.name;
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static int CalculateNextDepth(GameObject go)
    {
        int depth = -1;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
            depth = Mathf.Max(depth, w.depth);
        return depth + 1;
    }

    // Detached at once, so the parent no longer counts it; the object itself goes at the end of the frame.
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        Object.Destroy(obj);
    }

    public static void DestroyImmediate(Object obj)
    {
        if (obj != null) Object.DestroyImmediate(obj);
    }
}
