/*
 * Forwards tutorial dialog clicks to the SentenceMK_LM object: after the click sound, targetName
 * Ment_Next, Ment_Skip or MainMent_Next selects the method called by SendMessage, and any other
 * value or a missing object does nothing more.
 */
using UnityEngine;

public class Sentence_LM_Tuto_ButtonEvent : MonoBehaviour
{

    public string targetName;

    void OnClick()
    {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);
        GameObject _sentence_lm_object = GameObject.Find("SentenceMK_LM");

        if (_sentence_lm_object != null)
        {
            if ("Ment_Next".Equals(targetName))
            {
                _sentence_lm_object.SendMessage("MentNextButton");
            }
            else if ("Ment_Skip".Equals(targetName))
            {
                _sentence_lm_object.SendMessage("MentSkipButton");
            }
            else if ("MainMent_Next".Equals(targetName))
            {
                _sentence_lm_object.SendMessage("MainMentNext");
            }
        }
    }
}
