/*
 * Shows one notice. At Start it takes the article_seq that the message list stored in ValueManager
 * and requests that article, and setData fills the labels from the response. If no sequence is
 * stored, nothing is requested and the labels keep their prefab text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NoticeReadWindowController : MonoBehaviour {

    public UILabel nameLabel;
	public UILabel emailLabel;
	public UILabel areaLabel;

	public UILabel dateLabel;
	public UILabel titleLabel;
	public UILabel contentLabel;
	
	string article_seq;

	/// <summary>
	/// Runs once the window is instantiated, after SetNoticeSeq has stored the sequence.
	/// </summary>
	void Start () {
		if (ValueManager.getInstance != null) { article_seq = ValueManager.getInstance.strValues; }

		if(!string.IsNullOrEmpty(article_seq)){
			StartCoroutine("LoadData");
		}
	}

	IEnumerator LoadData(){
		StartIndicator();

		Hashtable paramHash = new Hashtable();
		paramHash.Add("article_seq", article_seq);
		WWW www = WWWFactory.create("tp2010", paramHash);
        var retry = new WWWRetry(www, "tp2010", paramHash);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;

		if (string.IsNullOrEmpty(www.error)){
			Hashtable tbl = JSonUtils.JSONStringToHashtable (www.text);

			setData(tbl);

		} else {
			showAlert("COM_MSG_SYSTEM_FAILURE");
		}

		DismissIndicator();
	}

	void setData(Hashtable ht){

		string regDate = ExtensionMethods.getObject (ht, "notice_start_dtime","").ToString ();
		if(regDate != string.Empty){
			regDate = ConvertDate (regDate);
		}
		
		string email = ExtensionMethods.getObject(ht, "member_email","").ToString();
		
		nameLabel.text = ExtensionMethods.getObject (ht, "member_name","").ToString ();
		emailLabel.text = email;

		// Puts the email 10 units to the right of the name label's end, so it follows names of any
		// width.
		float inspectionWidth = nameLabel.width + nameLabel.transform.localPosition.x + 10f;
		emailLabel.transform.localPosition = new Vector3 (inspectionWidth, 
		                                                 emailLabel.transform.localPosition.y,emailLabel.transform.localPosition.z);
		
		areaLabel.text = ExtensionMethods.getObject (ht, "company_name","").ToString ();

		titleLabel.text = ExtensionMethods.getObject (ht, "article_title","").ToString ();

		// processedText is shorter than text when the label has cut the title to fit; an ellipsis
		// is added and the label widened by 20 to hold it.
		if (titleLabel.text.Length > titleLabel.processedText.Length) {
			titleLabel.text = titleLabel.processedText + "...";
			titleLabel.width = titleLabel.width + 20;
		}

		// Removes every two-character backslash-r sequence from the content text.
		contentLabel.text = ExtensionMethods.getObject (ht, "app_contents","").ToString ().Replace ("\\r","");

		dateLabel.text = regDate;

		// Passes the whole response to child components that handle LoadTextureFromFileOrWWW.
		BroadcastMessage ("LoadTextureFromFileOrWWW", ht);
	}
    
	/// <summary>
	/// Keeps the first eight characters and puts a dot before the fifth and the seventh, so
	/// "12345678xx" becomes "1234.56.78". A shorter input gives fewer parts; for example, "12345"
	/// becomes "1234.5".
	/// </summary>
	string ConvertDate(string date){
		int len = date.Length;
		string cDate = "";
		
		for(int idx = 0; idx < len; idx++){
			
			if(!string.IsNullOrEmpty(date) && idx == 0){
				cDate += date[idx].ToString();
			}else if( (idx == 4) || (idx == 6) ){
				cDate += "." + date[idx].ToString();
			}else if(idx == 8){
				break;
			}else {
				cDate += date[idx].ToString();
			}
		}
		return cDate;
	}

	void showAlert(string msg){
		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController",
			"Set_Label", msg));
	} 
	
	void StartIndicator(){
		LoadingManager.IndicatorStart(LoadingManager.Hash(
			"Controller_Name", "Prefabs/LoadingIndicatorController"));
	}
	
	void DismissIndicator(){
		LoadingManager.IndicatorStop ();
	}

	void Close(){
		Destroy (gameObject);
	}
}
