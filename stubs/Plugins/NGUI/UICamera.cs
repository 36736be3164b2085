// Stand-in for NGUI's UICamera: the event camera's record of the object under the pointer (nothing here makes touches).
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static GameObject hoveredObject;

    public static bool IsHighlighted(GameObject go)
    {
        return go != null && hoveredObject == go;
    }
}
