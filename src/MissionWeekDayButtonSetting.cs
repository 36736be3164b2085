/*
 * Sets up one day cell of the weekly mission view and forwards clicks. setDate stores the day and
 * writes its localized label. OnDataSetting then picks the End, Ing or Future state from that
 * day's data, while OnNotMissionSetting marks a day without a mission and turns off clicking. A
 * click sends the day as yyyyMMdd by SendMessage to OnDayButtonToListScene on the object tagged
 * missionMain.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class MissionWeekDayButtonSetting : MonoBehaviour
{
	public GameObject Ing;

	public GameObject End;

	public GameObject Future;

	public UILabel DayLabel;

	public UISprite BG;

	public GameObject NotMission;

	private DateTime _date;

	private void OnClick()
	{
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);

		GameObject gameObject = GameObject.FindGameObjectWithTag("missionMain");
		if (gameObject != null)
		{
			gameObject.SendMessage("OnDayButtonToListScene", _date.ToString("yyyyMMdd", CultureInfo.GetCultureInfo("en-US")));
		}
	}

	public void setDate(DateTime date)
	{
		_date = date;
		string language = Localization.language;
		string text = "ko";
		ArrayList arrayList = Nations.ArrNationLanguageList();
		// The last list entry whose second field matches the UI language, ignoring case, supplies
		// the code in its fourth field. With no match the code stays "ko".
		foreach (string[] item in arrayList)
		{
			if (language.ToString().ToUpper() == item[1].ToString().ToUpper())
			{
				text = item[3].ToString();
			}
		}

		if ("ko".Equals(text))
		{
			// "dd(ddd)" writes the day of the month and the culture's abbreviated weekday. Codes
			// other than ko, zh and ja fall back to en-US.
			DayLabel.text = _date.ToString("dd(ddd)", CultureInfo.GetCultureInfo("ko-KR"));
		}
		else if ("zh".Equals(text))
		{
			DayLabel.text = _date.ToString("dd(ddd)", CultureInfo.GetCultureInfo("zh-CN"));
		}
		else if ("ja".Equals(text))
		{
			DayLabel.text = _date.ToString("dd(ddd)", CultureInfo.GetCultureInfo("ja-JP"));
		}
		else if ("en".Equals(text))
		{
			DayLabel.text = _date.ToString("dd(ddd)", CultureInfo.GetCultureInfo("en-US"));
		}
		else
		{
			DayLabel.text = _date.ToString("dd(ddd)", CultureInfo.GetCultureInfo("en-US"));
		}
	}

	public bool isSameDate(Hashtable data)
	{
		// A missing mission_date becomes an empty string and never matches.
		string a = data.getObject("mission_date", "").ToString().Trim();
		if (_date.ToString("yyyyMMdd", CultureInfo.GetCultureInfo("en-US")).Equals(a))
		{
			return true;
		}

		return false;
	}
	
	public void OnNotMissionSetting()
	{
		gameObject.GetComponent<BoxCollider>().enabled = false;

		End.SetActive(false);
		Ing.SetActive(false);
		Future.SetActive(false);

		NotMission.SetActive(true);

		// DateTime equality compares ticks, so the today background applies only when _date
		// carries no time of day.
		if (DateTime.Today == _date)
		{
			BG.spriteName = "img_weekly_todaybg";
		}
		else
		{
			BG.spriteName = "img_weekly_daybg";
		}
	}

	public void OnDataSetting(Hashtable data)
	{
		End.SetActive(false);
		Ing.SetActive(false);
		Future.SetActive(false);
		gameObject.GetComponent<BoxCollider>().enabled = true;

		BG.spriteName = "img_weekly_daybg";

		NotMission.SetActive(false);

		DateTime today = DateTime.Today;
		int stateYmd = Convert.ToInt32(today.ToString("yyyyMMdd", CultureInfo.GetCultureInfo("en-US")));
		string missionDate = data.getObject("mission_date", "").ToString().Trim();
		int medlaCount = Convert.ToInt32(data.getObject("attend_medal", "0"));
		int completeChapCount = Convert.ToInt32(data.getObject("complete_chap_count", "0"));
		int chapCount = Convert.ToInt32(data.getObject("chap_count", "0"));
		int completeSentCount = Convert.ToInt32(data.getObject("complete_sent_count", "0"));
		int sentCount = Convert.ToInt32(data.getObject("sent_count", "0"));
		string playYn = data.getObject("play_yn", "N").ToString();

		// mission_date must be a yyyyMMdd number here, since Convert.ToInt32 throws on an empty or
		// non-numeric string. A later day disables clicking and shows both Future and NotMission.
		if (stateYmd < Convert.ToInt32(missionDate))
		{
			//미래
			gameObject.GetComponent<BoxCollider>().enabled = false;
			Future.SetActive(true);
			NotMission.SetActive(true);
		}
		else
		{
			gameObject.GetComponent<BoxCollider>().enabled = true;

			// Any attendance medal marks the day finished. Otherwise a missing play_yn defaults to
			// "N" and shows the not-played state, and any other value shows in progress.
			if (0 < medlaCount)
			{
				//종료
				End.SetActive(true);
			}
			else if ("N".Equals(playYn))
			{
				//비플레이
				Future.SetActive(true);
			}
			else
			{
				//진행중
				Ing.SetActive(true);
			}
		}

		if (stateYmd == Convert.ToInt32(missionDate))
		{
			//현재
			BG.spriteName = "img_weekly_todaybg";
		}
		else
		{
			//현재아님
			BG.spriteName = "img_weekly_daybg";
		}

		// 3 or more medals give sprite 03, 2 gives 02, and 1 or 0 gives 01. The labels below are
		// filled for every state, even hidden ones.
		if (3 <= medlaCount)
		{
			End.transform.Find("MedalSprite").GetComponent<UISprite>().spriteName = "dailymedal_small03";
		}
		else if (2 <= medlaCount)
		{
			End.transform.Find("MedalSprite").GetComponent<UISprite>().spriteName = "dailymedal_small02";
		}
		else
		{
			End.transform.Find("MedalSprite").GetComponent<UISprite>().spriteName = "dailymedal_small01";
		}

		End.transform.Find("MedalSprite").GetComponent<UISprite>().MakePixelPerfect();

		End.transform.Find("CompleteLabel").GetComponent<UILabel>().text = completeChapCount.ToString();
		End.transform.Find("TotalLabel").GetComponent<UILabel>().text = chapCount.ToString();

		Ing.transform.Find("CompleteLabel").GetComponent<UILabel>().text = completeChapCount.ToString();
		Ing.transform.Find("TotalLabel").GetComponent<UILabel>().text = chapCount.ToString();
		// This is float division, so 3 of 12 sentences fills 0.25; a zero sent_count gives a
		// non-finite value instead of throwing.
		Ing.transform.Find("SliderBar").GetComponent<UISprite>().fillAmount = ((float)completeSentCount / (float)sentCount);
		Future.transform.Find("Label").GetComponent<UILabel>().text = chapCount.ToString();
	}
}
