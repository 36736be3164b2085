// Stand-in for NGUI's UIToggle: a checked state that a click flips.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public bool startsActive = false;
    bool mIsActive;
    bool mStarted;

    // Before Start the value is the starting state.
    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set { if (mStarted) mIsActive = value; else startsActive = value; }
    }

    public bool isChecked { get { return value; } set { this.value = value; } }

    void Start()
    {
        mStarted = true;
        mIsActive = startsActive;
    }

    void OnClick()
    {
        if (enabled) value = !value;
    }
}
