/*
 * On click, calls Mp3PlayButtonEvent on the object named Dictation_Sequence3, if it exists.
 */
using UnityEngine;

public class Dict_Sequence03_ButtonEvent : MonoBehaviour
{

    void OnClick()
    {
        GameObject DictationSc = GameObject.Find("Dictation_Sequence3");

        if (DictationSc != null)
        {
            DictationSc.GetComponent<Dict_Sequence03_Setting>().Mp3PlayButtonEvent();
        }
    }
}
