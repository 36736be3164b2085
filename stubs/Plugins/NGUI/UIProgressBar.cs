// Stand-in for NGUI's UIProgressBar, UISlider and UIScrollBar: a value from 0 to 1 that notifies onChange when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] protected float mValue = 1f;

    public float value
    {
        get { return mValue; }
        // Unlike NGUI, nothing is redrawn here, and UIProgressBar.current is not set while
        // onChange runs.
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UISlider : UIProgressBar
{
    public float sliderValue { get { return value; } set { this.value = value; } }
}

public class UIScrollBar : UIProgressBar
{
    [SerializeField] float mSize = 1f;

    public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
    public float scrollValue { get { return value; } set { this.value = value; } }
}
