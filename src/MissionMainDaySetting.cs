/*
 * Fills the weekly mission view from one response. It redraws the rank and medal numbers, passes
 * the rank data and start date to the weekly medal display, and dates each day button. Buttons run
 * from the Monday of startDate's week onward. Mission entries are matched to buttons in order, and
 * the same Hashtable instance passed again is ignored.
 */
using UnityEngine;
using System.Collections;

public class MissionMainDaySetting : MonoBehaviour {
	public GameObject[] DayButtons;
	public GameObject RankNumber;
	public GameObject MedalNumber;
	public GameObject WeeklyMedal;
	
	/// <summary>
	/// Holds the last response applied. The comparison below is by reference, so a new Hashtable
	/// with equal contents is still processed.
	/// </summary>
	private Hashtable _htOutData = new Hashtable();
	
	public void OnDataSetting(Hashtable ht_out, System.DateTime startDate)
	{
		// data 중복 무시.
		if(_htOutData == ht_out)
		{// 다시 넣는 데이타 무시.
			return;
		}//end if.
		
		// 들어온 데이타 처리.
		_htOutData				= ht_out;
		
		Hashtable missionList 	= new Hashtable();
		ArrayList dayList 		= ht_out["mission_list"] as ArrayList;
		Hashtable rankList  	= new Hashtable();
				
		// Read directly from "rank_info". The Hashtable created just above it is discarded at this
		// point.
		rankList 				= ht_out["rank_info"] as Hashtable;
		
		// 생성시 차일드 파괴.
		GameObject[] numberObject = GameObject.FindGameObjectsWithTag("NumberToImage");
		
		if(numberObject != null)
		{
			for(int i=0; i<numberObject.Length; i++)
			{
				// Destroys every number image tagged NumberToImage in the scene before the new
				// numbers are drawn, so old digits do not remain alongside new ones.
				NGUITools.Destroy(numberObject[i].gameObject);
			}
		}//end if.

		// 이부분은 다음 진도 별로 공지 때문에 설정~!
		float my_rank = RankNumber.GetComponent<CommonNumberToSprite>().NumberToString(rankList.getObject("my_rank", 0).ToString(), "");
		float new_medal = MedalNumber.GetComponent<CommonNumberToSprite>().NumberToString(rankList.getObject("total_medal", 0).ToString(), "");
		
		// The value returned by NumberToString, multiplied by the object's x scale, shifts each
		// number right of a fixed base: 195 for the rank and 350 for medals.
		RankNumber.transform.localPosition = new Vector3(195 + my_rank*RankNumber.transform.localScale.x, RankNumber.transform.localPosition.y , RankNumber.transform.localPosition.z);
		MedalNumber.transform.localPosition = new Vector3(350 + new_medal*MedalNumber.transform.localScale.x, MedalNumber.transform.localPosition.y , MedalNumber.transform.localPosition.z);		

        WeeklyMedal.GetComponent<MissionWeekDayMedalSetting>().OnMedalImageSetting(rankList, startDate);

        // Index into the mission list. It advances only when an entry's date matches the current
        // button.
        int dayCounter 		= 0;
        missionList 		= new Hashtable ();

        for(int i=0; i < DayButtons.Length; i++)
        {
            // Button i gets the Monday of startDate's week plus i, e.g. a Wednesday start with i=0
            // moves -((3+6)%7)+0 = -2 days, to Monday.
            DayButtons[i].GetComponent<MissionWeekDayButtonSetting>().setDate(startDate.AddDays(-((System.Convert.ToInt32(startDate.DayOfWeek) + 6) % 7) + i));
            // Each button first gets the no-mission state. Only a matching entry then overwrites
            // it.
            DayButtons[i].GetComponent<MissionWeekDayButtonSetting>().OnNotMissionSetting();

            if (dayCounter < dayList.Count )
            {
                missionList = dayList[dayCounter] as Hashtable;

                // Entries are consumed in list order, so they must be in button order. An entry
                // that matches no button stays unconsumed, and later entries are not reached.
                if (DayButtons[i].GetComponent<MissionWeekDayButtonSetting>().isSameDate(missionList))
                {
                    DayButtons[i].GetComponent<MissionWeekDayButtonSetting>().OnDataSetting(missionList);
                    dayCounter++;
                }

            }
        }
    }
}
