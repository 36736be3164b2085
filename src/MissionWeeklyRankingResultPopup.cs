/*
 * Plays the previous-results medal animation. OnDataSetting places the exit button from the camera
 * size and starts OnMedalAnimation. That coroutine reads prev_medal_info, fills the three number
 * displays while they are hidden, then reveals the daily medal, the weekly medal and the total in
 * turn. It hides the popup after 5 seconds.
 */
using UnityEngine;
using System.Collections;

public class MissionWeeklyRankingResultPopup : MonoBehaviour
{
	public Camera OthroCamera;

	public GameObject ExitButton;

	public UISprite	DailyMedalImage;
	public UISprite WeeklyMedalImage;

	public GameObject	DailyMedalNumber;
	public GameObject	WeeklyMedalNumber;
	public GameObject	TotalMedalNumber;


	public void OnDataSetting(Hashtable data)
	{
		// For example, orthographicSize 1 with a 1280-pixel-wide screen gives 640, which puts the
		// button at x = 590.
		float camWidth = OthroCamera.orthographicSize * Screen.width/2;
		ExitButton.transform.localPosition = new Vector3 (camWidth-50, 310, 0);
		this.StartCoroutine(OnMedalAnimation(data));
	}


	IEnumerator OnMedalAnimation(Hashtable data)
	{
		SoundManager.PlaySound(Sound.EFF_MIS_RANKING_BGM);
		
		Hashtable result 	= data["prev_medal_info"] as Hashtable;
		
		string dailyMedal 	= result.getObject("attend_medal","0").ToString().Trim();
		string weekMedal 	= result.getObject("week_medal","0").ToString().Trim();
		string totalMedal 	= result.getObject("total_medal","0").ToString().Trim();

		// Each number stays hidden until its medal's reveal step.
		DailyMedalNumber.SetActive(false);
		WeeklyMedalNumber.SetActive(false);
		TotalMedalNumber.SetActive(false);

		DailyMedalNumber.GetComponent<CommonNumberToSprite>().NumberToString(dailyMedal);
		WeeklyMedalNumber.GetComponent<CommonNumberToSprite>().NumberToString(weekMedal);
		TotalMedalNumber.GetComponent<CommonNumberToSprite>().NumberToString(totalMedal);

		//데일리
		TweenAlpha.Begin(DailyMedalImage.gameObject, 0.8f, 1.0f, 0.0f);
		// The 0.7 s wait is shorter than the 0.8 s fade, so the punch starts just before the fade
		// ends.
		yield return new WaitForSeconds(0.7f);
		
		iTween.PunchScale(DailyMedalImage.gameObject, iTween.Hash("x", 0.1, "y", 0.1));
		DailyMedalNumber.SetActive(true);

		SoundManager.PlaySound(Sound.EFF_MIS_RANKING_DAYLY_MEDAL);
		
		//주간
		TweenAlpha.Begin(WeeklyMedalImage.gameObject, 0.8f, 1.0f, 0.0f);
		yield return new WaitForSeconds(0.7f);
		
		iTween.PunchScale(WeeklyMedalImage.gameObject, iTween.Hash("x", 0.1, "y", 0.1));
		WeeklyMedalNumber.SetActive(true);

		SoundManager.PlaySound(Sound.EFF_MIS_RANKING_WEEKLY_MEDAL);
		yield return new WaitForSeconds(1);

		TotalMedalNumber.SetActive(true);
		SoundManager.PlaySound(Sound.EFF_MIS_RANKING_SUM);

		yield return new WaitForSeconds(5);
		
		// Deactivating the object also stops this coroutine. If OnExitPopup hides the popup
		// earlier, the remaining steps never run.
		gameObject.SetActive(false);
	}
	
	void OnExitPopup()
	{
		gameObject.SetActive(false);
	}
}
