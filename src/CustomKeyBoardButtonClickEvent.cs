/*
 * On click, reads the text of this button's child Label and passes it to the CustomKeyboardManager
 * on the object tagged ListeningKeyboard, if one exists.
 */
using System;
using UnityEngine;

/// <summary>
/// 點擊事件處理
/// </summary>
public class CustomKeyBoardButtonClickEvent : MonoBehaviour
{
    private void OnClick()
    {
        GameObject targetKeyboard = GameObject.FindGameObjectWithTag("ListeningKeyboard");

        String key = gameObject.transform.Find("Label").GetComponent<UILabel>().text;
        
        // 遠端
        if (targetKeyboard != null)
            targetKeyboard.GetComponent<CustomKeyboardManager>().OnButtonEvent(key);
    }
}
