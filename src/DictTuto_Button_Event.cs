/*
 * Forwards a UI button click to the object tagged "Dictation_Tutorial" by sending it the message
 * that matches targetName, after playing the click sound; an unmatched name or a missing tutorial
 * object does nothing.
 */
using UnityEngine;

public class DictTuto_Button_Event : MonoBehaviour 
{
    public string targetName;

    void OnClick() 
    {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);
        GameObject obj = GameObject.FindGameObjectWithTag("Dictation_Tutorial");
        if("Ment_Next".Equals(targetName))
        {
            if(obj != null)    obj.SendMessage("MentNextButton");
        }
        else if("Ment_Skip".Equals(targetName))
        {
            if(obj != null)    obj.SendMessage("MentSkipButton");
        }
        else if("MainMent_Next".Equals(targetName))
        {
            if(obj != null)    obj.SendMessage("MainMentNext");
        }
    }
}
