/*
 * Shows the total medal count from a response's rank_info, skipping the update when the same
 * Hashtable instance is passed again.
 */
using UnityEngine;
using System.Collections;

public class MissionMedalSetting : MonoBehaviour {
	public UISprite WeeklyMedal;
	public UISprite DailyMedal;
	public UILabel WeeklyLable;
	public UILabel DailyLable;
	public UILabel MedalCount;
	
	/// <summary>
	/// Last applied response, compared by reference to skip repeats.
	/// </summary>
	private Hashtable _htOutData = new Hashtable();
	
	public void OnDataSetting(Hashtable ht_out)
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
				
		rankList = ht_out["rank_info"] as Hashtable;
		// A missing total_medal defaults to "0", which displays as 0.
		int medalCount = System.Convert.ToInt32(rankList.getObject("total_medal", "0"));
		
		MedalCount.text = medalCount.ToString();
	}
}
