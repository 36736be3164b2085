// Stand-in for NGUI's UIInput: a text field whose value shows on the label below it.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    [SerializeField] string mValue = "";
    bool mSelected;

    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value ?? "";
            UILabel label = GetComponentInChildren<UILabel>();
            if (label != null) label.text = mValue;
        }
    }

    public string text { get { return value; } set { this.value = value; } }
    public bool isSelected { get { return mSelected; } set { mSelected = value; } }
    public bool selected { get { return mSelected; } set { mSelected = value; } }
}
