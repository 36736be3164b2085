/*
 * Turns NGUI button clicks into actions by matching the public targetName string against fixed
 * button names. Every click first plays the button sound. The matching branch then either toggles
 * the read/sentence display preferences, or forwards a named message with SendMessage to the root
 * of this object's hierarchy or to the object named UIRoot. Some of those names, such as
 * DestroyPopWindow, ContentsOriginalSoundPlay and DestroyConversationWindow, are methods of
 * TP_Speaking_Result. A targetName that matches no branch only plays the click sound.
 */
using UnityEngine;
using System;

public class TP_Speaking_ClickEvent : MonoBehaviour
{
    CommonFunction _commonfunction = new CommonFunction();
    /// <summary>
    /// Set per button instance and compared case-sensitively against the literal names below, so a
    /// typo here silently disables the button.
    /// </summary>
    public string targetName;
    void OnClick()
    {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);

        if ("btn_read_show".Equals(targetName))
        {
            setButtonState(targetName);
            return;
        }
        else if ("btn_sentence_show".Equals(targetName))
        {
            setButtonState(targetName);
            return;
        }
        else if ("btn_play".Equals(targetName))
        {
            SoundPlayStart();
            return;
        }
        else if ("btn_sound".Equals(targetName))
        {
            // The first UISprite under the object named targetName decides the outcome. A sprite
            // name without "_on" (IndexOf returns -1) starts playback. A name containing "_on"
            // leaves the click with only its button sound.
            int result = GameObject.Find(targetName).GetComponentsInChildren<UISprite>()[0].spriteName.IndexOf("_on");

            if (result < 0)
            {
                SoundPlayStart();
                return;
            }
        }
        else if ("btn_next".Equals(targetName))    
        {
            gameObject.transform.root.SendMessage("DestroyPopWindow");
            return;
        }
        else if ("btn_list".Equals(targetName))     
        {
            GameObject.Find("UIRoot").SendMessage("StopMp3");

            // A mission_seq other than "0" goes straight to the mission list and leaves the result
            // popup open. A mission_seq of "0" closes the popup first and then opens the chapter
            // list.
            if (ValueManager.getInstance.hashValue["mission_seq"].ToString() != "0")
            {
                CommonFunction.MissionListGo();
                return;
            }

            gameObject.transform.root.SendMessage("DestroyPopWindow"); //결과창닫기  
            _commonfunction.ChapterListGo();    //챕터리스트로 보내기
            return;
        }
        else if ("btn_retry".Equals(targetName))
        {
            gameObject.transform.root.SendMessage("DestroyPopWindowRetry");
            return;
        }
        else if ("btn_sound_record".Equals(targetName))
        {
            gameObject.transform.root.SendMessage("ContentsRecordSoundPlay");
            return;
        }
        else if ("btn_sound_original".Equals(targetName))
        {
            gameObject.transform.root.SendMessage("ContentsOriginalSoundPlay");
            return;
        }
        else if ("btn_conversation_A".Equals(targetName))
        {
            gameObject.transform.root.SendMessage("DestroyConversationWindow", "A");
            return;
        }
        else if ("btn_conversation_B".Equals(targetName))
        {
            gameObject.transform.root.SendMessage("DestroyConversationWindow", "B");
            return;
        }
        else if ("btn_ok".Equals(targetName))
        {
            gameObject.transform.root.SendMessage("DestroyPopWindowMissionClear");
            return;
        }


    }
    /// <summary>
    /// Keeps read_show and sentence_show as mutually exclusive "1"/"0" switches in PlayerPrefs:
    /// switching one on forces the other to "0", and clicking the one already on turns it off. A
    /// key that was never written reads as "" and so counts as off. Example: with read_show "1", a
    /// sentence click sets read_show to "0" and sentence_show to "1".
    /// </summary>
    void setButtonState(string tName)
    {
        if (tName == "btn_read_show")
        {
            if (PlayerPrefs.GetString("read_show") == "1")
            {
                PlayerPrefs.SetString("read_show", "0");
            }
            else {
                if (PlayerPrefs.GetString("sentence_show") == "1") {
                    PlayerPrefs.SetString("sentence_show", "0");
                }
                PlayerPrefs.SetString("read_show", "1");
            }
        }
        else if (PlayerPrefs.GetString("sentence_show") == "1")
        {
            // Every name other than btn_read_show reaches this branch, so it handles
            // btn_sentence_show.
            PlayerPrefs.SetString("sentence_show", "0");
        }
        else {
            if (PlayerPrefs.GetString("read_show") == "1")
            {
                PlayerPrefs.SetString("read_show", "0");
            }
            PlayerPrefs.SetString("sentence_show", "1");
        }

        // Sent only after both preferences are written, so the SpeakingReadShow handler reads the
        // updated values.
        GameObject.FindGameObjectWithTag("UIRoot").SendMessage("SpeakingReadShow");
    }
    void SoundPlayStart()
    {
        gameObject.transform.root.SendMessage("ContentsSoundPlay");
    }

    void soundStop()
    {
        gameObject.transform.root.SendMessage("ContentsSoundStop");
    }
}
