/*
 * Routes a clicked button's targetName to whichever mission panel is open, found by tag or by
 * object name, through SendMessage. Main-panel targets return after sending, while the ranking
 * check does not return, so the weekly-result check still runs after it. The click sound plays
 * before any lookup, even when no panel matches.
 */
using System;
using UnityEngine;

public class MissionButtonEvent : MonoBehaviour {
    public string targetName;

    private void OnClick()
    {
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
        GameObject missionMain = GameObject.FindGameObjectWithTag("missionMain");
        GameObject missionRanking = GameObject.FindGameObjectWithTag("MissionRanking");
        GameObject missionResultChk = GameObject.Find("MissionWeeklyRankingResultPopup");

        if (missionMain != null)
        {
            // Each main-panel target sends one message and returns, so a name matches at most one
            // of these.
            if (targetName.Equals("btn_Exit"))
            {
                missionMain.SendMessage("ExitEvent");
                return;
            }
            if (targetName.Equals("MissionButton"))
            {
                missionMain.SendMessage("OnMissionMain");
                return;
            }
            if (targetName.Equals("MissionRankingButton"))
            {
                missionMain.SendMessage("OnMissionRanking");
                return;
            }
            if (targetName.Equals("MissionMedalButton"))
            {
                missionMain.SendMessage("OnMissionMedal");
                return;
            }
            if (targetName.Equals("DayLeft"))
            {
                // true is passed for the left day button and false for the right one.
                missionMain.SendMessage("OnLeftRightDayButton", true);
                return;
            }
            if (targetName.Equals("DayRight"))
            {
                missionMain.SendMessage("OnLeftRightDayButton", false);
                return;
            }
        }

        if (missionRanking != null)
        {
            if (targetName.Equals("btn_Prev"))
            {
                missionRanking.SendMessage("PrevPaging");
            }
            else if (targetName.Equals("btn_Next"))
            {
                missionRanking.SendMessage("NextPaging");
            }
        }

        // The popup is found by object name rather than by tag.
        if (missionResultChk != null && targetName.Equals("WeeklyExit"))
            missionResultChk.SendMessage("OnExitPopup");
    }
}
