/*
 * Routes clicks from option-screen buttons to the controller object tagged
 * option_window_controller. Each instance is set up with a targetName, and OnClick compares it
 * against the button constants in order, so the first match decides the action. Paired on/off
 * buttons share one pattern: play the toggle sound, show the clicked button's Background child and
 * hide its partner's, then SendMessage a value to the controller, which saves it. Start separately
 * locks or unlocks the battle-invitation pair from the saved login type. Language checkboxes all
 * use targetName Check1 and carry their language code in their GameObject name.
 */
using UnityEngine;

public class OptionsClickEventReceiver : MonoBehaviour {

	/// <summary>
	/// Each constant equals its own name, and the tag lookups below use the same literal strings,
	/// so a button's targetName and its tag must match for its branch to find the pair.
	/// </summary>
	private static string CLOSE_BTN                 = "CLOSE_BTN";
	private static string PROGRAM_LAN_BTN           = "PROGRAM_LAN_BTN";
	private static string BG_SOUND_ON_BTN           = "BG_SOUND_ON_BTN";
	private static string BG_SOUND_OFF_BTN          = "BG_SOUND_OFF_BTN";
	private static string EFFECT_SOUND_ON_BTN       = "EFFECT_SOUND_ON_BTN";
	private static string EFFECT_SOUND_OFF_BTN      = "EFFECT_SOUND_OFF_BTN";
	private static string BATTLE_INVATION_ON_BTN    = "BATTLE_INVATION_ON_BTN";
	private static string BATTLE_INVATION_OFF_BTN   = "BATTLE_INVATION_OFF_BTN";
	private static string PUSH_ON_BTN               = "PUSH_ON_BTN";
	private static string PUSH_OFF_BTN              = "PUSH_OFF_BTN";
	private static string MOVIE_BTN                 = "MOVIE_BTN";
	private static string SELECT_HIDE_BTN           = "SELECT_HIDE_BTN";
	private static string MP3_ON_BTN                = "MP3_ON_BTN";
	private static string MP3_OFF_BTN               = "MP3_OFF_BTN";

    public string targetName;

    void Start()
	{
		// PlayerPrefs returns an empty string for a missing key, so a device with no stored
		// LOGIN_TYPE takes the enabling branch below.
		string LoginType = PlayerPrefs.GetString ("LOGIN_TYPE");
		GameObject battle_on = GameObject.FindGameObjectWithTag ("BATTLE_INVATION_ON_BTN");
		GameObject battle_off = GameObject.FindGameObjectWithTag ("BATTLE_INVATION_OFF_BTN");

		if (battle_on != null && battle_off != null) {
			UIButton mBtnOn = battle_on.GetComponent<UIButton> ();
			UIButton mBtnOff = battle_off.GetComponent<UIButton> ();

			// Every receiver runs Start, so this check limits the work to the receivers on the two
			// battle-invitation buttons; each of them applies it to the whole pair, giving the
			// same result twice.
			if (targetName.Equals (BATTLE_INVATION_ON_BTN) || targetName.Equals (BATTLE_INVATION_OFF_BTN)) {

				// A guest login disables both buttons; any other value, including empty, restores
				// their sprites through ExtensionFunction.
				if (LoginType.Equals ("guest")) {
					mBtnOn.Disable ();
					mBtnOff.Disable ();
				} else {
					ExtensionFunction.EnableButtonSprite (mBtnOn);
					ExtensionFunction.EnableButtonSprite (mBtnOff);
				}

			}
		}

	}


    void OnClick()
    {
		// The controller's ShowMenu fades in the gray layer, slides the menu up and checks the
		// toggle for the saved language.
		if (PROGRAM_LAN_BTN.Equals (targetName)) //프로그램 언어
		{
			SoundManager.PlaySound (Sound.EFF_BTN_CLK);
			GameObject gameObj = GameObject.FindGameObjectWithTag("option_window_controller");
			if(gameObj != null)
			{
				gameObj.SendMessage ("ShowMenu");
			}
		}
		else if(SELECT_HIDE_BTN.Equals(targetName))
		{

			// Closes the language menu without changing the language.
			SoundManager.PlaySound (Sound.EFF_BTN_CLK);
			GameObject gameObj = GameObject.FindGameObjectWithTag("option_window_controller");
			if(gameObj != null)
			{
				gameObj.SendMessage ("HideMenu");
			}

		}
		else if(targetName.Equals("Check1"))
		{
			GameObject gameObj = GameObject.FindGameObjectWithTag("option_window_controller");

			// Unchecks every toggle under RadioRoot and then checks this one, so only the clicked
			// checkbox ends up checked; this happens even if the controller is missing.
			UIToggle[] toggles = GameObject.Find("RadioRoot").GetComponentsInChildren<UIToggle>();
			foreach (UIToggle toggle in toggles)
				toggle.value = false;
			gameObject.GetComponent<UIToggle> ().value = true;


			if(gameObj != null)
			{
				// OptionsGridController names each checkbox Checkbox<index>_<code>, so element 1
				// of the split on the underscore is the code: Checkbox3_Thai gives Thai. A code
				// with its own underscore would be cut there.
				string lang_str = (gameObject.name.Split ("_" [0])) [1] + "";
				string label = gameObject.transform.Find ("Label").GetComponent<UILabel> ().text;

				// Order matters: SetProgramLanguage writes a label from the nation list, and
				// PutLabelLanguage then overwrites it with this checkbox's own label text, so the
				// label shows exactly what was clicked.
				gameObj.SendMessage ("SetProgramLanguage", lang_str); //(네비티브)
				gameObj.SendMessage ("HideMenu");
				gameObj.SendMessage ("PutLabelLanguage",label);

				CommonFunction.FontChange ();
			}
		}
		else if(CLOSE_BTN.Equals(targetName))
		{

			SoundManager.PlaySound (Sound.EFF_BTN_CLK);
			GameObject gameObj = GameObject.FindGameObjectWithTag("option_window_controller");
			if(gameObj != null)
			{
				// The controller object is passed as the argument; the controller's close
				// deactivates it and then destroys the controller's own GameObject.
				gameObj.SendMessage ("close", gameObj);
			}
		}
		else if(BG_SOUND_ON_BTN.Equals(targetName))
		{
			// The Background child is the selected marker, so showing it on ON and hiding it on
			// OFF makes the pair act as a radio pair; the controller then plays background sound
			// and saves Y under BG_SOUND.
			SoundManager.PlaySound (Sound.EFF_BTN_TOG);
			GameObject obj = GameObject.FindGameObjectWithTag("BG_SOUND_ON_BTN");
			GameObject obj2 = GameObject.FindGameObjectWithTag("BG_SOUND_OFF_BTN");
			Debug.Log("button clicked : " + targetName);
			obj.transform.Find("Background").gameObject.SetActive(true);
			obj2.transform.Find("Background").gameObject.SetActive(false);
			GameObject gameObj = GameObject.FindGameObjectWithTag("option_window_controller");
			if(gameObj != null)
			{
				gameObj.SendMessage ("SetBgSound", "Y");
			}

		}
		else if(BG_SOUND_OFF_BTN.Equals(targetName))
		{
			// Mirror of the ON branch: the marker moves to OFF, and N stops background sound and
			// is saved.
			SoundManager.PlaySound (Sound.EFF_BTN_TOG);
			GameObject obj = GameObject.FindGameObjectWithTag("BG_SOUND_ON_BTN");
			GameObject obj2 = GameObject.FindGameObjectWithTag("BG_SOUND_OFF_BTN");
			obj.transform.Find("Background").gameObject.SetActive(false);
			obj2.transform.Find("Background").gameObject.SetActive(true);
			GameObject gameObj = GameObject.FindGameObjectWithTag("option_window_controller");
			if(gameObj != null)
			{
				gameObj.SendMessage ("SetBgSound", "N");
			}
		}
		else if(EFFECT_SOUND_ON_BTN.Equals(targetName))
		{
			SoundManager.PlaySound (Sound.EFF_BTN_TOG);
			GameObject obj = GameObject.FindGameObjectWithTag("EFFECT_SOUND_ON_BTN");
			GameObject obj2 = GameObject.FindGameObjectWithTag("EFFECT_SOUND_OFF_BTN");
			obj.transform.Find("Background").gameObject.SetActive(true);
			obj2.transform.Find("Background").gameObject.SetActive(false);
			GameObject gameObj = GameObject.FindGameObjectWithTag("option_window_controller");
			if(gameObj != null)
			{
				gameObj.SendMessage ("SetEffectSound", "Y");
			}
		}
		else if(EFFECT_SOUND_OFF_BTN.Equals(targetName))
		{
			SoundManager.PlaySound (Sound.EFF_BTN_TOG);
			GameObject obj = GameObject.FindGameObjectWithTag("EFFECT_SOUND_ON_BTN");
			GameObject obj2 = GameObject.FindGameObjectWithTag("EFFECT_SOUND_OFF_BTN");
			obj.transform.Find("Background").gameObject.SetActive(false);
			obj2.transform.Find("Background").gameObject.SetActive(true);
			GameObject gameObj = GameObject.FindGameObjectWithTag("option_window_controller");
			if(gameObj != null)
			{
				gameObj.SendMessage ("SetEffectSound", "N");
			}
		}
		else if(BATTLE_INVATION_ON_BTN.Equals(targetName))
		{
			// The controller records this value in ValueManager and sends it to the server as
			// battle_invite_yn.
			SoundManager.PlaySound (Sound.EFF_BTN_TOG);
			GameObject obj = GameObject.FindGameObjectWithTag("BATTLE_INVATION_ON_BTN");
			GameObject obj2 = GameObject.FindGameObjectWithTag("BATTLE_INVATION_OFF_BTN");
			obj.transform.Find("Background").gameObject.SetActive(true);
			obj2.transform.Find("Background").gameObject.SetActive(false);
			GameObject gameObj = GameObject.FindGameObjectWithTag("option_window_controller");
			if(gameObj != null)
			{
				gameObj.SendMessage ("OnSetBattleInvation", "Y");
			}
		}
		else if(BATTLE_INVATION_OFF_BTN.Equals(targetName))
		{
			SoundManager.PlaySound (Sound.EFF_BTN_TOG);
			GameObject obj = GameObject.FindGameObjectWithTag("BATTLE_INVATION_ON_BTN");
			GameObject obj2 = GameObject.FindGameObjectWithTag("BATTLE_INVATION_OFF_BTN");
			obj.transform.Find("Background").gameObject.SetActive(false);
			obj2.transform.Find("Background").gameObject.SetActive(true);
			GameObject gameObj = GameObject.FindGameObjectWithTag("option_window_controller");
			if(gameObj != null)
			{
				gameObj.SendMessage ("OnSetBattleInvation", "N");
			}
		}
		else if(PUSH_ON_BTN.Equals(targetName))
		{
			// Push uses integers instead of Y/N: 1 for on and 2 for off, stored under ISPUSH.
			SoundManager.PlaySound (Sound.EFF_BTN_TOG);
			GameObject obj = GameObject.FindGameObjectWithTag("PUSH_ON_BTN");
			GameObject obj2 = GameObject.FindGameObjectWithTag("PUSH_OFF_BTN");
			obj.transform.Find("Background").gameObject.SetActive(true);
			obj2.transform.Find("Background").gameObject.SetActive(false);
			GameObject gameObj = GameObject.FindGameObjectWithTag("option_window_controller");
			if(gameObj != null)
			{
				gameObj.SendMessage ("SetPush", 1);
			}
		}
		else if(PUSH_OFF_BTN.Equals(targetName))
		{
			SoundManager.PlaySound (Sound.EFF_BTN_TOG);
			GameObject obj = GameObject.FindGameObjectWithTag("PUSH_ON_BTN");
			GameObject obj2 = GameObject.FindGameObjectWithTag("PUSH_OFF_BTN");
			obj.transform.Find("Background").gameObject.SetActive(false);
			obj2.transform.Find("Background").gameObject.SetActive(true);
			GameObject gameObj = GameObject.FindGameObjectWithTag("option_window_controller");
			if(gameObj != null)
			{
				gameObj.SendMessage ("SetPush", 2);
			}

		}

		else if(MP3_ON_BTN.Equals(targetName))
		{
			// The MP3 choice is only saved under MP3_SOUND; the controller starts or stops nothing
			// for it.
			SoundManager.PlaySound (Sound.EFF_BTN_TOG);
			GameObject obj = GameObject.FindGameObjectWithTag("MP3_ON_BTN");
			GameObject obj2 = GameObject.FindGameObjectWithTag("MP3_OFF_BTN");
			obj.transform.Find("Background").gameObject.SetActive(true);
			obj2.transform.Find("Background").gameObject.SetActive(false);
			GameObject gameObj = GameObject.FindGameObjectWithTag("option_window_controller");
			if(gameObj != null)
			{
				gameObj.SendMessage ("SetMP3", "Y");
			}
		}
		else if(MP3_OFF_BTN.Equals(targetName))
		{
			SoundManager.PlaySound (Sound.EFF_BTN_TOG);
			GameObject obj = GameObject.FindGameObjectWithTag("MP3_ON_BTN");
			GameObject obj2 = GameObject.FindGameObjectWithTag("MP3_OFF_BTN");
			obj.transform.Find("Background").gameObject.SetActive(false);
			obj2.transform.Find("Background").gameObject.SetActive(true);
			GameObject gameObj = GameObject.FindGameObjectWithTag("option_window_controller");
			if(gameObj != null)
			{
				gameObj.SendMessage ("SetMP3", "N");
			}
		}

		else if(MOVIE_BTN.Equals(targetName))
		{
			// Unlike the other branches, no click sound plays before the movie starts.
			MoviePlayer.Play("http://upload.learnapp.example/upload/mov/app2_intro.mp4", 0);
		}

    }


}
