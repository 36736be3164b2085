/*
 * Forwards a button click to the object tagged MyoptSetting by mapping this button's targetName to
 * a message name; the names match handlers in btnMySettingEvent such as LogoutProc, MyMode and
 * OptionMode.
 */
using UnityEngine;

public class MyoptButtonEvent : MonoBehaviour
{
    public string targetName;

    void OnClick()
    {
        // The click sound plays even when no tagged object is found or targetName matches none of
        // the cases.
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);

        GameObject btnMySettingObj = GameObject.FindGameObjectWithTag("MyoptSetting");

        // Nothing is sent when no object carries the tag.
        if (btnMySettingObj != null)
        {
            // Comparisons are exact and case-sensitive, and a targetName outside this list sends
            // nothing.
            if ("btn_logout".Equals(targetName))
            {
                btnMySettingObj.SendMessage("LogoutProc");
            }
            else if ("btn_exit".Equals(targetName))
            {
                btnMySettingObj.SendMessage("ExitProc");
            }
            else if ("btn_cardcount".Equals(targetName))
            {
                btnMySettingObj.SendMessage("CardProc");
            }
            else if ("btn_mybookcount".Equals(targetName))
            {
                btnMySettingObj.SendMessage("MyBookProc");
            }
            else if ("btn_friendcount".Equals(targetName))
            {
                btnMySettingObj.SendMessage("FriendProc");
            }
            else if ("btn_battlecount".Equals(targetName))
            {
                btnMySettingObj.SendMessage("BattleProc");
            }
            else if ("btn_mycard".Equals(targetName))
            {
                btnMySettingObj.SendMessage("MyCardListProc");
            }
            else if ("btn_todaymessage".Equals(targetName))
            {
                btnMySettingObj.SendMessage("TodayMessageProc");
            }
            else if ("btn_profile".Equals(targetName))
            {
                btnMySettingObj.SendMessage("ProfilePhotoChange");
            }
            else if ("btn_homepage".Equals(targetName))
            {
                btnMySettingObj.SendMessage("HomepageLink");
            }
            else if ("MY_BTN".Equals(targetName))
            {
                // MyMode and OptionMode do nothing in the receiver when that panel is already
                // showing.
                btnMySettingObj.SendMessage("MyMode");
            }
            else if ("OPT_BTN".Equals(targetName))
            {
                btnMySettingObj.SendMessage("OptionMode");
            }
        }
    }
}
