/*
 * Handles a notice or mission popup whose sequence is set by message. A reject appends "/seq/" to
 * a saved list under the notice or mission key when the sequence is non-empty. Every close,
 * rejected or not, asks the Main object for the next notice or mission and then destroys this
 * popup.
 */
using System;
using System.Text;

using UnityEngine;
public class NoticeWindowController : MonoBehaviour {
	public UILabel label;
	string article_seq;

	void Start() {
	}
	
	private void SetLabel(string msg) {
		label.text = msg;
	}
	
	private void SetArticleSeq(string seq) {
		article_seq = seq;
	}

	/// <summary>
	/// Only pops the popup queue; this object is not destroyed here.
	/// </summary>
	private void DismissAlertWindow() {
		PopupManager.popAlertWindowFromQueue();
	}

	private void RejectNotice() {
		string noticeHogakId = PlayerPrefs.GetString("MAIN_NOTICE_ARTICLE_SEQ");
					
		// A null or empty sequence skips the save, but the popup still closes.
		if(article_seq != null && !article_seq.Equals("")) {
			noticeHogakId = noticeHogakId + "/" + article_seq + "/";
			PlayerPrefs.SetString("MAIN_NOTICE_ARTICLE_SEQ", noticeHogakId);
		}
		
		GameObject mainObj = GameObject.Find("Main");
		if(mainObj != null) {
			mainObj.SendMessage("ShowNextNotcie");
		}
		
		DestroyRoot();
	}
	
	private void DestroyRoot() {
		GameObject mainObj = GameObject.Find("Main");
		if(mainObj != null) {
			mainObj.SendMessage("ShowNextNotcie");
		}

		Destroy(gameObject);
	}

	private void RejectMission() {
		string noticeHogakId = PlayerPrefs.GetString("MAIN_MISSION_ARTICLE_SEQ");
		
		if(article_seq != null && !article_seq.Equals("")) {
			noticeHogakId = noticeHogakId + "/" + article_seq + "/";
			PlayerPrefs.SetString("MAIN_MISSION_ARTICLE_SEQ", noticeHogakId);
		}
		
		GameObject mainObj = GameObject.Find("Main");
		if(mainObj != null) {
			mainObj.SendMessage("ShowNextMission");
		}
		
		DestroyMissionRoot();
	}

	
	private void DestroyMissionRoot() {
		GameObject mainObj = GameObject.Find("Main");
		if(mainObj != null) {
			mainObj.SendMessage("ShowNextMission");
		}
		
		Destroy(gameObject);
	}

}
