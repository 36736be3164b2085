/*
 * Owns the option screen's state: it restores saved settings into the paired on/off buttons at
 * start and receives the SendMessage calls from the click receivers that store sound, push, MP3
 * and language choices in PlayerPrefs. The language menu is a sliding panel behind a gray layer
 * that ShowMenu and HideMenu tween in and out; ShowMenu caches the layer texture that HideMenu
 * fades. A language change also rebuilds the server URLs and may trigger a logout. The
 * battle-invitation choice goes to the server in a coroutine wrapped in a loading indicator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class OptionsController: MonoBehaviour {

	public UILabel ProgramLabel;
	public UILabel ProgramVersion;
	public GameObject grayLayer;
	public GameObject menuWindow;
	public GameObject menuPanel;
	public GameObject menu;
	public Camera OthrosizeCamera;
	public GameObject MenuRadioButtonSet;

	public GameObject BattleInvationBtnOn;
	public GameObject BattleInvationBtnOff;

	private UITexture texture;


	void Start () {

		// x = orthoSize * (50 - Screen.width / 2), so with width 800 and size 1 the radio set sits
		// at -350, near the left edge.
		MenuRadioButtonSet.transform.localPosition = new Vector3 ((OthrosizeCamera.orthographicSize * (-Screen.width * 0.5f)) + (50 * OthrosizeCamera.orthographicSize) , MenuRadioButtonSet.transform.localPosition.y, 0);

		float width =  1;
		float height =  1;
		GameObject.Find ("MenuBG").transform.localScale = new Vector3 (width, height, 1);
		GameObject.Find ("RadioLines").transform.localScale = new Vector3 (width, 1, 0);

		// When LOGIN_BEFORE_AFTER is N, the battle pair loses its colliders and both markers are
		// hidden, so neither choice looks selected or can be clicked.
		if (PlayerPrefs.GetString ("LOGIN_BEFORE_AFTER") == "N") //비로그인
		{
			BattleInvationBtnOn.GetComponent<BoxCollider> ().enabled = false;
			BattleInvationBtnOff.GetComponent<BoxCollider> ().enabled = false;

			BattleInvationBtnOn.transform.Find ("Background").gameObject.SetActive (false);
			BattleInvationBtnOff.transform.Find ("Background").gameObject.SetActive (false);
		
		} 
		else  //로그인
		{

			// Any value other than Y marks the OFF button.
			if (ValueManager.getInstance.OnBattleInvationOption == "Y")
			{
				BattleInvationBtnOn.transform.Find ("Background").gameObject.SetActive (true);
				BattleInvationBtnOff.transform.Find ("Background").gameObject.SetActive (false);

			} else {

				BattleInvationBtnOn.transform.Find ("Background").gameObject.SetActive (false);
				BattleInvationBtnOff.transform.Find ("Background").gameObject.SetActive (true);
			}

		}



		getPreference();


	}

	void getPreference()
	{
		ProgramVersion.text = "1.6.4";
		
		string ltemp_bg_sound = PlayerPrefs.GetString("BG_SOUND");
		string ltemp_eff_sound = PlayerPrefs.GetString("EFFECT_SOUND");
		string ltemp_programlang = PlayerPrefs.GetString("Language");

		string mp3 = PlayerPrefs.GetString("MP3_SOUND");

		ProgramLabel.text = getLocalizeLanguage (ltemp_programlang);

		GameObject BGSoundOnBtn = GameObject.FindGameObjectWithTag ("BG_SOUND_ON_BTN");
		GameObject BGSoundOffBtn = GameObject.FindGameObjectWithTag ("BG_SOUND_OFF_BTN");
		GameObject EFFSoundOnBtn = GameObject.FindGameObjectWithTag ("EFFECT_SOUND_ON_BTN");
		GameObject EFFSoundOffBtn = GameObject.FindGameObjectWithTag ("EFFECT_SOUND_OFF_BTN");

		GameObject MP3OnBtn = GameObject.FindGameObjectWithTag ("MP3_ON_BTN");
		GameObject MP3OffBtn = GameObject.FindGameObjectWithTag ("MP3_OFF_BTN");

		// An empty string means the preference was never saved, so background and effect sound
		// default to on; a value other than Y, N or empty leaves the prefab's markers as they are.
		if(ltemp_bg_sound.Equals("Y") || ltemp_bg_sound.Equals(""))
		{
			BGSoundOnBtn.transform.Find ("Background").gameObject.SetActive (true);
			BGSoundOffBtn.transform.Find ("Background").gameObject.SetActive (false);
		}
		else if(ltemp_bg_sound.Equals("N"))
		{
			BGSoundOnBtn.transform.Find ("Background").gameObject.SetActive (false);
			BGSoundOffBtn.transform.Find ("Background").gameObject.SetActive (true);
		}

		if(ltemp_eff_sound.Equals("Y") || ltemp_eff_sound.Equals(""))
		{
			EFFSoundOnBtn.transform.Find ("Background").gameObject.SetActive (true);
			EFFSoundOffBtn.transform.Find ("Background").gameObject.SetActive (false);
		}
		else if(ltemp_eff_sound.Equals("N"))
		{
			EFFSoundOnBtn.transform.Find ("Background").gameObject.SetActive (false);
			EFFSoundOffBtn.transform.Find ("Background").gameObject.SetActive (true);
		}

		// MP3 has no empty-string default, so until a choice is saved neither marker is changed.
		if(mp3.Equals("Y"))
		{
			MP3OnBtn.transform.Find ("Background").gameObject.SetActive (true);
			MP3OffBtn.transform.Find ("Background").gameObject.SetActive (false);
		}
		else if(mp3.Equals("N"))
		{
			MP3OnBtn.transform.Find ("Background").gameObject.SetActive (false);
			MP3OffBtn.transform.Find ("Background").gameObject.SetActive (true);
		}



	}

	/// <summary>
	/// Scans the Nations entries: element 1 is compared to lLan ignoring case, element 7 is the
	/// display text, and element 5 equal to "1" routes it through ConvertToArabic. The last
	/// matching entry wins, and no match returns an empty string.
	/// </summary>
	string getLocalizeLanguage(string lLan)
	{
		string str = "";

		ArrayList arrNationLanguageList = Nations.ArrNationLanguageList ();

		GameObject RadioRoot =  GameObject.Find ("RadioRoot");

		for (int i = 0; i < arrNationLanguageList.Count; i++) {

			string[] nationLangContent = (string[])Nations.ArrNationLanguageList () [i];

			((string)(nationLangContent [1])).ToString().ToUpper ();

			if(lLan.ToUpper() == ((string)(nationLangContent [1])).ToString().ToUpper())
			{
				if(((string)(nationLangContent [5])).ToString() == "1")
				{
					str = ((string)(nationLangContent [7])).ToString ().ConvertToArabic ();
				}
				else
				{
					str = ((string)(nationLangContent [7])).ToString ();
				}

			}


		}

		return str;
	}


	public void SetProgramLanguage(string pLan)	// 콜백함수
	{
		Localization.language = pLan;

		if(ProgramLabel != null)
		{
			ProgramLabel.text = getLocalizeLanguage (pLan);
		}

		// The study language is set to the same value as the program language.
		PlayerPrefs.SetString("STUDY_LANGUAGE", pLan);
		PlayerPrefs.SetString("Language", pLan); //프로그램 언어와 공부할 언어를 같다.

		
		string prev_url = Consts.domain_url;


		// The domain is chosen by comparing the saved Language with Thai, ignoring case, and the
		// server base URL, server root and WWWFactory._url are all rebuilt from it.
		if(PlayerPrefs.GetString("Language").Equals("Thai" , StringComparison.CurrentCultureIgnoreCase))
		{
			Consts.domain_url = "https://www.learnapp.example";
		}else
		{
			Consts.domain_url = "https://www.learnapp.example";
		}


		Consts.server_base_url = Consts.domain_url + "/tp/interface/";
		Consts.server_root = Consts.domain_url + "/tp";
		WWWFactory._url = Consts.server_base_url;

		// Changing domain while LOGIN_BEFORE_AFTER is Y sends LogoutProc to the object tagged
		// MyoptSetting.
		if(prev_url.Equals(Consts.domain_url) == false && 
			PlayerPrefs.GetString("LOGIN_BEFORE_AFTER").Equals("Y"))
		{
			GameObject gameObject1 = GameObject.FindGameObjectWithTag ("MyoptSetting");
			if (gameObject1 != null) {
				gameObject1.SendMessage ("LogoutProc");
			}
		}
			

	}

	void SetEffectSound(string eff)
	{
		// Empty counts as on, matching getPreference's default; the value is saved whatever it is,
		// even one that neither plays nor stops sound.
		if(eff.Equals("Y") | eff.Equals(""))
		{
			SoundManager.PlayEffectSound();
		}
		else if(eff.Equals("N"))
		{
			SoundManager.StopEffectSound ();
		}
		PlayerPrefs.SetString ("EFFECT_SOUND", eff);
	}

	void SetBgSound(string bg)
	{
		if(bg.Equals("Y") | bg.Equals(""))
		{
			SoundManager.PlayBackGroundSound ();
		}
		else if(bg.Equals("N"))
		{
			SoundManager.StopBackGroundSound ();
		}
		PlayerPrefs.SetString ("BG_SOUND", bg);
	}

	void SetPush(int flag)
	{
		PlayerPrefs.SetInt("ISPUSH", flag);
	}

	void OnSetBattleInvation(string yn)
	{
		StartCoroutine(initSceneData(yn));
	}


	void SetMP3(string eff)
	{
		PlayerPrefs.SetString("MP3_SOUND", eff);
	}

	IEnumerator initSceneData(string yn)
	{
	
		// Stored before the request, so the local option holds the new choice even if the request
		// fails.
		ValueManager.getInstance.OnBattleInvationOption = yn;

		StartCoroutine ("StartIndicator");

		Hashtable param = new Hashtable();
		param.Add("battle_invite_yn" , yn);

		WWW www = WWWFactory.create ("tp1053", param);
		// The retry wrapper may issue a new request, so the result is read back from retry.WWW
		// after isResult finishes.
		var retry = new WWWRetry (www, "tp1053", param);

		yield return StartCoroutine(WWWFactory.isResult (retry));
		www = retry.WWW;


		if( string.IsNullOrEmpty( www.error ) )
		{
			Hashtable result = JSonUtils.JSONStringToHashtable( www.text );
			string result_code = result.getObject("result_code" , "").ToString();
	  
		}

		StartCoroutine ("StopIndicator");

	}


	void ShowMenu()
	{
		
		texture = grayLayer.GetComponent<UITexture>();

		Color tempColor = texture.color;
		// Alpha 0.8 dims the screen, and z -4 for the layer with z -5 for the menu places them in
		// front; HideMenu returns both to z 0 and the menu to y -370.
		tempColor.a = 0.8f;
		grayLayer.transform.localPosition = new Vector3 (0,0,-4);
		TweenColor.Begin (grayLayer, 0.15f, tempColor);

		menuPanel.transform.Find ("SelectBtn").gameObject.SetActive (true);
		TweenPosition.Begin (menu, 0.25f, new Vector3 (0,-149
			,-5));
		
		menuWindow.transform.localPosition = new Vector3 (0,0,-1);
		ChooseCheckbox ();
	}


	void ChooseCheckbox()
	{
		UIToggle[] toggles = GameObject.Find("RadioRoot").GetComponentsInChildren<UIToggle>();
		for(int i = 0; i < toggles.Length; i++)
		{
			// Same name parsing as the click receivers: Checkbox3_Thai gives Thai, compared with
			// the saved Language ignoring case. Only matching toggles are set; the others keep
			// their state.
			string lang = ((((toggles[i].name).ToString()).Split ("_" [0])) [1]) + "";
			if(lang.ToUpper() == PlayerPrefs.GetString("Language").ToUpper())
			{
				toggles [i].isChecked = true;
			}

			

		}
	}

	void HideMenu()
	{
		grayLayer.transform.localPosition = new Vector3 (0, 0, 0);
		if(texture != null)
		{
			Color tempColor = texture.color;
			tempColor.a = 0f;
			TweenColor.Begin (grayLayer, 0.15f, tempColor);
		}



		menuPanel.transform.Find ("SelectBtn").gameObject.SetActive (false);

		TweenPosition.Begin (menu, 0.25f, new Vector3 (0,-370
			,0));

		menuWindow.transform.localPosition = new Vector3 (0, 0, 0);
	}

	void PutLabelLanguage(string lang)
	{
		ProgramLabel.text = lang;
	}

	void close(GameObject mGameObj)
	{
		mGameObj.SetActive (false);
		DestroyRoot ();
	}

	private void DestroyRoot()
	{
		Destroy (this.gameObject);
	}

	private void StartIndicator() {
		LoadingManager.IndicatorStart (LoadingManager.Hash ("Controller_Name", "Prefabs/LoadingIndicatorController"));
	}

	private void StopIndicator() {
		LoadingManager.IndicatorStop ();
	}

}
