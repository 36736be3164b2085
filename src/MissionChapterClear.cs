/*
 * Shows a chapter-clear result from a response Hashtable: it plays a sound and places the reward
 * point number. When the response marks a forced mission as passed, it records that mission's name
 * and reward point. That record goes into a static one-entry list that replaces any earlier one,
 * and the OK button takes the place of the next and list buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionChapterClear : MonoBehaviour {
    CommonFunction _commonFunction = new CommonFunction();

    public GameObject PassMark;
    public GameObject point;
    public GameObject btnNext;
    public GameObject btnList;
    public GameObject btnOK;

    /// <summary>
    /// Static, so every instance and any other reader shares the most recent forced-mission record.
    /// </summary>
    public static List<MissionChapterClearProtocol> missionClearLst;
    Hashtable hashResult;

    // Use this for initialization
    void Awake()
    {
        // The OK button starts hidden, so it appears only on the forced-mission pass path.
        btnOK.SetActive(false);
    }

    void setMissionChapterClear(Hashtable ht)
    {
        hashResult = ht;

		SoundManager.PlaySound(Sound.EFF_MIS_POT);

        if (ExtensionMethods.getObject(ht, "mission_pass_yn", "N").ToString().Equals("Y"))//"강제미션PASS여부"
        {
            MissionChapterClearProtocol mission = new MissionChapterClearProtocol();
            mission["reward_point"] = ExtensionMethods.getObject(ht, "mission_reward_point", "").ToString();//강제미션보상포인트
            mission["mission_name"] = ExtensionMethods.getObject(ht, "mission_name", "").ToString();//강제미션이름

            // A new list replaces the old one, so it never holds more than this one mission.
            missionClearLst = new List<MissionChapterClearProtocol>();
            missionClearLst.Add(mission);

            btnNext.SetActive(false);
            btnList.SetActive(false);
            btnOK.SetActive(true);
        }

        setPoint();
    }


    /// <summary>
    /// Draws chap_reward_point ("0" when missing) with CommonNumberToSprite and moves the sprite's
    /// x to a quarter of the value that call returns; for example, 120 puts it at x 30.
    /// </summary>
    void setPoint()
    {
        float PointPosition = point.GetComponent<CommonNumberToSprite>().NumberToString(ExtensionMethods.getObject(hashResult, "chap_reward_point", "0").ToString(), "");
        PointPosition = PointPosition / 4f;
        point.transform.localPosition = new Vector3(PointPosition, point.transform.localPosition.y, point.transform.localPosition.z);
    }
}
