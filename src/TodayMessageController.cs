/*
 * Runs a popup for editing and submitting a one-line message. It fades in a gray backdrop on
 * Awake, takes text and button commands through SendMessage, posts the text to the server in a
 * coroutine, and destroys its own root when done. DestroyRoot also sets MAIN_TODAY_MESSAGE to YES
 * in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TodayMessageController : MonoBehaviour
{

	public float showAlertWindowTime = 0.1f;
	public float fadeInOutTime = 0.15f;
	public float sizeRatio = 2.0f;
	public bool grayLayerEvent = true;
	public bool showGrayLayer = true;
	public GameObject grayLayer;
	public GameObject todayMsgAlert;
	public GameObject panel; 
	public UIInput msgInput;

	private UITexture texture;
	private string inputMsg;
	/// <summary>
	/// Set to "normal" in Awake. The value "my" skips the thank-you alert and asks the MyoptSetting
	/// object to refresh after a successful send.
	/// </summary>
	public string _use_type {
		get;
		set;
	}


	private void Awake ()
	{

		_use_type = "normal";
		panel.transform.localPosition = new Vector3 (0, 30, 0);
		showAlert ();
	}

	void TodayMsgShow(string msg) {
		msgInput.text = msg;
	}

	void ok() {
		
		inputMsg = msgInput.text;

		// Empty input plays the error sound and shows a popup instead of sending, but
		// whitespace-only text still counts as input.
		if( inputMsg == "" ){
			SoundManager.PlaySound(Sound.EFF_ERR);
			showPopup("COM_NO_COMMENT");
		} else {
			StartCoroutine ("SendMsg", "tp1060");
		}
	}

	/// <summary>
	/// After the passed object is deactivated and the fade starts, DestroyRoot also runs directly,
	/// so destruction is queued without waiting for the fade to finish.
	/// </summary>
	void close(GameObject mGameObj) {
		mGameObj.SetActive(false);
		FadeOut ();
		DestroyRoot();
	}
	void deleteMessage() {
		msgInput.text = "";
	}

	IEnumerator SendMsg(string jobId){

		StartIndicator ();
	

		Hashtable ht_input = new Hashtable ();
		ht_input.Add("today_message", inputMsg);

		WWW www = WWWFactory.create(jobId, ht_input);
		WWWRetry retry = new WWWRetry(www, jobId, ht_input);

		yield return StartCoroutine(WWWFactory.isResult(retry));
		// The final request is read back from the retry wrapper because it may not be the one
		// created above.
		www = retry.WWW;

		if(string.IsNullOrEmpty ( www.error ) == true) {
			if(!string.IsNullOrEmpty ( www.error )){
				StartCoroutine ("DismissIndicator");
				showPopup ("COM_NET_NOT_CONNECT");
				throw new System.Exception ( www.error );
			}

			Hashtable ht = JSonUtils.JSONStringToHashtable( www.text );
			string result_message = "";
			if( ht != null ){
				string result_code = ht.getObject("result_code", "").ToString();
				result_message = ht.getObject("result_message", "").ToString();
				
				DismissIndicator();
				// Only result code "0000" takes the success path; any other code shows the
				// server's result_message as the popup text.
				if( result_code.Equals( "0000" ) ){
					// The thank-you alert appears at most once: an unset or YES flag allows it,
					// and that branch stores NO, so later sends go straight to DestroyRoot.
					if(
						PlayerPrefs.GetString("IS_TODAY_MESSAGE") == string.Empty ||
						PlayerPrefs.GetString("IS_TODAY_MESSAGE").Equals("YES")
					){

						if( !_use_type.Equals("my") ){
							PlayerPrefs.SetString("IS_TODAY_MESSAGE", "NO");
							showWithMessageAlert("MAIN_POPUP_MSG_MESSAGE", "DestroyRoot");
						} else {
							DestroyRoot();
						}


					}else{
						DestroyRoot();
					}
					if(_use_type.Equals("my")){
						GameObject MyObject = GameObject.FindGameObjectWithTag("MyoptSetting");
						if(MyObject != null) {
							MyObject.SendMessage("refresh");
						}

					}	
				}else{
					showPopup(result_message);
				}
			}

		}else{
			showPopup("COM_NET_NOT_CONNECT");
			DismissIndicator();
		}
	}
	
	void StartIndicator ()
	{
		LoadingManager.IndicatorStart( LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController") );
	}
	
	void DismissIndicator ()
	{
		LoadingManager.IndicatorStop();
	}
	
	/**
	 * 경고창 팝업 생성
	 */
	void showPopup(string msg) {
		PopupManager.AlertWindow( PopupManager.Hash( "Controller_Name", "Prefabs/AlertWindowController", "Set_Label", msg ));
	}

	void showWithMessageAlert(string msg, string event_ok)
	{
		PopupManager.AlertWindow( PopupManager.Hash( "Controller_Name", "Prefabs/AlertWindowController"
		                                            , "Event_OK_Target", gameObject, "Event_OK_Message", event_ok 
		                                            , "Set_Label", msg ) );
	}

	void showAlert() {
		FadeIn ();
	}

	void FadeIn () {
		BoxCollider boxCollider = ( grayLayer.GetComponent<Collider>() as BoxCollider );
		// With grayLayerEvent on, the collider takes the layer's local scale as its size;
		// otherwise it is disabled.
		if (grayLayerEvent) {
			boxCollider.size = grayLayer.transform.localScale;	
		} else {
			boxCollider.enabled = false;
		}
		texture = grayLayer.GetComponent<UITexture> ();
		if (!showGrayLayer) {
			texture.enabled = false;
		} else {
			// The layer is scaled to sizeRatio times the screen, for example 2.0 on a 1280x720
			// screen gives 2560x1440. It is then tweened to 0.8 alpha over fadeInOutTime.
			grayLayer.transform.localScale = 
				new Vector3 (Screen.width * sizeRatio, Screen.height * sizeRatio, 1); 
			Color color = texture.color;
			color = new Color (color.r, color.g, color.b, 0.8f); 
			TweenColor.Begin (grayLayer, fadeInOutTime, color);
		}
	}

	void FadeOut() {
		if (showGrayLayer) {
			// This reads the texture field set in FadeIn, so FadeIn must run first.
			Color color = texture.color;
			color = new Color (color.r, color.g, color.b, 0);
			UITweener i = (UITweener)TweenColor.Begin(grayLayer, fadeInOutTime, color);
			i.eventReceiver = (this.gameObject);
			// When the fade to alpha 0 finishes, the tween calls DestroyRoot on this object.
			i.callWhenFinished = "DestroyRoot";
		} else {
			DestroyRoot ();
		}
	}
	
	void DestroyRoot() {
		PlayerPrefs.SetString("MAIN_TODAY_MESSAGE", "YES");
		Destroy (this.gameObject);
	}
}
