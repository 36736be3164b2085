/*
 * Shows an event popup over a gray backdrop, like the alert window but with a darker fade.
 * SetParameters stores the popup data and hands it, with a computed width, to the texture loader.
 * The close button, checkbox and popup tap reach DestroyRoot, SaveEventWindowID and showWebUrl by
 * message, and the last two read the stored data.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;

using UnityEngine;

public class EventWindowController : MonoBehaviour {
	public Camera _camera;
	
	public bool showGrayLayer = true;
	public bool grayLayerEvent = true;
	public GameObject grayLayer;
	public float sizeRatio = 2.0f;
	public float fadeInOutTime = 0.15f;
	public float showAlertWindowTime = 0.1f;
  UITexture texture;
	public GameObject eventWindow;
	public UIToggle checkBox;
	public UITexture eventTexture;
	public UISprite eventBG;
	public UISprite eventFrameBG;
	
	float framePercent = 0.9f;
	
	private float screenWidth;
	private float screenHeight;
	public GameObject _scrollbar;
	
	Hashtable hashtable;
	
	void Awake() {
		
	}
	
	void Start() {
		ShowEventWindow();
	}
	
	private void FadeIn() {
		BoxCollider c = grayLayer.GetComponent<Collider> () as BoxCollider;
		if (grayLayerEvent) {
			c.size = grayLayer.transform.localScale;
		} else {
			c.enabled = false;
		}
	    texture = grayLayer.GetComponent<UITexture>();

		if (!showGrayLayer) {
			texture.enabled = false;
			return;
		}
		grayLayer.transform.localScale = new Vector3(Screen.width * sizeRatio, Screen.height * sizeRatio, 1);
		UnityEngine.Color newColor = texture.color;
		newColor.a = 0.8f;
		TweenColor.Begin(grayLayer, fadeInOutTime, newColor);   
	}
	
	private void FadeOut() {
		if (showGrayLayer) {
			UnityEngine.Color newColor = texture.color;
			newColor.a = 0.0f;
			
			UITweener tween = TweenColor.Begin(grayLayer, fadeInOutTime, newColor);
			tween.eventReceiver = gameObject;
			tween.callWhenFinished = "DestroyRoot";
		} else {
			DestroyRoot();
		}
	}
	
	private void ShowEventWindow() {
		FadeIn();
		
		eventWindow.transform.localScale = 0.01f * Vector3.one;
		TweenScale.Begin(eventWindow, showAlertWindowTime, Vector3.one);
	}
	
	private void DismissEventWindow() {
		Destroy(gameObject);
	}
	
	private void DestroyRoot() {
		Destroy(gameObject);
	}
	
	private void SaveEventWindowID() {
		string popupTodayId = PlayerPrefs.GetString("MAIN_EVENT_POPUP_SEQ");		
		if (checkBox.isChecked)
		{
			string member_no = ValueManager.getInstance.MemberNo;
			// Appends a member_seq_date entry between slashes: member 12 and popup 7 add "/12_7_",
			// today in yyyyMMdd form, and "/". Nothing is saved or closed while the box is
			// unchecked.
			popupTodayId = popupTodayId + "/" + member_no + "_" + hashtable["popup_seq"].ToString() + "_" + DateTime.Now.ToString("yyyyMMdd") + "/";	
			PlayerPrefs.SetString("MAIN_EVENT_POPUP_SEQ",popupTodayId);
		   DismissEventWindow();
		}
	}
	
	private void SetParameters(Hashtable ht) {
		if (ht != null) {
			// The width is the orthographic size times the screen width, taken at 90%, less 35.
			// Size 1 on an 800-pixel screen gives 720 - 35 = 685.
			ht["width"] = (_camera.orthographicSize * Screen.width * framePercent) - 35f;
			hashtable = ht;
			eventTexture.BroadcastMessage ("LoadTextureFromFileOrWWW", ht);
		}
	}
	
	private void showWebUrl() {
		string weburl = hashtable.getObject("popup_url", "").ToString();
		// An empty or missing popup_url opens nothing.
		if(!string.IsNullOrEmpty(weburl)) {
			Application.OpenURL(weburl);
		}
	}
}
