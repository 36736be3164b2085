/*
 * Shared helpers for the learning screens. They set star and score sprites, format times, map
 * study-kind keys to codes and display names, open alert popups and load scenes through
 * SceneManager. They also start and stop background music and swap fonts by language. Background
 * music is tracked by the PlayerPrefs key StoredSoundName, which is deleted once the matching
 * AudioSource in SoundManager is stopped. SentenceGameGo and SentenceSelectClick set the battle
 * channel to SVSTATE_WITH before loading the study scene.
 */
using System;
using System.IO;
using UnityEngine;

public class CommonFunction : MonoBehaviour
{
	public GameObject GridScroll;
	private AudioSource _clip = null;
	private AudioClip _sound = null;
	
	private void FriendBattle (string tName)
	{
	}


	/// <summary>
	/// Fills stars left to right from starpoint. Each index below the whole part is on, the next
	/// index is half when there is a fraction, and the rest are off. E.g. 2.5 with five stars gives
	/// on, on, half, off, off; 3.0 gives three on and two off.
	/// </summary>
	public static void setStarRating(float starpoint, UISprite[] stars)	{
		string[] status = new string[]{ "library_view_leaf_off", "library_view_leaf_half", "library_view_leaf_on" }; 
		
		float calstar = Mathf.Floor(starpoint);
		float calHalfstar = starpoint - Mathf.Floor(starpoint);
		
		for(int i =0; i<stars.Length; i++) {
			if ( i < calstar ) {
				stars[i].spriteName = status[2];
				
			} else if (calHalfstar > 0 && i == calstar) {
				stars[i].spriteName = status[1];
				
			} else {
				stars[i].spriteName = status[0];
			}
		}
	}


	/// <summary>
	/// Uses the same rule as setStarRating with the result-screen sprites. Stars past the on and
	/// half ones are not assigned, so they keep the sprite they already show.
	/// </summary>
	public static void setStarCount(float starpoint, UISprite[] stars)	{
		string[] status = new string[]{ "result_clear_icon_star_off", "result_clear_icon_star_half", "result_clear_icon_star_on" }; 
		
		float calstar = Mathf.Floor(starpoint);
		float calHalfstar = starpoint - Mathf.Floor(starpoint);
		
		for(int i =0; i<stars.Length; i++) {
			if ( i < calstar ) {
				stars[i].spriteName = status[2];
			} else if (calHalfstar > 0 && i == calstar) {
				stars[i].spriteName = status[1];
			}
		}
	}
	
	public string setTimeString(int time)	{
		string result = "";
				
		// Integer division splits off the last decimal digit. The part before the colon is padded
		// to two digits and the remainder follows it unpadded; e.g. 125 gives "12:5" and 37 gives
		// "03:7".
		int ch = Mathf.RoundToInt(time / 10);
		int dh = time - (ch * 10);
		
		if(ch < 10) {
			result = "0" + ch.ToString();
		} else {
			result = ch.ToString();
		}
		
		result  = result + ":";

		result = result + dh.ToString();
		
		return result;
	}
	
	/// <summary>
	/// Pads a single digit to two, e.g. 7 gives "07"; any negative value becomes "00".
	/// </summary>
	public string setYearDate(int time)	{
		string result = "";
		
		if(time<0) {
			result = "00";
		} else if (time < 10) {
			result = "0" + time.ToString();
		} else {
			result = time.ToString();
		}
		return result;
	}

	public void GameButtonSetting()
	{
		// PlayerPrefs returns an empty string for missing keys, so defaults are written only when
		// neither key has a value. If one is set, neither is changed.
		string read_show = PlayerPrefs.GetString("read_show");
		string sentence_show = PlayerPrefs.GetString("sentence_show");

		if(read_show == "" && sentence_show == "") {
			PlayerPrefs.SetString("read_show","0");
			PlayerPrefs.SetString("sentence_show","1");
		}
	}
	
	/// <summary>
	/// Scores 10 to 7 each get their own background; every other value, including above 10 or
	/// negative, gets the red one.
	/// </summary>
	public string ScoreIcon(int score)
	{
		string scoreicon = "01";
		
		if(score == 10) {
			scoreicon = "img_scoreblue_bg";
		} else if (score == 9) {
			scoreicon = "img_scoreskyblue_bg";
		} else if (score == 8) {
			scoreicon = "img_scoregreen_bg";
		} else if (score == 7) {
			scoreicon = "img_scoreyellowgreen_bg";
		} else {
			scoreicon = "img_scorered_bg";
		}
		return scoreicon;
	}

	public void ScoreFontColor(UILabel label, int score)
	{
		float R, G, B;

		// Each channel is a hex byte divided by 255 to give Unity's 0 to 1 range, e.g. 0xFE
		// becomes about 0.996. The score bands are the same as in ScoreIcon, and alpha is always
		// 1.
		if(score == 10) {
			R = 0x2F / 255f;
			G = 0x87 / 255f;
			B = 0xFE / 255f;
		} else if (score == 9) {
			R = 0x37 / 255f;
			G = 0xD3 / 255f;
			B = 0xEF / 255f;
		} else if (score == 8) {
			R = 0x0 / 255f;
			G = 0x7D / 255f;
			B = 0x3F / 255f;
		} else if (score == 7) {
			R = 0x7D / 255f;
			G = 0xDE / 255f;
			B = 0x0 / 255f;
		} else {
			R = 0xFF / 255f;
			G = 0x0 / 255f;
			B = 0x0 / 255f;
		}
		label.color = new Color(R,G,B,1);
		
	}
	
	public void SpeakingResultEffectSound(string score)
	{
		// int.Parse throws on a non-numeric score. Values 0 to 5 play a sound, and anything else
		// plays nothing.
		int sc = int.Parse(score);
		
		if(sc == 5) {
			SoundManager.PlaySound(Sound.EFF_STU_SP_90);
			
		} else if (sc == 4) {
			SoundManager.PlaySound(Sound.EFF_STU_SP_80);
			
		} else if (sc == 3) {
			SoundManager.PlaySound(Sound.EFF_STU_SP_70);
			
		} else if (sc == 2) {
			SoundManager.PlaySound(Sound.EFF_STU_SP_60);
			
		} else if (sc == 1) {
			SoundManager.PlaySound(Sound.EFF_STU_SP_50);

		} else if (sc == 0) {
			SoundManager.PlaySound(Sound.EFF_STU_BT_TRY);
		}		
	}
	
	public int SpeakingSoundPlay(string fName){
		// Keeps the MicrophoneObject source in _clip so SpeakingSoundStop on the same instance can
		// stop it.
		_clip = GameObject.Find("MicrophoneObject").GetComponent<AudioSource>();
		
		_sound = (AudioClip) Resources.Load(fName);
		
		_clip.PlayOneShot(_sound);
		
		// Returns the clip length in seconds times ten plus 20, truncated; e.g. a 1.55 s clip
		// gives 35.
		return (int)((_sound.length * 10)+20);
	}
	
	public void SpeakingSoundStop()
	{
		// Does nothing if SpeakingSoundPlay has not run on this instance.
		if(_clip != null)
		{
			_clip.Stop();
		}
	}
	
	public static void MessageBox (string msg)
	{
		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController",
			"Set_Label", msg
		));
	}
	
	public static void NetworkCheckPopup (string msg, string OKClick, GameObject gameobj)
	{
		// The OK button sends the OKClick message to gameobj.
		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController",
			"Sprite_OK",	"COMMON_00_SD/btn_greenh106_bg",
			"Event_OK_Target", gameobj,
			"Event_OK_Message", OKClick,
			"Sprite_BG",	"Bg_01_SD/img_popup_type03",
			"Set_Label", msg
		));
	}	
	
	public void ChapterListGo()
	{
		if (SceneManager.getInstance() != null) {
			SceneManager.getInstance().LoadScene(Scene.SC_CHPTER_LIST.Attribute(), false);
		}
	}
	
	public void NetworkFailMainGo()
	{
		if (SceneManager.getInstance() != null) {
			SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
		}
	}
	
	public void ChapterClearGo()
	{
		if (SceneManager.getInstance() != null) {
			SceneManager.getInstance().LoadScene(Scene.SC_CHPTER_CLEAR.Attribute(), false);
		}
	}
	
	public static void MissionListGo()
	{
		if (SceneManager.getInstance() != null) {
			SceneManager.getInstance().LoadScene(Scene.SC_MissionChapterList.Attribute(), true);
		}
	}
	
	public static void MissionChapterListGo()
	{
		if (SceneManager.getInstance() != null) {
			SceneManager.getInstance().LoadScene(Scene.SC_MISSION_LIST.Attribute(), true);
		}
	}
	
	public void SentenceClearGo()
	{
		if (SceneManager.getInstance() != null) {
			SceneManager.getInstance().LoadScene(Scene.SC_SENTENCE_CLEAR.Attribute(), false);
		}
	}
	
	public void SentenceGameGo()	// 문장별 학습화면
	{
		// Music is stopped even when SceneManager is absent and no scene loads.
		CommonFunction.BGMPlayStop();
		
		if (SceneManager.getInstance() != null) {
			BattleSocketManager.ChangeChannelState(com.timecontents.tp.client.SessionStateType.SVSTATE_WITH);
			SceneManager.getInstance().LoadScene(Scene.SC_STU_MAN.Attribute());
		}
	}
	
	public void PopupResultCheck(string mod)	// 내 기록보기 팝업
	{
		// MissionClear instantiates the popup and then finds it by tag, so the prefab must carry
		// the MissionClear tag. Any mode other than the two names sends setSentenceData to the
		// object named UIRoot.
		if ( mod == "MissionClear" ) {
			// 2.미션 클리어 했을 경우 미션 클리어 팝업
			Instantiate(Resources.Load("Prefabs/MissionClear"));
			GameObject.FindGameObjectWithTag("MissionClear").SendMessage("MissionClearReward");
		} else if ( mod == "RankingChange") {
			// 3.랭킹변하면 랭킹변동 팝업
			Instantiate(Resources.Load("Prefabs/RankingChangeController"));
		} else {
			// 챗터 전체 클리어 했을 때
			GameObject.Find("UIRoot").SendMessage("setSentenceData");
		}
	}

	public string SelStudyKind(string key)	{
		// 게임별로 주제 학습 코드 결과 가져오기
		string result = "vo";
		if(key == "voca") {
			result = "VO";
		} else if(key == "gram") {
			result = "WR";
		} else if(key == "speak") {
			result = "SP";
		} else if(key == "lc") {
			result = "LI";
		} else if(key == "dic") {
			result = "DI";
		} else if(key == "svoca") {
			result = "SVO";
		}

		return result;
	}

	/// <summary>
	/// Matches SelStudyKind except that gram maps to WR2.
	/// </summary>
	public string SelStudyKindForBattle(string key)	{
		// 게임별로 주제 학습 코드 결과 가져오기
		string result = "vo";
		if(key == "voca") {
			result = "VO";
		} else if(key == "gram") {
			result = "WR2";
		} else if(key == "speak") {
			result = "SP";
		} else if(key == "lc") {
			result = "LI";
		} else if(key == "dic") {
			result = "DI";
		} else if(key == "svoca") {
			result = "SVO";
		}
		
		return result;
	}

	
	public string SelStudyKindName(string key)
	{
		// 게임별로 주제 학습 로컬라이즈된 코드 결과 가져오기
		string result = "Vocabulary";
		if(key == "voca") {
			result = "Vocabulary";
		} else if(key == "gram") {
			result = "Sentence Making";
		} else if(key == "speak") {
			result = "Listening & Speaking";
		} else if(key == "lc") {
			result = "Listening";
		} else if(key == "dic") {
			result = "Dictation";
		} else if(key == "svoca") {
			result = "Speed Vocabulary";
		}
		
		return result;
	}
	
	public static void BGMPlayStart()
	{
		string storedBGMSoundName = PlayerPrefs.GetString("StoredSoundName");
		
		// Music starts when no sound name is stored, or when the stored name has no live audio
		// source.
		if(string.IsNullOrEmpty(storedBGMSoundName)
		   || SoundManager.StoredAudioSource[storedBGMSoundName] as AudioSource == null) {
			Sound[] bgmSound = {Sound.BGM_COM_BC, Sound.BGM_COM_LH};
			SoundManager.PlaySoundRandomly(true, bgmSound);
		}
	}
	
	public static void BGMPlayStop()
	{
		// The stored name is deleted only when its AudioSource is found and stopped; otherwise the
		// key stays.
		string storedBGMSoundName = PlayerPrefs.GetString("StoredSoundName");
		
		if(!string.IsNullOrEmpty(storedBGMSoundName)) {
			AudioSource audioSource = SoundManager.StoredAudioSource[storedBGMSoundName] as AudioSource;
			if(audioSource != null) {
				audioSource.Stop();
				PlayerPrefs.DeleteKey("StoredSoundName");
			}
		}		
	}
	
	public static void SentenceSelectClick()
	{
		BGMPlayStop();
		
		string storedBGMSoundName = PlayerPrefs.GetString("StoredSoundName");
		
		if(!string.IsNullOrEmpty(storedBGMSoundName)) {
			AudioSource audioSource = SoundManager.StoredAudioSource[storedBGMSoundName] as AudioSource;
			if(audioSource != null) {
				audioSource.Stop();
				PlayerPrefs.DeleteKey("StoredSoundName");
			}
		}
		
		if (SceneManager.getInstance() != null) {
			// The channel state changes only when SceneManager exists, right before the study
			// scene loads.
			BattleSocketManager.ChangeChannelState(com.timecontents.tp.client.SessionStateType.SVSTATE_WITH);
			SceneManager.getInstance ().LoadScene (Scene.SC_STU_MAN.Attribute());
		}
	}
	
	public static void DeleteDirectory(string target_dir)
	{
		// Deletes recursively; Directory.Delete throws if the folder does not exist.
		Directory.Delete(target_dir, true);
	}
	
	
	// 게스트 유저
	public static bool GuestLoginCheck(string mod)	{
		// Any LOGIN_TYPE other than "normal", including none, counts as a guest. For a guest, mode
		// "1" or "2" opens the payment window with true or false and returns false. Any other
		// mode, and every member, returns true.
		if ( !PlayerPrefs.GetString("LOGIN_TYPE").Equals("normal") ) {
			// 비회원
			switch(mod)
			{
			case "1":
				PopupManager.SelectWindowWithPayment(true);
				return false;
			case "2":
				PopupManager.SelectWindowWithPayment(false);
				return false;
			default:
				return true;
			}
		} else {
			// 회원
			return true;
		}
	}
	
	public static void FontChange()	{
		// 언어에 따른 폰트 변경
		string jap_font = "GenJyuuGothic";
		string eng_font = "Tahoma";

		string tmp_name;
		
		Material mt1 = Resources.Load<Material>("Materials/DynamicFont_Dice");
		Material mt2 = Resources.Load<Material>("Materials/DynamicFont_Voca");
		
		UIFont[] font_list = Resources.LoadAll<UIFont>("FontRef");
		foreach ( UIFont _fontRef in font_list ) {
			// This font takes the English face and skips the language swap and material steps.
			if( _fontRef.name == "Option_Language_List")
			{
				_fontRef.dynamicFont = Resources.Load("Font/" + eng_font, typeof (Font)) as UnityEngine.Font;
				continue;
			}

			
			// Fonts with no dynamic font first get the English face, using the _BOLD file when the
			// name contains Bold, so the swap below has a name to work from.
			if(_fontRef.dynamicFont == null)
			{
				if(_fontRef.name.IndexOf("Bold") > -1) // bold 처리
					_fontRef.dynamicFont = Resources.Load("Font/" + eng_font + "_BOLD", typeof (Font)) as UnityEngine.Font;
				else
					_fontRef.dynamicFont = Resources.Load("Font/" + eng_font, typeof (Font)) as UnityEngine.Font;
			}

			// Replaces one family name with the other inside the current font's name and reloads
			// it from Font/; e.g. Tahoma_BOLD becomes GenJyuuGothic_BOLD for Japanese. A name
			// containing neither family reloads unchanged.
			if(Localization.language.Equals("Japanese"))
			{
				tmp_name = _fontRef.dynamicFont.name.Replace(eng_font, jap_font);
				_fontRef.dynamicFont = Resources.Load("Font/" + tmp_name, typeof (Font)) as UnityEngine.Font;
			} else {
				tmp_name = _fontRef.dynamicFont.name.Replace(jap_font, eng_font);
				_fontRef.dynamicFont = Resources.Load("Font/" + tmp_name, typeof (Font)) as UnityEngine.Font;
			}


			// These two fonts also get the materials loaded before the loop.
			if(_fontRef.name == "Font_Dice_ref")
			{
				_fontRef.material = mt1;
			}else if(_fontRef.name == "Font_Voca_ref")
			{
				_fontRef.material = mt2;
			}
		}
	}
}
