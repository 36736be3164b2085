/*
 * Fills a notice or mission popup from a hashtable and records which ones the member has
 * dismissed. setData picks the mode from "mod": "N" is a notice with a checkbox and a registration
 * date, and "M" is a mission with a date range. It keeps the sequence and the saved list for that
 * mode. Closing records a mission, while rejecting records a notice and then closes. Both append
 * to the saved list before asking Main for the next window.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;

using UnityEngine;
public class NoticeWindowControllerNew : MonoBehaviour {
	public UILabel nameLabel;
	public UILabel emailLabel;
	public UILabel areaLabel;
	public UILabel dateLabel;
	public UILabel titleLabel;
	public UILabel contentLabel;
	public GameObject ObjCheckbox;
	string article_seq;
	string notice_mod;
	Hashtable htmain;
	string aSeq;

	void Start() {
	}
	
	private void setData(Hashtable ht) {
		htmain = ht;

		
		string user_email = ht.getObject("member_email", "").ToString();
		
		nameLabel.text = ht.getObject("member_name", "").ToString();
		emailLabel.text = user_email;
		
		// Places the email 10 units past the right end of the name label; a name at x 20 with
		// width 100 puts the email at 130.
		float email_x = nameLabel.width + nameLabel.transform.localPosition.x + 10;
		
		emailLabel.transform.localPosition = new Vector3(email_x, emailLabel.transform.localPosition.y, emailLabel.transform.localPosition.z);
		
		areaLabel.text = ht.getObject("company_name", "").ToString();
		titleLabel.text = ht.getObject("title", "").ToString();

		// When the fitted text is shorter than the full title, the title was cut, so the fitted
		// part gets an ellipsis and the label gets 20 more units of width.
		if(titleLabel.text.Length > titleLabel.processedText.Length) {
			titleLabel.text = titleLabel.processedText + "...";	
			titleLabel.width  = titleLabel.width + 20;
		}


		notice_mod = ht.getObject("mod", "N").ToString();

		// A mod other than N or M sets no sequence and fills neither the content nor the date.
		if(ht.getObject("mod", "N").ToString().Equals("N")) {
			ObjCheckbox.SetActive(true);
			
			article_seq = htmain.getObject("article_seq", "0").ToString();
			aSeq = PlayerPrefs.GetString("MAIN_NOTICE_ARTICLE_SEQ");

			string reg_date = ht.getObject("reg_date", "").ToString();
			
			if(reg_date != string.Empty) {
				reg_date = ConvertDate(reg_date);
			}

			contentLabel.text = ht.getObject("app_popup_contents", "").ToString().Replace("\\r","");
			dateLabel.text = reg_date;
		} else if(ht.getObject("mod", "N").ToString().Equals("M")) {
				ObjCheckbox.SetActive(false);
			
			article_seq = htmain.getObject("mission_seq", "0").ToString();
			aSeq = PlayerPrefs.GetString("MAIN_MISSION_ARTICLE_SEQ");
			
			string start_date = ht.getObject("start_date", "").ToString();
			
			if(start_date != string.Empty) {
				start_date = ConvertDate(start_date);
			}

			string finish_date = ht.getObject("finish_date", "").ToString();
			
			if(finish_date != string.Empty) {
				finish_date = ConvertDate(finish_date);
			}

			contentLabel.text = ht.getObject("memo", "").ToString().Replace("\\r","");
			if(start_date != string.Empty && finish_date != string.Empty) {
				dateLabel.text = start_date + " ~ " + finish_date;
			}
		}
		
		BroadcastMessage("LoadTextureFromFileOrWWW", ht);
	}
	
	/// <summary>
	/// Keeps the first eight characters and puts a dot before the fifth and the seventh, so
	/// "abcdefghij" becomes "abcd.ef.gh". Shorter input is kept up to its end, with whichever dots
	/// it reached.
	/// </summary>
	private string ConvertDate(string date) {
		int day = date.Length;
		string result = "";
		for(int i = 0; i < day; ++i) {
			if(!string.IsNullOrEmpty(date) && i == 0) {
				result = result + date[i].ToString();
			} else if(i == 4 || i == 6) {
				result = result + "." + date[i].ToString();
			} else if(i == 8) {
				break;
			} else {
				result = result + date[i].ToString();
			}
		}
		
		return result;
	}

	private void showAlert(string msg) {
		PopupManager.AlertWindow (PopupManager.Hash (
			"Controller_Name", "Prefabs/AlertWindowController",
			"Set_Label", msg));
		return;
	}
	
	private void StartIndicator() {
		LoadingManager.IndicatorStart (LoadingManager.Hash (
		"Controller_Name", "Prefabs/LoadingIndicatorController"));
	}
	
	private void DismissIndicator() {
		LoadingManager.IndicatorStop ();
	}
    
	private void DestroyRoot() {
		NoticeWindowClose();
	}

	private void NoticeWindowClose() {
		if(notice_mod.Equals("M") && article_seq != null
			   && !article_seq.Equals("")) {
			string member_no = ValueManager.getInstance.MemberNo;
			aSeq = aSeq + "/" + member_no + "_" + article_seq + "/";

			PlayerPrefs.SetString("MAIN_MISSION_ARTICLE_SEQ",aSeq);
		}

		// Destroy takes effect at the end of the frame, so the lookup and message below still run.
		Destroy(gameObject);

		GameObject mainObj = GameObject.Find("Main");
		if(mainObj != null) {
			mainObj.SendMessage("ShowNextNoticeWindow");
		}
	}
	
	private void NoticeWindowReject() {
		if(notice_mod.Equals("N") && article_seq != null
			   && !article_seq.Equals("")) {
			string member_no = ValueManager.getInstance.MemberNo;
			aSeq = aSeq + "/" + member_no + "_" + article_seq + "/";
				
			PlayerPrefs.SetString("MAIN_NOTICE_ARTICLE_SEQ",aSeq);
		}

		NoticeWindowClose();
	}
}
