/*
 * Plays a click sound, then turns a key label into one of three static events: Enter raises
 * submit, the left-arrow key raises backspace, and any other key raises the word event.
 */
using System;
using UnityEngine;

/// <summary>
/// 客製化輸入法管理
/// </summary>
public class CustomKeyboardManager : MonoBehaviour
{

    public static event EventHandler OnWordReceiver;

    public static event EventHandler OnSubmitPress;

    public static event EventHandler OnBackSpacePress;

    /// <summary>
    /// 按鈕點擊回傳事件
    /// </summary>
    /// <param name="key">回傳的按鍵文字</param>
    public void OnButtonEvent(string key)
    {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);

        if ("Enter".Equals(key))
        {
            if (OnSubmitPress != null)
            {
                OnSubmitPress(this, null);
            }

            return;
        }

        if ("←".Equals(key))
        {
            if (OnBackSpacePress != null)
            {
                OnBackSpacePress(this, null);
            }

            return;
        }

        if ("Space Bar".Equals(key))
        {
            if (OnWordReceiver != null)
            {
                // The typed text travels as the sender argument, not in the event args, and Space
                // Bar sends a single space.
                OnWordReceiver(" ", null);
            }

            return;
        }

        if (OnWordReceiver != null)
        {
            // Other labels are lower-cased first, so a label "A" arrives as "a".
            OnWordReceiver(key.ToLower(), null);
        }
    }
}
