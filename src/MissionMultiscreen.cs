/*
 * Runs the weekly mission screen by keeping one browsed date and deriving that week's Monday and
 * Sunday for the header label. It posts the Monday to the "tp1200" request in initMissionList. The
 * parsed response is stored in _outData and handed to whichever of the main, ranking or medal
 * panels is active, and again each time a tab method switches panels. The browsed date is mirrored
 * into ValueManager.OnMissionSaveCurrentDate so a return from the list scene reopens the same
 * week, and ExitEvent clears it. After a successful load the weekly ranking result popup can open
 * once per calendar week, tracked in PlayerPrefs.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class MissionMultiscreen : MonoBehaviour
{
	public Camera CameraOthSize;

	public GameObject MainExitBtn;

	public GameObject Top3Button;

	public GameObject MainButton;

	public GameObject RankingButton;

	public GameObject MedalButton;

	public GameObject DayGameObject;

	public GameObject MissionMain;

	public GameObject MissionRanking;

	public GameObject MissionMedal;

	public GameObject MissionWeeklyRankingResultPopup;

	private DateTime _date;

	private Hashtable _outData;

	private string _monday;

	private void Start()
	{
		// The right-edge x offset is the camera's orthographic size scaled by half the screen
		// width. For example, a size of 1 and a width of 1280 give 640, which puts the exit button
		// at 590, the day label at 543 and the Top 3 button at -640.
		float num = CameraOthSize.orthographicSize * (float)Screen.width / 2f;
		MainExitBtn.transform.localPosition = new Vector3(num - 50f, 310f, 0f);
		DayGameObject.transform.localPosition = new Vector3(MainExitBtn.transform.localPosition.x - 47f, DayGameObject.transform.localPosition.y, DayGameObject.transform.localPosition.z);
		Top3Button.transform.localPosition = new Vector3(-num, Top3Button.transform.localPosition.y, Top3Button.transform.localPosition.z);

		// A default DateTime in ValueManager means no week was saved, so today is used and stored;
		// otherwise the saved date restores the week browsed before leaving the scene.
		_date = DateTime.Today;
		if (ValueManager.getInstance.OnMissionSaveCurrentDate == default(DateTime))
		{
			ValueManager.getInstance.OnMissionSaveCurrentDate = _date;
		}
		else
		{
			_date = ValueManager.getInstance.OnMissionSaveCurrentDate;
		}

		DateTime dateTime = DateTime.ParseExact(getMonday(), "yyyyMMdd", CultureInfo.InvariantCulture);
		DateTime dateTime2 = DateTime.ParseExact(getSunday(), "yyyyMMdd", CultureInfo.InvariantCulture);
		DayGameObject.transform.Find("Daylabel").GetComponent<UILabel>().text = $"{dateTime:yyyy.MM.dd} ~ {dateTime2:MM.dd}";

		MissionWeeklyRankingResultPopup.SetActive(false);

		MissionMain.SetActive(true);

		StartCoroutine(initMissionList(getMonday()));
	}
	
	private void ExitEvent()
	{
		ValueManager.getInstance.OnMissionSaveCurrentDate = default(DateTime);
		if (SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
		}
	}

	/// <summary>
	/// Each tab method sets the on/off sprites of the three buttons, activates only its own panel
	/// and passes it the last stored response. Before the first response arrives, _outData is still
	/// null and is passed as is.
	/// </summary>
	private void OnMissionMain()
	{
		MainButton.GetComponent<UISprite>().spriteName = "menu_mission_on";
		RankingButton.GetComponent<UISprite>().spriteName = "menu_ranking_off";
		MedalButton.GetComponent<UISprite>().spriteName = "menu_medal_off";

		MissionMain.SetActive(value: true);
		MissionRanking.SetActive(value: false);
		MissionMedal.SetActive(value: false);

		MissionMain.GetComponent<MissionMainDaySetting>().OnDataSetting(_outData, DateTime.ParseExact(getMonday(), "yyyyMMdd", CultureInfo.InvariantCulture));
	}

	private void OnMissionRanking()
	{
		MainButton.GetComponent<UISprite>().spriteName = "menu_mission_off";
		RankingButton.GetComponent<UISprite>().spriteName = "menu_ranking_on";
		MedalButton.GetComponent<UISprite>().spriteName = "menu_medal_off";

		MissionMain.SetActive(value: false);
		MissionRanking.SetActive(value: true);
		MissionMedal.SetActive(value: false);

		// Ranking gets the Monday string saved together with the response rather than a fresh
		// getMonday, so the list stays tied to the week that was actually fetched.
		MissionRanking.GetComponent<MissionRanking>().OnDataSetting(_outData, _monday);
	}
	
	private void OnMissionMedal()
	{
		MainButton.GetComponent<UISprite>().spriteName = "menu_mission_off";
		RankingButton.GetComponent<UISprite>().spriteName = "menu_ranking_off";
		MedalButton.GetComponent<UISprite>().spriteName = "menu_medal_on";

		MissionMain.SetActive(value: false);
		MissionRanking.SetActive(value: false);
		MissionMedal.SetActive(value: true);

		MissionMedal.GetComponent<MissionMedalSetting>().OnDataSetting(_outData);
	}

	private void OnLeftRightDayButton(bool isLeft)
	{
		if (isLeft)
		{
			// Jumps to the Monday before this week's Monday, so any day of the week moves exactly
			// one week back.
			_date = DateTime.ParseExact(getMonday(), "yyyyMMdd", CultureInfo.InvariantCulture).AddDays(-7);
		}
		else
		{
			// Lands on the Monday that starts the following week, seven days past this week's
			// Monday.
			_date = DateTime.ParseExact(getMonday(), "yyyyMMdd", CultureInfo.InvariantCulture).AddDays(7);
		}

		// Saving the new date lets a return from the list scene reopen this week instead of
		// today's.
		ValueManager.getInstance.OnMissionSaveCurrentDate = _date;
		DateTime dateTime = DateTime.ParseExact(getMonday(), "yyyyMMdd", CultureInfo.InvariantCulture);
		DateTime dateTime2 = DateTime.ParseExact(getSunday(), "yyyyMMdd", CultureInfo.InvariantCulture);
		DayGameObject.transform.Find("Daylabel").GetComponent<UILabel>().text = $"{dateTime:yyyy.MM.dd} ~ {dateTime2:MM.dd}";
		StartCoroutine(initMissionList(getMonday()));

	}

	private void OnDayButtonToListScene(string missionDate)
	{
		// Receives the yyyyMMdd string that day buttons send by SendMessage; it is stored for the
		// list scene, while OnMissionSaveCurrentDate keeps the browsed week.
		ValueManager.getInstance.OnMissionDate = missionDate;
		if (SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_MISSION_LIST.Attribute(), true);
		}
	}

	private string getMonday()
	{
		// Monday of _date's week. A Sunday is the last day of its week, so it returns the Monday
		// six days earlier.
		return _date.AddDays(-((Convert.ToInt32(_date.DayOfWeek) + 6) % 7)).ToString("yyyyMMdd", CultureInfo.GetCultureInfo("en-US"));
	}

	private string getSunday()
	{
		// Monday + 6, e.g. Wednesday 6th gives Sunday 10th; a Sunday _date gives itself, matching
		// getMonday.
		return _date.AddDays((7 - Convert.ToInt32(_date.DayOfWeek)) % 7).ToString("yyyyMMdd", CultureInfo.GetCultureInfo("en-US"));
	}
	
	private IEnumerator initMissionList(string monday)
	{
		StartCoroutine("StartIndicator");

		Hashtable formData = new Hashtable();
		formData.Add("start_date", monday);
		// After isResult finishes, w is read back from the retry wrapper so that the error and
		// text checked below come from the request the wrapper ended with.
		WWW w = WWWFactory.create("tp1200", formData);
		WWWRetry r = new WWWRetry(w, "tp1200", formData);
		yield return StartCoroutine(WWWFactory.isResult(r));
		w = r.WWW;

		if (string.IsNullOrEmpty(w.error))
		{			
			// The response is stored before result_code is checked, so a non-0000 code still
			// replaces _outData and _monday. Only panels active right now are refreshed; inactive
			// ones get the data when their tab method runs.
			Hashtable outData = JSonUtils.JSONStringToHashtable(w.text);
			_outData = outData;
			_monday = monday;

			if (outData["result_code"].ToString() == "0000")
			{
				if (MissionMain.activeSelf)
				{
					MissionMain.GetComponent<MissionMainDaySetting>().OnDataSetting(_outData, DateTime.ParseExact(getMonday(), "yyyyMMdd", CultureInfo.InvariantCulture));
				}

				if (MissionRanking.activeSelf)
				{
					MissionRanking.GetComponent<MissionRanking>().OnDataSetting(_outData, _monday);
				}

				if (MissionMedal.activeSelf)
				{
					MissionMedal.GetComponent<MissionMedalSetting>().OnDataSetting(_outData);
				}

				// MISSION_WEEKLY_RESULT_DATE holds the yyyyMMdd day the result popup was last
				// shown, and a missing value becomes 0. This week's Monday comes from the real
				// today rather than _date, so browsing other weeks does not change the check.
				string weeklyResultDate = PlayerPrefs.GetString("MISSION_WEEKLY_RESULT_DATE");
				DateTime dateTodayTime = DateTime.Today;
				DateTime mondayTime = dateTodayTime.AddDays(-((Convert.ToInt32(dateTodayTime.DayOfWeek) + 6) % 7));
				int dateToday = Convert.ToInt32(dateTodayTime.ToString("yyyyMMdd", CultureInfo.GetCultureInfo("en-US")));
				int dateMonday = Convert.ToInt32(mondayTime.ToString("yyyyMMdd", CultureInfo.GetCultureInfo("en-US")));

				if (string.IsNullOrEmpty(weeklyResultDate))
				{
					weeklyResultDate = "0";
				}

				int weeklyResultDate2 = Convert.ToInt32(weeklyResultDate);
				PlayerPrefs.SetString("MISSION_WEEKLY_RESULT_STATE", "Y");

				// dateMonday never exceeds dateToday, so the state turns N exactly when the popup
				// was last shown on or after this week's Monday. A value from last Friday, or the
				// 0 default, stays below Monday and leaves it Y.
				if (dateMonday <= dateToday && dateMonday <= weeklyResultDate2)
				{
					PlayerPrefs.SetString("MISSION_WEEKLY_RESULT_STATE", "N");
				}
				
				string missionWeeklyResultState = PlayerPrefs.GetString("MISSION_WEEKLY_RESULT_STATE");
				string prevMedalInfoYn = ExtensionMethods.getObject(_outData, "prev_medal_info_yn", "").ToString();

				if ("Y".Equals(missionWeeklyResultState) && !"N".Equals(prevMedalInfoYn))
				{
					// Recording today before showing the popup stops it from reopening on later
					// loads this week. A missing prev_medal_info_yn reads as an empty string,
					// which does not block it.
					PlayerPrefs.SetString("MISSION_WEEKLY_RESULT_STATE", "N");
					PlayerPrefs.SetString("MISSION_WEEKLY_RESULT_DATE", dateToday.ToString());

					MissionWeeklyRankingResultPopup.SetActive(true);
					MissionWeeklyRankingResultPopup.GetComponent<MissionWeeklyRankingResultPopup>().OnDataSetting(_outData);
					OnMissionRanking();
				}
			}
			else
			{
				OnshowAlert("COM_MSG_SYSTEM_FAILURE", "OnAleartEvent");
			}
		}
		else
		{
			// The indicator is stopped here because the throw below ends the coroutine before the
			// final StopIndicator call.
			StopIndicator();
			OnshowAlert("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "OnAleartEvent");
			throw new Exception(w.error);
		}

		StartCoroutine("StopIndicator");
	}

	private void OnshowAlert(string msg, string event_ok)
	{
		PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController", "Event_OK_Target", base.gameObject, "Event_OK_Message", event_ok, "Set_Label", msg));
	}

	private void OnAleartEvent()
	{
		if (SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
		}
	}

	private void StartIndicator()
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
	}

	private void StopIndicator()
	{
		LoadingManager.IndicatorStop();
	}
}
