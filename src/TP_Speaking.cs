/*
 * Runs a listen-and-repeat speaking session in a Unity scene. Awake caches scene objects, lays the
 * screen out for the current width, and subscribes to static events of the time gauge, try-again,
 * ReadyGo and MP3 player classes. GameStart fetches the chapter's sentences (tp4001), SetDataList
 * chooses where to begin, and setSentenceData loads one entry into HashData. Each sentence is
 * played, a 3-2-1 countdown runs, the voice is recorded, saved as a WAV and posted (tp4020): a
 * failing result costs a life and repeats the sentence, a passing one advances question_idx. Many
 * steps are reached through SendMessage by method name or through static events, so renaming a
 * method or skipping an unsubscribe in OnDestroy changes behaviour.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class TP_Speaking : MonoBehaviour
{
	CommonFunction _commonFunction = new CommonFunction();

	/// <summary>
	/// Sentence entries of the current session in play order. question_idx indexes into it, and
	/// reaching Count ends the chapter in setSentenceData.
	/// </summary>
	private ArrayList ArrData = new ArrayList();
	/// <summary>
	/// Entry of the sentence now in play. The code reads eng_sentence, l_trans_sent_kr, sound_nm,
	/// chap_sent_cd and interactive from it.
	/// </summary>
	private Hashtable HashData = new Hashtable();
	/// <summary>
	/// Parsed reply of the last upload. On a pass, extra keys are added to it before it is handed
	/// to the result popup.
	/// </summary>
	private Hashtable hashResult = new Hashtable();

	/// <summary>
	/// Base recording time in seconds, multiplied by fDifficulty for the record limit, the gauge
	/// and the countdown. PlayingMpSoundAndSetting overwrites it with the clip length, tutorial
	/// playback sets it to clip length + 1, and OnOpenFinished raises it to at least 3.
	/// </summary>
	private float LimitSecond = 3.0f;

	private GameObject scrollBar;
	private GameObject scrollBarConversation;
	private GameObject TimeGaugeController;
	
	IMicrophoneHelper interfase_IMicrophoneHelper;

	/// <summary>
	/// Attempt number for the current sentence. setSentenceData resets it to 1, each failing result
	/// adds 1, and it ends the WAV file name so retries get distinct names.
	/// </summary>
	private int		RecordCount = 1;
	/// <summary>
	/// Zero-based position in ArrData of the sentence in play.
	/// </summary>
	private int		question_idx = 0;

	/// <summary>
	/// Is "" until a side is chosen, then "A" or "B". In conversation mode, sentences whose
	/// interactive value equals it are recorded instead of played. SetDataList resets it to "".
	/// </summary>
	public	string ConversationType = "";
	
	public UISprite SpeakingStart;

	private UISprite[] SpeakingLife;

	private UILabel txt_game_timer_sec;
	private UILabel txt_game_timer_mile;
	private float   progressbarValue = 0.0f;

	private UILabel txt_contents;
	private UILabel txt_contents_bottom;

	private UIPanel SpeakingWordPanel;

	private string goods_code = "";
	private string chapter_code = "";
	private string sentence_code = "";
	private string goods_name = "[Sample]Academic";
	private string chapter_no = "1";

	/// <summary>
	/// Set to true when the matching preference is "1" while text is shown, reset by SpeakingInit,
	/// and sent with the upload as explain_yn (read) and hint_yn (sentence).
	/// </summary>
	private bool read_show_state = false;
	private bool sentence_show_state = false;

	/// <summary>
	/// On/off state of the btn_sound_Background icon. SpeakingInit and RecordStart clear it, and a
	/// play start sets it.
	/// </summary>
	private bool soundFlag    = false;

	/// <summary>
	/// Is "1" when any entry of a non-mission list has interactive "B", otherwise "0". It selects
	/// the conversation progress bar and the advance-after-playback path.
	/// </summary>
	private string ConversationMode;

	/// <summary>
	/// Width of ScrollBarBackBottom as read in Awake, before SpeakingInit resizes it. Every later
	/// resize starts from this first width, so repeated SpeakingInit calls do not shrink the bar
	/// again and again.
	/// </summary>
	private float ScrollBarBackScaleX;
	private float ConversationTopY;
	private float ConversationBottomY;

	private GameObject ReadyGoObject;
	/// <summary>
	/// True from the start of initSceneData until the ReadyGo prefab is shown. While it is true,
	/// ContentsSoundPlay shows ReadyGo instead of playing.
	/// </summary>
	private bool       ReadyGoStatus = false;

	public bool		 tutorialMode    = false;

	private float    fNowTime = 0.0f;
	public  GameObject TimeGauage;

	private int    iTotalListCount = 0;

	/// <summary>
	/// Tells OnOpenFinished whether to play the opened clip (true) or go straight to recording
	/// (false).
	/// </summary>
	private bool   SoundPlayFlag = false;
	
	private AudioSource SampleSource;

	/// <summary>
	/// Cleared when recording starts and set by SpeechRecordPlayComplete. SpeechSaveComplete waits
	/// for it before it acts on the result.
	/// </summary>
	private bool		RecordPlayCompleteFlag = false;

	private Hashtable htChapterInfo;

	private GameObject ListenExplain;

	public float marginPixel = 5.0f;
	private GameObject BackgroundBottomHidden;
	private GameObject BackgroundTopHidden;
	private GameObject conversation_icon_a;
	private GameObject conversation_icon_b;
	/// <summary>
	/// Set after the 3-2-1 countdown and cleared after the upload. Until it is set, the text and
	/// word panel of the recorded line stay hidden.
	/// </summary>
	private bool       isSoundPlayEnd = false;
	/// <summary>
	/// Width reserved for the time gauge. setMultiScreen subtracts it from the background width.
	/// </summary>
	public static float timeGaugeWidth = 80.0f;
 
	public  GameObject SpeakingWordPanelTop;
	public  GameObject SpeakingWordObjectTop;
	
	public  Camera     orthoCamera;
	private float      orthoCameraSize;
	public  UISprite  spriteBgTop;
	public  UISprite  spriteBgBottomTop;
	public  UISprite  spriteTopTmp;
	public  UISprite  spriteBottomTmp;
	private float	   btn_read_show_x = 0.0f;
	private float	   btn_sentence_show_x = 0.0f;
	/// <summary>
	/// Horizontal shift, computed once in setMultiScreen, that keeps left-anchored children in
	/// place after the backgrounds are widened.
	/// </summary>
	private float      leftMove = 0.0f;

	public  GameObject BottomCalbezoWidth;
	private string     mission_seq = "0";
	private bool       missionRestart = false;
	private bool       missionClear = false;
	/// <summary>
	/// Static, so it is shared by every instance and survives the scene. It is "Y" when mission_seq
	/// is not "0", and it switches request fields, list filtering and exit targets.
	/// </summary>
	public  static string MissionYN = "N";
	
	private Hashtable htMyProfile = new Hashtable();

	private StudyRunTimeCalculator _runtime;
	/// <summary>
	/// Count of non-"0000" upload replies for the current sentence. SpeakingInit resets it, and it
	/// caps retries at two.
	/// </summary>
	private int ServerErrorCnt = 0;

	/// <summary>
	/// Time multiplier taken from the goods level in initSceneData. A value of 0 is replaced by 1
	/// in SpeechRecordStart, so a recording limit is never zero.
	/// </summary>
	private float fDifficulty;
	private float nowTime;
	private float ListenTime;
	private AudioSource Sound_EFF_STU_SP_STRT_BEE;

	void Awake ()
	{
		BattleSocketManager.ChangeChannelState(com.timecontents.tp.client.SessionStateType.IN_GAME_LANGUAGE_TRAINING);
		interfase_IMicrophoneHelper = GameObject.Find("MicrophoneObject").GetComponent<MicrophoneHelper>();
		SoundManager.TweenVolumeTo(SoundManager.PlaySound(Sound.BGM_STU_SM, true),0,0);
		
		// Captured before any resize, which SpeakingInit relies on (see ScrollBarBackScaleX).
		ScrollBarBackScaleX = GameObject.Find("ScrollBarBackBottom").GetComponent<UISprite>().width;

		ConversationTopY    = GameObject.Find("object_right_top").transform.localPosition.y;
		ConversationBottomY = GameObject.Find("object_right_bottom").transform.localPosition.y;
		
		txt_contents        = GameObject.Find("txt_contents").GetComponent<UILabel>();
		txt_contents_bottom = GameObject.Find("txt_contents_bottom").GetComponent<UILabel>();
		SpeakingWordPanel   = GameObject.Find ("SpeakingWordPanel").GetComponent<UIPanel>();
		txt_game_timer_sec  = GameObject.Find("txt_game_timer_sec").GetComponent<UILabel>();
		txt_game_timer_mile = GameObject.Find("txt_game_timer_mile").GetComponent<UILabel>();

		SpeakingLife = GameObject.Find("SpeakingLifeMinus").GetComponentsInChildren<UISprite>();

		TimeGaugeController = GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause");

		ListenExplain = GameObject.Find("ListenExplain");
		
		UILocalize listenExplainLabel = GameObject.Find("txt_explain").GetComponent<UILocalize>();
		listenExplainLabel.key        = "STUDY_LANGUAGE_DEF_ORIGINAL_SOUND";
		listenExplainLabel.value      = Localization.Get(listenExplainLabel.key,true);
		ListenExplain.SetActive(false);

		_commonFunction.GameButtonSetting();

		BackgroundBottomHidden = GameObject.Find("hidden_background_bottom");
		BackgroundTopHidden    = GameObject.Find("hidden_background_top");

		BackgroundBottomHidden.SetActive(false);
		BackgroundTopHidden.SetActive(false);

		scrollBar = GameObject.Find("PlayProgressBar");
		scrollBarConversation = GameObject.Find("PlayProgressBarConversation");

		// Needs ScrollBarBackScaleX, txt_contents and txt_contents_bottom cached above. Called
		// earlier, it would read a width of 0 and null labels.
		setMultiScreen();

		// The hashValue indexer returns null for a missing key, so each of these five keys must be
		// present or ToString throws NullReferenceException.
		if((ValueManager.getInstance) != null)
		{
			goods_code     = ValueManager.getInstance.hashValue["goods_code"].ToString();
			chapter_code   = ValueManager.getInstance.hashValue["chapter_code"].ToString();
			sentence_code  = ValueManager.getInstance.hashValue["sentence_code"].ToString();
			goods_name     = ValueManager.getInstance.hashValue["goods_name"].ToString();
			mission_seq    = ValueManager.getInstance.hashValue["mission_seq"].ToString();
			MissionYN      = "N";
			// Any mission_seq other than "0" turns mission mode on for this scene.
			if(!mission_seq.Equals("0")){
				MissionYN  = "Y";
			}
		}
		
		if(ValueManager.getInstance != null)
		{
			ValueManager.getInstance.hashValue["study_kind"] = "speak";
		}
		
		// ReadyGoInit raises this static event when its animation ends. OnDestroy removes the
		// handler again.
		ReadyGoInit.ReadyGoEnd += new EventHandler(ReadyGoEnd);
		
		// Starts the subscription chain RecordTimeGaguageStart, then TryAgainListStart, then
		// Mp3PlayerEvent. No data is loaded until GameStart runs.
		RecordTimeGaguageStart();
	}

	void setMultiScreen()
	{
		// Width before widening, kept so that leftMove can compare the old and new widths.
		float tempScreenWidth = (float)spriteBgTop.GetComponent<UISprite>().width;
		
		orthoCameraSize = orthoCamera.orthographicSize;
		spriteBgTop.transform.localScale                             = new Vector3(1.0f, spriteBgTop.transform.localScale.y, 1.0f);
		// Example: orthographicSize 1 and Screen.width 1280 give 1280 - 80 - 10 = 1190. All four
		// backgrounds get the same width with scale x reset to 1.
		spriteBgTop.GetComponent<UISprite>().width                   = (int)(orthoCameraSize * Screen.width - timeGaugeWidth - (2 * marginPixel));
		spriteBgBottomTop.transform.localScale                       = new Vector3(1.0f, spriteBgBottomTop.transform.localScale.y, 1.0f);
		spriteBgBottomTop.GetComponent<UISprite>().width             = (int)(orthoCameraSize * Screen.width - timeGaugeWidth - (2 * marginPixel));
		spriteTopTmp.transform.localScale                            = new Vector3(1.0f, spriteTopTmp.transform.localScale.y, 1.0f);
		spriteTopTmp.GetComponent<UISprite>().width                  = (int)(orthoCameraSize * Screen.width - timeGaugeWidth - (2 * marginPixel));
		spriteBottomTmp.transform.localScale                         = new Vector3(1.0f, spriteBottomTmp.transform.localScale.y, 1.0f);
		spriteBottomTmp.GetComponent<UISprite>().width               = (int)(orthoCameraSize * Screen.width - timeGaugeWidth - (2 * marginPixel));

		// Sets the scale, not the width, of the word object to background width - 185 (1005 for
		// 1190). BottomCalbezoWidth copies that scale.
		SpeakingWordObjectTop.transform.localScale = new Vector3(((float)spriteBgTop.GetComponent<UISprite>().width -185), SpeakingWordObjectTop.transform.localScale.y, SpeakingWordObjectTop.transform.localScale.z);
		BottomCalbezoWidth.transform.localScale    = SpeakingWordObjectTop.transform.localScale;

		
		txt_contents.width                            = spriteBgTop.GetComponent<UISprite>().width - 125;
		txt_contents_bottom.width                     = spriteBgTop.GetComponent<UISprite>().width - 125;

		// Example: the old width is 1000 and the new width is 1190, so leftMove is -95. Half of
		// the growth moves the children left, because the sprite widens to both sides.
		leftMove = -((spriteBgTop.GetComponent<UISprite>().width - tempScreenWidth) / 2);
		
		txt_contents.transform.localPosition          = new Vector3(txt_contents.transform.localPosition.x + leftMove , txt_contents.transform.localPosition.y, txt_contents.transform.localPosition.z);
		txt_contents_bottom.transform.localPosition   = new Vector3(txt_contents_bottom.transform.localPosition.x + leftMove , txt_contents_bottom.transform.localPosition.y, txt_contents_bottom.transform.localPosition.z);
		
		conversation_icon_a = GameObject.Find("btn_conversation_a");
		conversation_icon_b = GameObject.Find("btn_conversation_b");

		// The +90 and -90 cancel, so the total is ScrollBarBackScaleX. With width 1190 and a back
		// bar of 500, the conversation icons move by (1190 - 500) / 2 - 40 = 305, plus leftMove.
		float scrollBarTotalWith = 90.0f + ScrollBarBackScaleX - 90.0f;
		float scrollBarMoveX     = (((float)spriteBgTop.GetComponent<UISprite>().width - scrollBarTotalWith) / 2.0f);
		
		scrollBarMoveX = scrollBarMoveX - 40.0f;
		conversation_icon_a.transform.localPosition    = new Vector3(conversation_icon_a.transform.localPosition.x + leftMove + scrollBarMoveX, conversation_icon_a.transform.localPosition.y, conversation_icon_a.transform.localPosition.z);
		conversation_icon_b.transform.localPosition    = new Vector3(conversation_icon_b.transform.localPosition.x + leftMove + scrollBarMoveX, conversation_icon_b.transform.localPosition.y, conversation_icon_b.transform.localPosition.z);
		conversation_icon_a.SetActive(false);
		conversation_icon_b.SetActive(false);
		
		// The buttons use 90 + ScrollBarBackScaleX. With the same numbers the offset is (1190 -
		// 590) / 2 = 300.
		scrollBarTotalWith = 90.0f + ScrollBarBackScaleX;
		scrollBarMoveX     = (((float)spriteBgTop.GetComponent<UISprite>().width - scrollBarTotalWith) / 2.0f);
		
		btn_read_show_x                                = GameObject.Find("btn_read_show").transform.localPosition.x;
		GameObject.Find("btn_read_show").transform.localPosition = new Vector3(btn_read_show_x + leftMove + scrollBarMoveX, GameObject.Find("btn_read_show").transform.localPosition.y , GameObject.Find("btn_read_show").transform.localPosition.z);
		btn_sentence_show_x                            = GameObject.Find("btn_sentence_show").transform.localPosition.x;
		GameObject.Find("btn_sentence_show").transform.localPosition = new Vector3(btn_sentence_show_x + leftMove + scrollBarMoveX, GameObject.Find("btn_sentence_show").transform.localPosition.y , GameObject.Find("btn_sentence_show").transform.localPosition.z);

		// Placed 30 units left of the read button's already moved position, so it must run after
		// the button moves above.
		GameObject.Find("SpeakingLifeMinus").transform.localPosition = new Vector3(GameObject.Find("btn_read_show").transform.localPosition.x - 30, GameObject.Find("SpeakingLifeMinus").transform.localPosition.y , GameObject.Find("SpeakingLifeMinus").transform.localPosition.z);
	}

	void RecordTimeGaguageStart()
	{
		// Static events of the gauge manager. fTotalTime stays 100 until
		// ContentsRecordingSoundPlay sets it from the time limit.
		Study_TimeGauage_Manager.OnClickPause      += new EventHandler(OnClickPause);
		Study_TimeGauage_Manager.OnClickPauseExit  += new EventHandler(OnClickPauseExit);
		Study_TimeGauage_Manager.OnClickReplay     += new EventHandler(OnClickReplay);
		Study_TimeGauage_Manager.OnClickHome       += new EventHandler(OnClickHome);
		Study_TimeGauage_Manager.OnClickList       += new EventHandler(OnClickList);
		Study_TimeGauage_Manager.OnClickTutorial   += new EventHandler(OnClickTutorial);
		Study_TimeGauage_Manager.TimeGauageOver    += new EventHandler(TimeGauageOver);
		Study_TimeGauage_Manager.TimeGauageLifeCount += new EventHandler(TimeGauageLifeCount);
		Study_TimeGauage_Manager.fTotalTime        = 100.0f;
		Study_TimeGauage_Manager.isItemState       = true;

		TryAgainListStart();
	}
	
	void TryAgainListStart()
	{
		// Try-again popup buttons: list, replay and next.
		Study_TryAgain_Manager.TryAgain_List     += new EventHandler(TryAgain_List);
		Study_TryAgain_Manager.TryAgain_Replay   += new EventHandler(TryAgain_Replay);      
        Study_TryAgain_Manager.TryAgain_Next     += new EventHandler(TryAgain_Next);      

		Mp3PlayerEvent ();
    }

	// ! mp3 player event list.
	private void Mp3PlayerEvent()
	{
		// Removing before adding leaves exactly one subscription per handler however often this
		// runs. setSentenceData calls it again to restore the handlers that SpeechSaveComplete
		// removes.
		MP3Player.OnPlayFinished -= new EventHandler(OnPlayFinished);
		MP3Player.OnOpenFinished -= new EventHandler(OnOpenFinished);
		MP3Player.OnPlayError    -= new EventHandler(OnPlayError);
		
		MP3Player.OnPlayFinished += new EventHandler(OnPlayFinished);
		MP3Player.OnOpenFinished += new EventHandler(OnOpenFinished);
		MP3Player.OnPlayError    += new EventHandler(OnPlayError);
	}
	
	private void GameStart()
	{
		interfase_IMicrophoneHelper = GameObject.Find("MicrophoneObject").GetComponent<MicrophoneHelper>();
		// Without a microphone only the NoMic popup appears; its OK leads to OKPressed and no data
		// is fetched.
		if(!interfase_IMicrophoneHelper.GetMicCheck())
		{
			NoMic();
			return;
		}

		tutorialMode = false;
		
		// _runtime is created only here and not in tutorial mode (nor without a microphone), so
		// OnDestroy stops it only when it was made.
		_runtime = gameObject.AddComponent<StudyRunTimeCalculator> ();
		// SpeakingInit resets the screen and stops this component's coroutines before
		// initSceneData starts, so the order matters.
		SpeakingInit();
		getSentenceData();
	}
	
	// ! scene setting.
	void SpeakingInit()
	{
		// Returns the screen to its idle state before a sentence plays. StopAllCoroutines ends
		// every coroutine on this component, including playback progress, the countdown,
		// RecordingTimeStart and a pending SpeechSaveComplete. Callers such as ContentsSoundPlayGO
		// must start new coroutines after this call.
		soundFlag = false;
		if(TimeGaugeController != null)
		{
			TimeGaugeController.SendMessage("TimeGauageInit");
			TimeGaugeController.SendMessage("PauseTimeGauage");
		}
		
		MP3Player.Stop();
		interfase_IMicrophoneHelper.coroutineStop();
		
		StopAllCoroutines();
		progressbarValue = 0.0f;
		ServerErrorCnt = 0;

		// Lerp at t = 0 gives 0.03, the same starting value the playback loops use, so the bars
		// reset to their minimum rather than to empty.
		float value = Mathf.Lerp (0.03f, 1.0f, 0.0f);
		if(scrollBarConversation != null && scrollBarConversation.activeSelf)
		{
			scrollBarConversation.GetComponent<Progressbar>().SendMessage("UpdateProgressbar", value);
			scrollBarConversation.transform.Find ("ProgressbarIcon").GetComponent<Progressbar> ().SendMessage ("UpdateProgressbar", value);
		}
		if(scrollBar != null && scrollBar.activeSelf)
		{
			scrollBar.GetComponent<Progressbar>().SendMessage("UpdateProgressbar", value);
			scrollBar.transform.Find ("ProgressbarIcon").GetComponent<Progressbar> ().SendMessage ("UpdateProgressbar", value);
		}

		txt_game_timer_sec.text       = "00";
		txt_game_timer_mile.text       = "0";

		for(int i=0;i<SpeakingLife.Length;i++)
		{
			SpeakingLife[i].enabled = false;
		}

		
		// With the "kid" company option the read button is hidden and cannot be clicked, while the
		// sentence button stays usable.
		if(ExtensionMethods.getObject(ValueManager.getInstance.OnCompanyOption,"speed_voca_bomb_type", "").ToString().Equals("kid")){
		GameObject.Find("btn_read_show").GetComponent<BoxCollider>().enabled = false;
		GameObject.Find("btn_read_show").GetComponentInChildren<UISprite>().enabled = false;
		GameObject.Find("btn_sentence_show").GetComponent<BoxCollider>().enabled = true;
		GameObject.Find("btn_sentence_show").GetComponentInChildren<UISprite>().enabled = true;		
		}else{
		GameObject.Find("btn_read_show").GetComponent<BoxCollider>().enabled = true;
		GameObject.Find("btn_read_show").GetComponentInChildren<UISprite>().enabled = true;
		GameObject.Find("btn_sentence_show").GetComponent<BoxCollider>().enabled = true;
		GameObject.Find("btn_sentence_show").GetComponentInChildren<UISprite>().enabled = true;
		}
		
		
		
		ListenExplain.SetActive(true);
		txt_contents.enabled = false;
		SpeakingWordPanelTop.GetComponent<UIPanel>().enabled = false;
		txt_contents_bottom.enabled = false;
		SpeakingWordPanel.GetComponent<UIPanel>().enabled = false;
		SpeakingStart.enabled = false;
		ListenExplain.SetActive(false);
		
		GameObject backBarObjectTop    = GameObject.Find("ScrollBarBackTop");
		GameObject backBarObjectBottom = GameObject.Find("ScrollBarBackBottom");
		
		// Example with a back bar of 500 and background 1190. Conversation mode shrinks the bars
		// to 410, so the total is 500 and the offset is 345, giving x = 45 - 24 + 345 + leftMove.
		// Otherwise the bars stay 500, the total is 590, the offset is 300 and x = -24 + 300 +
		// leftMove.
		if(ConversationMode == "1")
		{
			scrollBarConversation.SetActive(true);
			scrollBar.SetActive(false);
			
			GameObject.Find("ScrollBarBackTop").transform.localScale                 = new Vector3(1.0f, backBarObjectTop.transform.localScale.y, GameObject.Find("ScrollBarBackTop").transform.localScale.z);
			backBarObjectTop.GetComponent<UISprite>().width                          = (int)(ScrollBarBackScaleX - 90.0f);
			GameObject.Find("ScrollBarBackBottom").transform.localScale              = new Vector3(1.0f, backBarObjectBottom.transform.localScale.y, GameObject.Find("ScrollBarBackBottom").transform.localScale.z);
			backBarObjectBottom.GetComponent<UISprite>().width                       = (int)(ScrollBarBackScaleX - 90.0f);

			float scrollBarTotalWith = 90.0f + backBarObjectTop.GetComponent<UISprite>().width;
			float scrollBarMoveX     = (((float)spriteBgTop.GetComponent<UISprite>().width - scrollBarTotalWith) / 2.0f);

			GameObject.Find("object_top_move").transform.localPosition = new Vector3(45.0f + leftMove - 24.0f + scrollBarMoveX, GameObject.Find("object_top_move").transform.localPosition.y, GameObject.Find("object_top_move").transform.localPosition.z);
			GameObject.Find("object_bottom_move").transform.localPosition = new Vector3(45.0f + leftMove - 24.0f + scrollBarMoveX, GameObject.Find("object_bottom_move").transform.localPosition.y, GameObject.Find("object_bottom_move").transform.localPosition.z);

		}else{
			scrollBarConversation.SetActive(false);
			scrollBar.SetActive(true);

			GameObject.Find("ScrollBarBackTop").transform.localScale            = new Vector3(1.0f, backBarObjectTop.transform.localScale.y, GameObject.Find("ScrollBarBackTop").transform.localScale.z);
			backBarObjectTop.GetComponent<UISprite>().width                     = (int)ScrollBarBackScaleX;
			GameObject.Find("ScrollBarBackBottom").transform.localScale         = new Vector3(1.0f, backBarObjectBottom.transform.localScale.y, GameObject.Find("ScrollBarBackBottom").transform.localScale.z);
			backBarObjectBottom.GetComponent<UISprite>().width                  = (int)ScrollBarBackScaleX;


			float scrollBarTotalWith = 90.0f + backBarObjectTop.GetComponent<UISprite>().width;
			float scrollBarMoveX     = (((float)spriteBgTop.GetComponent<UISprite>().width - scrollBarTotalWith) / 2.0f);

			GameObject.Find("object_top_move").transform.localPosition = new Vector3(0.0f + leftMove - 24.0f + scrollBarMoveX, GameObject.Find("object_top_move").transform.localPosition.y, GameObject.Find("object_top_move").transform.localPosition.z);
			GameObject.Find("object_bottom_move").transform.localPosition = new Vector3(0.0f + leftMove - 24.0f + scrollBarMoveX, GameObject.Find("object_bottom_move").transform.localPosition.y, GameObject.Find("object_bottom_move").transform.localPosition.z);
		}

		BackgroundBottomHidden.SetActive(false);
		BackgroundTopHidden.SetActive(false);
		// Type "A" swaps the vertical positions of the two right-hand objects captured in Awake.
		// Any other value restores them.
		if(ConversationType == "A") 
		{
			GameObject.Find("object_right_top").transform.localPosition = new Vector3(GameObject.Find("object_right_top").transform.localPosition.x, ConversationBottomY, GameObject.Find("object_right_top").transform.localPosition.z);
			GameObject.Find("object_right_bottom").transform.localPosition = new Vector3(GameObject.Find("object_right_bottom").transform.localPosition.x, ConversationTopY, GameObject.Find("object_right_bottom").transform.localPosition.z);
		}else{
			GameObject.Find("object_right_top").transform.localPosition = new Vector3(GameObject.Find("object_right_top").transform.localPosition.x, ConversationTopY, GameObject.Find("object_right_top").transform.localPosition.z);
			GameObject.Find("object_right_bottom").transform.localPosition = new Vector3(GameObject.Find("object_right_bottom").transform.localPosition.x, ConversationBottomY, GameObject.Find("object_right_bottom").transform.localPosition.z);
		}
		
		scrollBarConversation.GetComponent<UISlider>().value      = 0.0f;
		scrollBar.GetComponent<UISlider>().value                  = 0.0f;
		read_show_state     = false;
		sentence_show_state = false;
		
		GameObject.FindGameObjectWithTag("PopupWindow").SendMessage("DestroyPopWindowInit");


		
		// Refreshes the read and sentence icons from the stored preferences.
		GameSetting ();
	}
	
	void getSentenceData ()
	{
		// Started by name, so StopAllCoroutines on this component can also end it.
		StartCoroutine("initSceneData");

	}

	private IEnumerator initSceneData()
	{
		StartCoroutine("StartIndicator");
		
		// Stays true until a ReadyGo prefab is shown, which makes the first ContentsSoundPlay show
		// ReadyGo instead of playing.
		ReadyGoStatus = true;

		Hashtable wwwParam = new Hashtable();
		wwwParam.Add ("goods_code", goods_code);
		wwwParam.Add ("chapter_code", chapter_code);
		wwwParam.Add ("country_code", ValueManager.getInstance.OnCountryCode);
		// mission_seq is sent only in mission mode.
		if(MissionYN.Equals("Y")){
		wwwParam.Add ("mission_seq", mission_seq);
		}

		WWW www = WWWFactory.create ("tp4001", wwwParam);
		WWWRetry wwwRetry = new WWWRetry (www, "tp4001", wwwParam);
		// The retry wrapper may replace the request, so the final WWW is read back from it.
		yield return StartCoroutine (WWWFactory.isResult (wwwRetry));
		www = wwwRetry.WWW;

		if(!string.IsNullOrEmpty(www.error))
		{
			StartCoroutine("StopIndicator");
			CommonFunction.NetworkCheckPopup ("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			// Throwing ends this coroutine after the popup, and nothing below runs. The popup's OK
			// calls NetworkOKPressed.
			throw new Exception(www.error);
		}

		StartCoroutine("StopIndicator");

		Hashtable result = JSonUtils.JSONStringToHashtable(www.text);

		// Only "0000" counts as success. Any other code shows the same failure popup without
		// throwing.
		if (result ["result_code"].ToString ().Equals ("0000")) {


			htChapterInfo       = (Hashtable)result ["chapter_info"];

			Hashtable goodsInfo = new Hashtable ();
			goodsInfo = result.getObject ("goods_info", new Hashtable ()) as Hashtable;
			// char.Parse accepts exactly one character, so a goods_level that is empty or longer
			// throws FormatException. A missing key falls back to "A".
			fDifficulty = Rule.GoodsLevel_SP (char.Parse (goodsInfo.getObject ("goods_level", "A").ToString ()));

			if (result ["profile"] != null)
			{
				htMyProfile = (Hashtable)result ["profile"];
				if (htMyProfile ["member_image"] != null) {
					GameObject.Find ("member_image").BroadcastMessage ("LoadTextureFromFileOrWWW", htMyProfile);
				}
			}

			if (result ["list"] != null) {
						// With the Arabic language preference, each translation is converted in
						// place before the list is handed on.
						if ( PlayerPrefs.GetString("Language").Equals (Language.Arabic.ToString ()) ) {
							foreach (Hashtable list in (result ["list"] as IList)) {
								list ["l_trans_sent_kr"] = (list.getObject("l_trans_sent_kr", "") ?? "").ToString().ConvertToArabic();
							}
						}
						// SendMessage on this GameObject calls SetDataList with the raw list.
						SendMessage ("SetDataList", result ["list"]);
		}
		} else {
			CommonFunction.NetworkCheckPopup ("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
		}
	}

	void SetDataList(IList list)
	{
		// An empty list shows an error whose OK runs GotoLibrary.
		if(list.Count == 0){
			Debug.Log("error is here in setdatalist");
			OnShowPopupNoData("COM_MSG_CONTENTS_ERROR");
			return;
		}

		question_idx        = 0;
		int  Result_idx     = 0;
		bool chapNextValue  = false;
		
		ArrData             = new ArrayList();
		
		string interactive  = "A";
		
		ConversationMode         = "0";
		ConversationType = "";
		// Mission mode keeps only entries with pass_yn "N". Example: pass_yn Y,N,Y,N keeps entries
		// 1 and 3, and question_idx stays 0 unless sentence_code matches one of them. If all have
		// passed, missionClear is set and the whole list is replayed.
		if (MissionYN.Equals ("Y")) {
			
			IList loopList = new ArrayList();
			foreach (Hashtable hash in list) {
				if(((Hashtable)hash)["pass_yn"].ToString().Equals("N")){
					loopList.Add((Hashtable)list[Result_idx]);
				}
				Result_idx++;
			}
			
			if(loopList.Count == 0){
				missionClear = true;
				loopList = list; 
			}
			
			Result_idx = 0;
			foreach (Hashtable hash in loopList) {
				ArrData.Add((Hashtable)loopList[Result_idx]);
				if(sentence_code == "")
				{
					if(chapNextValue == false && hash["pass_yn"].ToString() == "N") {
						question_idx = Result_idx;
						chapNextValue = true;
					}
				}else{
					
					if(chapNextValue == false && hash["chap_sent_cd"].ToString() == sentence_code) {
						question_idx = Result_idx;
						chapNextValue = true;
					}
				}
				
				Result_idx++;
			}
			
			
		}else{
			// Example: with complete_yn Y,Y,N,N and no sentence_code, question_idx becomes 2. When
			// nothing matches, play starts at 0.
			foreach (Hashtable hash in list) {
				ArrData.Add((Hashtable)list[Result_idx]);
				
				if(sentence_code == "")
				{
					if(chapNextValue == false && hash["complete_yn"].ToString() == "N") {
						question_idx = Result_idx;
						chapNextValue = true;
					}
				}else{
					
					if(chapNextValue == false && hash["chap_sent_cd"].ToString() == sentence_code) {
						question_idx = Result_idx;
						chapNextValue = true;
					}
				}
				
				// interactive is read only in this non-mission branch, so mission lists stay in
				// mode "0".
				if(hash.getObject("interactive","A").ToString() == "B")
				{
					interactive = "B";
				}
				
				Result_idx++;
				
			}
		}
		
		if(interactive == "B")
		{
			ConversationMode  = "1";
		}
		
		
		// Conversation mode asks for a side first. Example: LimitSecond 3.0 and fDifficulty 1.5
		// give (int)4.5 = 4 seconds for the window.
		if(ConversationMode == "1")
		{
			conversation_icon_a.SetActive(true);
			conversation_icon_b.SetActive(true);
			
			int	limitSecond = 0;
			limitSecond = (int)(LimitSecond * fDifficulty);
			
			GameObject.FindGameObjectWithTag("PopupWindow").SendMessage("ShowConversationWindow", limitSecond);
		}else{
			
			// The ReadyGo prefab raises ReadyGoEnd when done, which loads the first sentence.
			// chapter_no is still its field value here.
			ReadyGoObject = Instantiate(Resources.Load("Prefabs/ReadyGo")) as GameObject;

			var chapterInfo = ReadyGoObject.GetComponent < ReadyGoInit > ();
			chapterInfo.setLabel (chapter_no, htChapterInfo.getObject ("chapter_name", "").ToString ());

			ReadyGoStatus = false;
		}
	}
	
	/// <summary>
	/// Removes the ReadyGo prefab if it is still present and loads the sentence at question_idx.
	/// </summary>
	void ReadyGoEnd(object sender, EventArgs e)
	{
		if(ReadyGoObject != null)
		{
			Destroy (ReadyGoObject);
			ReadyGoObject = null;
		}
		
		setSentenceData();
	}
	
	// ! scene init.
	void setSentenceData ()
	{
		// Depends on _runtime created by GameStart.
		_runtime.Start ();
		MP3Player.Stop();
		// Resubscribes the MP3 handlers that the result branch of SpeechSaveComplete removed.
		Mp3PlayerEvent();

		// Past the last entry: a cleared mission goes to the mission chapter list, an uncleared
		// one fetches the list again (only entries still at pass_yn "N" are kept), and a normal
		// chapter goes to chapter clear.
		if(ArrData.Count <= question_idx) {
			if(MissionYN.Equals("Y")) {
				if(missionClear.Equals (true)) {
					CommonFunction.MissionChapterListGo();
					return;
				}else{
					missionRestart = true;
					getSentenceData();
					return;
				}
			}
			_commonFunction.ChapterClearGo();
			return;
		}
		scrollBarConversation.GetComponent<UISlider>().value = 0.0f;
		scrollBar.GetComponent<UISlider>().value = 0.0f;
		RecordCount          = 1;
		progressbarValue     = 0.0f;
		
		// Restarts the time gauge for the new sentence.
		TimeGaugeController.SendMessage("ReStartTimeGauage");
		
		// HashData must be set before GameDataSetting, which reads chap_sent_cd from it.
		HashData = (Hashtable)((ArrayList)ArrData)[question_idx];
		
		GameDataSetting ();
		
		txt_contents.enabled        = false;
		SpeakingWordPanelTop.GetComponent<UIPanel>().enabled = false;
		txt_contents_bottom.enabled = false;
		SpeakingWordPanel.GetComponent<UIPanel>().enabled = false;
		// Continues into the conversation-side check or straight into playback.
		SpeakingWordPanelAdd();
	}
	
	void SetDataChapterInfo(Hashtable data)
	{

		// Mission mode labels the chapter "1". Otherwise chapter_number is used, with "1" when it
		// is missing.
		if(MissionYN.Equals("Y")){
			chapter_no = "1";
		}else{
			chapter_no = htChapterInfo.getObject ("chapter_number", "1").ToString();
		}

		// An existing prefab is destroyed first, so at most one ReadyGo shows from this method.
		if(ReadyGoObject != null)
		{
			Destroy (ReadyGoObject);
			ReadyGoObject = null;
		}

		ReadyGoObject = Instantiate(Resources.Load("Prefabs/ReadyGo")) as GameObject;
			
		var chapterInfo = ReadyGoObject.GetComponent < ReadyGoInit > ();
		chapterInfo.setLabel (chapter_no, htChapterInfo.getObject ("chapter_name", "").ToString ());
	}
	
	void StartIndicator() 
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash(new object[] {"Controller_Name", "Prefabs/LoadingIndicatorController"}));
	}
	
	void StopIndicator() 
	{
		LoadingManager.IndicatorStop();
	}

	void OnShowPopupNoData(string msg)
	{
		// OK calls GotoLibrary on this object.
		PopupManager.AlertWindow(
								PopupManager.Hash(new object[]{
																"Controller_Name",     "Prefabs/AlertWindowController",
																"Event_OK_Target",     gameObject,
																"Event_OK_Message",    "GotoLibrary",
																"Set_Label",           msg    
								})
		);
	}
	
	/// <summary>
	/// Loads the library scene when a SceneManager instance exists.
	/// </summary>
	void GotoLibrary()
	{
		if(SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute(), false);
		}
	}

	private void GameDataSetting()
	{
		// Labels for the gauge header. Example: question_idx 2 in a list of 5 shows "3" of "5".
		Study_TimeGauage_Manager.ht_label_setting = new Hashtable() {
			{"GameName" , "Listening & Speaking"},												// 게임이름
			{"NowChapterNumber" , (question_idx + 1).ToString()},								// 현재 문제번호
			{"TotalChapterNumber" , ArrData.Count.ToString()},									// 전체 문제 수
			{"ChapterName" , goods_name},														// Chapter Name
			{"GameMode" , "Basic"},																// 현재 게임 모드
			
			{"chapter_code" , chapter_code},													// 로그 파일 저장시에 필요한 값
			{"chap_serv_type" , "3"},															// 로그 파일 저장시에 필요한 값
			{"goods_code" , goods_code },														// 로그 파일 저장시에 필요한 값
			{"chap_sent_cd" , HashData["chap_sent_cd"].ToString()},								// 로그 파일 저장시에 필요한 값
		};
	}

	private void GameSetting()
	{
		// Only the stored value "0" switches an icon to "_off". Any other value switches it to
		// "_on".
		string goods_read_show = PlayerPrefs.GetString("read_show");
		UISprite read_image = GameObject.Find("btn_read_show").GetComponentInChildren<UISprite>();
		
		if(goods_read_show == "0")
		{
			read_image.spriteName = read_image.spriteName.Replace("_on","_off");
		}else{
			read_image.spriteName = read_image.spriteName.Replace("_off","_on");
		}
		
		string goods_sentence_show = PlayerPrefs.GetString("sentence_show");
		UISprite sentence_image = GameObject.Find("btn_sentence_show").GetComponentInChildren<UISprite>();
		
		if(goods_sentence_show == "0")
		{
			sentence_image.spriteName = sentence_image.spriteName.Replace("_on","_off");
		}else{
			sentence_image.spriteName = sentence_image.spriteName.Replace("_off","_on");
		}
	}
	
	/// <summary>
	/// Starts the text and word-panel refresh as a named coroutine.
	/// </summary>
	void SpeakingReadShow()
	{
		StartCoroutine("CoroutineSpeakingReadShow");
	}
	
	private IEnumerator CoroutineSpeakingReadShow()
	{
		GameSetting ();
		
		// The play button is hidden and cannot be clicked while the text is refreshed.
		GameObject.Find("btn_play").GetComponent<BoxCollider>().enabled = false;
		GameObject.Find("btn_play").GetComponentInChildren<UISprite>().enabled = false;
		ListenExplain.SetActive(false);
		txt_contents.enabled        = false;
		SpeakingWordPanelTop.GetComponent<UIPanel>().enabled = false;
		txt_contents_bottom.enabled = false;
		SpeakingWordPanel.GetComponent<UIPanel>().enabled = false;
		// Both labels get the same English sentence, and the checks below decide which one shows.
		txt_contents.text                             = HashData["eng_sentence"].ToString();
		txt_contents_bottom.text                             = HashData["eng_sentence"].ToString();
		// In conversation mode, the panel of a recorded line (interactive equal to
		// ConversationType) appears at the bottom only after the countdown (isSoundPlayEnd). The
		// panel of a played line appears on top at once.
		if(PlayerPrefs.GetString("read_show") == "1")
		{
			read_show_state = true;
			if(ConversationMode == "1") {
				if(ConversationType == "B")
				{
					if(HashData["interactive"].ToString() == "B") {
						if(isSoundPlayEnd) SpeakingWordPanel.GetComponent<UIPanel>().enabled = true;
					}else{
						SpeakingWordPanelTop.GetComponent<UIPanel>().enabled = true;
					}
				}else if(ConversationType == "A") {
					if(HashData["interactive"].ToString() == "A") {
						if(isSoundPlayEnd) SpeakingWordPanel.GetComponent<UIPanel>().enabled = true;
					}else{
						SpeakingWordPanelTop.GetComponent<UIPanel>().enabled = true;
					}
				}
			}else{
				SpeakingWordPanelTop.GetComponent<UIPanel>().enabled = true;
			}
			
		}
		
		// Same rule for the sentence text. Outside conversation mode the top text shows at once
		// and the bottom text only after the countdown.
		if(PlayerPrefs.GetString("sentence_show") == "1")
		{
			sentence_show_state = true;
			if(ConversationMode == "1") {
				if(ConversationType == "B")
				{
					if(HashData["interactive"].ToString() == "B") {
						if(isSoundPlayEnd) txt_contents_bottom.enabled        = true;
					}else{
						txt_contents.enabled        = true;
					}
				}else if(ConversationType == "A") {
					if(HashData["interactive"].ToString() == "A") {
						if(isSoundPlayEnd) txt_contents_bottom.enabled        = true;
					}else{
						txt_contents.enabled        = true;
					}
				}
			}else{
				txt_contents.enabled        = true;

				if(isSoundPlayEnd){
					txt_contents_bottom.enabled = true;
						}
			}
		}
		
		// In tutorial mode the top label shows a localized tutorial text instead of the sentence.
		if(tutorialMode && PlayerPrefs.GetString("read_show") == "1")
		{
			UILocalize label_content = txt_contents.GetComponent<UILocalize>();
			label_content.key = "TUTO_LNS_MSG_CONTENTS";
			label_content.value = Localization.Get(label_content.key,true);
		}
		
		yield return null;
	}
	
	void ContentsSoundPlay()
	{
		try
		{
			// Stops any recording and speaking sound before starting again.
			interfase_IMicrophoneHelper.RecordingStop();
			_commonFunction.SpeakingSoundStop();
			
			// The first call after loading shows the ReadyGo prefab. Its end event loads the
			// sentence, and a later call plays it.
			if(ReadyGoStatus)
			{
				
				if(MissionYN.Equals("Y")){
					chapter_no = "1";
				}else{
					// Uses chapter_number from the chapter info, falling back to "1".
					chapter_no = htChapterInfo.getObject ("chapter_number", "1").ToString();
				}
				if(ReadyGoObject != null)
				{
					Destroy (ReadyGoObject);
					ReadyGoObject = null;
				}
				
				ReadyGoObject = Instantiate(Resources.Load("Prefabs/ReadyGo")) as GameObject;
				
				var chapterInfo = ReadyGoObject.GetComponent < ReadyGoInit > ();
				chapterInfo.setLabel (chapter_no, htChapterInfo.getObject ("chapter_name", "").ToString ());

				ReadyGoStatus = false;
			}else{
				// An exception thrown anywhere in this method is caught here and not passed on.
				ContentsSoundPlayGO();
			}
		}
		catch(Exception)
		{
		}
	}
	
	void ContentsSoundPlayGO()
	{
		// Resets the screen first. This also stops running coroutines and clears soundFlag.
		SpeakingInit();
		
		
		SoundPlayFlag         = true;

		// GetFileName drops any directory part, so a sound_nm of "a/b/x.mp3" resolves to x.mp3 in
		// the goods folder.
		string file_name      = Path.GetFileName(HashData["sound_nm"].ToString());
		string strFullPath    = Consts.contentsRootPath + goods_code + Path.DirectorySeparatorChar + file_name;
		
		// Outside the tutorial a missing file shows an MP3 error. Its OK sends an error report and
		// returns to the library.
		if(!tutorialMode && !File.Exists(strFullPath))
		{
			OnShowPopup("COM_MSG_MP3_ERROR");
			return;
		}
		
		SpeakingReadShow();

		// A recorded line (interactive equal to ConversationType) clears SoundPlayFlag, so
		// OnOpenFinished skips playback and starts recording. A partner line plays. Each case
		// covers the opposite half of the screen.
		if(ConversationMode == "1") {
			if(ConversationType == "B")
			{
				if(HashData["interactive"].ToString() == "B") {
					SoundPlayFlag = false;
					BackgroundTopHidden.SetActive(true);
				}else{
					SoundPlayFlag = true;
					BackgroundBottomHidden.SetActive(true);
				}
			}else{
				if(HashData["interactive"].ToString() == "A") {
					SoundPlayFlag = false;
					BackgroundBottomHidden.SetActive(true);
				}else{
					SoundPlayFlag = true;
					BackgroundTopHidden.SetActive(true);
				}
			}
		}
		
		if(tutorialMode)
		{
			// The tutorial uses a built-in sound, and the time limit becomes its length plus one
			// second.
			SampleSource          = SoundManager.PlaySound(Sound.TUT_LS_DICT);;
			if(SampleSource != null)
			{
				LimitSecond       = SampleSource.clip.length + 1.0f;
				
				SampleSource.Play();
			}
			
			GameObject objBtn = GameObject.Find("btn_sound_Background");
			UISprite soundImage = objBtn.GetComponent<UISprite>();
			// SpeakingInit above has just cleared soundFlag, so this call switches the icon on and
			// continues to the progress loop.
			if(soundFlag == false)
			{
				soundFlag = true;
				soundImage.spriteName = soundImage.spriteName.Replace("_off","_on");
			}else if(soundFlag == true){
				soundFlag = false;
				soundImage.spriteName = soundImage.spriteName.Replace("_on","_off");
				ContentsSoundStop ();
				return;
			}
			
			StartCoroutine("PlayingMpSampleSoundAndSetting");
		}else{
			// ! resource load.
			MP3Player.Open(strFullPath);
		}
	}
	
	// ! background mp3 sample.
	private IEnumerator PlayingMpSampleSoundAndSetting()
	{
		// Tutorial progress loop. Example: with ListenTime 4, at 2 seconds the bar value is 0.03 +
		// 0.97 × 0.5 = 0.515.
		ListenTime = LimitSecond;
		
		nowTime = 0.0f;
		
		float value             = 0.0f;

		while(nowTime < ListenTime)
		{
			// The value is taken before nowTime advances, so the last frame stays below 1.
			value = Mathf.Lerp(0.03f, 1.0f, (nowTime / ListenTime));
			
			nowTime += Time.deltaTime;
			
			scrollBarConversation.SetActive(false);
			scrollBar.SetActive(true);

			scrollBar.GetComponent<Progressbar>().SendMessage("UpdateProgressbar", value);
			scrollBar.transform.Find ("ProgressbarIcon").GetComponent<Progressbar> ().SendMessage ("UpdateProgressbar", value);
			
			yield return null;
		}
		// When the sample ends, the UI root panel is told to show its next message.
		GameObject.FindGameObjectWithTag("UIRootPanel").SendMessage("SetMessage");
	}
	
	private IEnumerator PlayingMpSoundAndSetting()
	{
		// Clip length as reported by the player. A length of 0 skips the loop, and the code after
		// it runs at once.
		ListenTime = MP3Player.Length;

		// The recording time that follows is based on this clip's length.
		LimitSecond          = ListenTime;

		nowTime = 0.0f;

		float value             = 0.0f;
		
		while(nowTime < ListenTime)
		{
			value = Mathf.Lerp(0.03f, 1.0f, (nowTime / ListenTime));
			
			nowTime += Time.deltaTime;
			
			if(ConversationMode == "1")
			{
				scrollBarConversation.SetActive(true);
				scrollBar.SetActive(false);
				scrollBarConversation.GetComponent<Progressbar>().SendMessage("UpdateProgressbar", value);
				scrollBarConversation.transform.Find ("ProgressbarIcon").GetComponent<Progressbar> ().SendMessage ("UpdateProgressbar", value);
			}else{
				scrollBarConversation.SetActive(false);
				scrollBar.SetActive(true);
				scrollBar.GetComponent<Progressbar>().SendMessage("UpdateProgressbar", value);
				scrollBar.transform.Find ("ProgressbarIcon").GetComponent<Progressbar> ().SendMessage ("UpdateProgressbar", value);
			}
			
			yield return null;
		}
		
		// Conversation mode moves on to the next line after a played line. Normal mode starts the
		// countdown and recording, and the tutorial hands control to the UI root panel.
		if(ConversationMode == "1")
		{
			question_idx    = question_idx + 1;
			progressbarValue = 0.0f;
			setSentenceData ();
		}
		else if(!tutorialMode)
		{
			
			StartCoroutine("RecordStart");
			
		}else{
			GameObject.FindGameObjectWithTag("UIRootPanel").SendMessage("SetMessage");
		}
	}
	
	void RecordStart ()
	{
		// Switches the sound icon off before the countdown.
		GameObject objBtn = GameObject.Find("btn_sound_Background");
		UISprite soundImage = objBtn.GetComponent<UISprite>();

		soundFlag = false;
		soundImage.spriteName = soundImage.spriteName.Replace("_on","_off");
		
		fNowTime              = 0.0f;
		
		StartCoroutine("SpeakingNumberStartGo");
	}
	
	private IEnumerator SpeakingNumberStartGo()
	{
		// The countdown takes 0.5 + 3 × 0.45 + 1.0 = 2.85 seconds before recording starts.
		yield return new WaitForSeconds(0.5f);
		
		if(ConversationMode != "1")
		{
			// Outside conversation mode the top half is covered while speaking.
			BackgroundTopHidden.SetActive(true);
			BackgroundBottomHidden.SetActive(false);
		}
		
		Sound_EFF_STU_SP_STRT_BEE = SoundManager.PlaySound(Sound.EFF_STU_SP_3_2_1);
		for(int i=3;i>0;i--)
		{
			SpeakingStart.enabled = true;
			SpeakingStart.spriteName = "img_text_" + i; SpeakingStart.MakePixelPerfect();
			yield return new WaitForSeconds(0.45f);
			SpeakingStart.enabled = false;
		}
		
		// From here the hidden bottom text and panel may show.
		isSoundPlayEnd = true;
		yield return new WaitForSeconds(1.0f);

		SpeechRecordStart();
	}

	void SpeechRecordStart()
	{
		RecordPlayCompleteFlag = false;
		if(interfase_IMicrophoneHelper.GetMicCheck()){
		
			int	limitSecond = 0;
			// A difficulty of 0 would give a zero limit, so it is replaced by 1 here and in every
			// later product.
			if(fDifficulty == 0)
			{
				fDifficulty = 1.0f;
			}
			// Truncated to whole seconds. Example: 4.6 × 1.2 = 5.52 becomes 5.
			limitSecond = (int)(LimitSecond * fDifficulty);
			interfase_IMicrophoneHelper.Recording(limitSecond);
		}
		// Runs with or without a microphone, so the countdown and gauge still proceed.
		ContentsRecordingSoundPlay ();
	}
	
	void ContentsRecordingSoundPlay()
	{
		// The gauge and countdown use the untruncated product, 5.52 in the example above.
		Study_TimeGauage_Manager.fTotalTime = LimitSecond * fDifficulty;
		TimeGaugeController.SendMessage("JustDeclineTimeGauage");
		progressbarValue     = 0.0f;
		
		// The bottom sentence and, in conversation mode, the word panel show during recording if
		// enabled.
		if(PlayerPrefs.GetString("sentence_show") == "1")
		{
			txt_contents_bottom.enabled        = true;
		}
		
		if(ConversationMode == "1" && PlayerPrefs.GetString("read_show") == "1")
		{
			SpeakingWordPanel.GetComponent<UIPanel>().enabled = true;
		}

		fNowTime                          = LimitSecond * fDifficulty;
		
		StartCoroutine("RecordingTimeStart");
	}
	
	private IEnumerator RecordingTimeStart()
	{
		// Counts down once per frame until the time runs out.
		while(fNowTime > 0.0f)
		{
			fNowTime -= Time.deltaTime;
			// The countdown is shown by splitting the float's text at the dot; the text is written
			// with a dot and at least one decimal, never in exponent form, so "2" reads "2.0".
			txt_game_timer_sec.text       = _commonFunction.setYearDate(int.Parse(fNowTime.ToString("0.0#########", CultureInfo.InvariantCulture).Split('.')[0]));
			// Example: 5.37 shows 5 seconds and tenths "3". On the last frame the value can be
			// slightly negative, such as -0.01, which splits into "-0" and "01" and shows 0 and
			// "0".
			txt_game_timer_mile.text       = fNowTime.ToString("0.0#########", CultureInfo.InvariantCulture).Split('.')[1].ToString().Substring(0, 1);
			
			yield return null;
		}
		// The loading indicator stays up until SpeechSaveComplete stops it.
		StartCoroutine("StartIndicator");
	}
	
	private IEnumerator FunctionLifeMinus()
	{
		// Both option buttons are disabled and hidden during the life-loss effect.
		GameObject.Find("btn_read_show").GetComponent<BoxCollider>().enabled = false;
		GameObject.Find("btn_sentence_show").GetComponent<BoxCollider>().enabled = false;
		
		GameObject.Find("btn_read_show").GetComponentInChildren<UISprite>().enabled = false;
		GameObject.Find("btn_sentence_show").GetComponentInChildren<UISprite>().enabled = false;
		
		// The effect and warning sound play only while the gauge's life count is above 1.
		if(Study_TimeGauage_Manager.iLifeCount > 1)
		{
			GameObject studyTimeGaugeMinusLife = Instantiate(Resources.Load("Prefabs/Study_Time_Gauage_Minus_Life") as GameObject);
			GameObject SpeakingLife_object            = GameObject.Find("SpeakingLifeMinus");
			studyTimeGaugeMinusLife.transform.parent  = SpeakingLife_object.transform;
			studyTimeGaugeMinusLife.transform.localScale    = Vector3.one;
			studyTimeGaugeMinusLife.transform.localPosition = new Vector3(0, 0, -2);
			
			SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
		}
		// After 2 seconds the same sentence is retried, since question_idx is unchanged on a
		// failing result.
		yield return new WaitForSeconds(2.0f);
		
		if(tutorialMode)
		{
			SpeakingInit ();
			GameObject.FindGameObjectWithTag("UIRootPanel").SendMessage("tutorialRecordRestart");
		}else{
			if(ExtensionMethods.getObject(ValueManager.getInstance.OnCompanyOption, "speed_voca_bomb_type", "").ToString().Equals("kid")){
			GameObject.Find("btn_read_show").GetComponent<BoxCollider>().enabled = false;
			GameObject.Find("btn_read_show").GetComponentInChildren<UISprite>().enabled = false;
			GameObject.Find("btn_sentence_show").GetComponent<BoxCollider>().enabled = true;
			GameObject.Find("btn_sentence_show").GetComponentInChildren<UISprite>().enabled = true;	
			}else{
			GameObject.Find("btn_read_show").GetComponent<BoxCollider>().enabled = true;
			GameObject.Find("btn_read_show").GetComponentInChildren<UISprite>().enabled = true;
			GameObject.Find("btn_sentence_show").GetComponent<BoxCollider>().enabled = true;
			GameObject.Find("btn_sentence_show").GetComponentInChildren<UISprite>().enabled = true;
			}
			
			
			// Shows the text again and restarts the countdown and recording.
			ConversationModeAStart();
		}
	}
	
	void SpeechRecordSave()
	{
		
		// Avoids a second indicator when RecordingTimeStart already started one.
		if(GameObject.Find("LoadingIndicatorController") == null)
		{
			StartCoroutine("StartIndicator");
		}
		if(interfase_IMicrophoneHelper.GetMicCheck()){
			// Plays back the recording with the same truncated limit. Its end is reported through
			// SpeechRecordPlayComplete.
			interfase_IMicrophoneHelper.Recording_Play((int)(LimitSecond * fDifficulty));
		}

		string subDir         = "record";
		string savePath       = Consts.contentsRootPath + subDir;
		// The record folder is created on demand, and OnDestroy deletes it again.
		if(Directory.Exists(savePath) == false)
		{
			Directory.CreateDirectory(savePath);
		}

		// The name is chap_sent_cd, an underscore, the year, then month, day, hour, minute and
		// second each passed through setYearDate, an underscore, RecordCount and .wav.
		string fileName  = HashData["chap_sent_cd"].ToString() + "_";
		fileName        += DateTime.Now.Year;
		fileName        += _commonFunction.setYearDate(DateTime.Now.Month);
		fileName        += _commonFunction.setYearDate(DateTime.Now.Day);
		fileName        += _commonFunction.setYearDate(DateTime.Now.Hour);
		fileName        += _commonFunction.setYearDate(DateTime.Now.Minute);
		fileName        += _commonFunction.setYearDate(DateTime.Now.Second)+"_";
		fileName        += RecordCount + ".wav";
		
		    // Writes the clip returned by SilenceGapAudioClip to savePath/fileName.
		    WaveHelper.MicToWaveSave(savePath, fileName, interfase_IMicrophoneHelper.SilenceGapAudioClip () , true);
		
		
		// The upload is built only when the WAV file exists after saving.
		if(File.Exists(savePath + Path.DirectorySeparatorChar + fileName) == true )
		{
			
			// Sends "y" when the option was shown during this sentence and "N" otherwise.
			string hint_yn ="y";
			string explain_yn ="y";
			
			if(!sentence_show_state)
			{
				hint_yn = "N";
			}
			
			if(!read_show_state)
			{
				explain_yn = "N";
			}
			
			// The whole WAV file is read into memory and attached as binary form data.
			FileStream fs = new FileStream(savePath + Path.DirectorySeparatorChar + fileName, FileMode.Open, FileAccess.Read);
			byte[] buffer = new byte[fs.Length];
			fs.Read (buffer, 0 , buffer.Length);
			fs.Close ();

			WWWForm form = new WWWForm ();
			form.AddField("filename", fileName);
			form.AddField("fileformat", "zip");
			form.AddBinaryData("file", buffer, fileName, "sound/wav");
			// Tutorial uploads use the fixed codes below instead of session values.
			if(tutorialMode)
			{
				form.AddField("goods_code"     , "P000000039");
				form.AddField("chapter_code"   , "C000003844");
				form.AddField("chap_sent_cd"   , "C000003848");
			}else{
				form.AddField("goods_code"     , goods_code);
				form.AddField("chapter_code"   , chapter_code);
				form.AddField("chap_sent_cd"   , HashData["chap_sent_cd"].ToString());
				if(MissionYN.Equals("Y")){
				form.AddField("mission_seq"   , mission_seq);
				}
			}
			form.AddField("hint_yn"        , hint_yn);
			form.AddField("explain_yn"     , explain_yn);
			
			if(!tutorialMode)
			{
				// Stop's return value is posted as run_time. The tutorial sends no run_time.
				form.AddField ("run_time"      , _runtime.Stop ());
			}
			
			// Started by name with the form as its argument.
			StartCoroutine("SpeechSaveComplete", form);
		}
	}
	
	private IEnumerator SpeechSaveComplete(WWWForm postParameters)
	{
		WWW www = WWWFactory.createRecord ("tp4020", postParameters);
		WWWRetry wwwRetry = new WWWRetry (www, "tp4020", postParameters);
		// The retry wrapper may replace the request, so the final WWW is read back from it.
		yield return StartCoroutine (WWWFactory.isCreateRecordResult (wwwRetry));
		www = wwwRetry.WWW;

		if(!string.IsNullOrEmpty(www.error))
		{
			StartCoroutine("StopIndicator");
			CommonFunction.NetworkCheckPopup ("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			// Throwing ends the coroutine after the failure popup.
			throw new Exception(www.error);
		}
		hashResult = JSonUtils.JSONStringToHashtable(www.text);
		// Waits for the playback of the recording to finish, polling every 0.2 seconds for at most
		// 10000 checks (about 2000 seconds).
		int maxCount = 10000;
		int count    = 0;
		while(count < maxCount)
		{
			if(RecordPlayCompleteFlag)
			{
				break;
			}
			yield return new WaitForSeconds(0.2f);
			count++;
		}
		// Hides the bottom panels again until the next countdown.
		isSoundPlayEnd = false;

		StartCoroutine("StopIndicator");
		
		if ( hashResult [ "result_code" ].ToString () == "0000" )
		{
			// A failing result adds an attempt, plays the life-loss effect and sends the gauge the
			// lost points as "-" plus remove_point, or "0" when the reply has none.
			if ( hashResult [ "result_yn" ].ToString () == "N" )      
			{
				RecordCount++;
				
				StartCoroutine("FunctionLifeMinus");
				
				string removePoint = "0";
				if (hashResult["remove_point"] != null) {
					removePoint = "-" + hashResult [ "remove_point" ].ToString ();
				}
				TimeGaugeController.SendMessage("JustLostLifeTimeGauage",removePoint);
			}else{
				// A pass advances question_idx before anything else, so later loads pick up the
				// next sentence.
				question_idx = question_idx + 1;
				
				// Stops the other coroutines of this component, such as the countdown display and
				// indicator routines.
				StopAllCoroutines();
				
				string file_name        = Path.GetFileName(HashData["sound_nm"].ToString());
				string strFullPath      = Consts.contentsRootPath + goods_code + Path.DirectorySeparatorChar + file_name;
				
				// Hashtable.Add throws if the reply already has a key with one of these names.
				hashResult.Add("strFullPath",        strFullPath);
				hashResult.Add("LimitSecond",        LimitSecond);
				hashResult.Add("upload_mp3_yn",      HashData.get("upload_mp3_yn", "N"));
				
				// With the handlers removed, MP3 events raised while the result shows do not reach
				// this component. setSentenceData adds them back.
				MP3Player.OnPlayFinished -= new EventHandler(OnPlayFinished);
				MP3Player.OnOpenFinished -= new EventHandler(OnOpenFinished);
				MP3Player.OnPlayError    -= new EventHandler(OnPlayError);
				
				if(ConversationMode == "1")
				{
					// Conversation mode shows the word score and moves on by itself. Otherwise the
					// result popup takes over, and its try-again buttons drive what follows.
					StartCoroutine("ConversationModeResult");
				}else{
					hashResult.Add("member_image", htMyProfile.getObject("member_image","").ToString());

					MP3Player.OnPlayFinished -= new EventHandler(OnPlayFinished);
					MP3Player.OnOpenFinished -= new EventHandler(OnOpenFinished);
					MP3Player.OnPlayError    -= new EventHandler(OnPlayError);
					GameObject.FindGameObjectWithTag("PopupWindow").SendMessage("ShowPopWindow", hashResult);
				}

				if(tutorialMode)
				{
					GameObject.FindGameObjectWithTag("UIRootPanel").SendMessage("tutorialLast");
				}
			}
		}else{
			// A non-"0000" reply triggers a fresh save and upload up to two more times. The third
			// failure shows a popup whose OK runs SpeakingSaveFail.
			if (ServerErrorCnt < 2) {
				ServerErrorCnt++;
				SpeechRecordSave ();
			} else {
				CommonFunction.NetworkCheckPopup ("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "SpeakingSaveFail", gameObject);
			}
		}
	}
	private void NetworkOKPressed()
	{
		// Leaves through the common network-failure path.
		_commonFunction.NetworkFailMainGo();
	}

	private void SpeakingSaveFail()
	{
		Debug.Log("speaking file save fail");
		// Mission mode returns to the mission chapter list, and other sessions return to the
		// chapter list.
		if(MissionYN.Equals("Y"))
		{
			CommonFunction.MissionChapterListGo();
			return;
		}
		_commonFunction.ChapterListGo ();
	}

	private IEnumerator ConversationModeResult()
	{
		// Hides all text, then shows only the bottom word panel with the score.
		SpeakingWordPanel.GetComponent<UIPanel>().enabled = false;
		txt_contents.enabled        = false;
		SpeakingWordPanelTop.GetComponent<UIPanel>().enabled = false;
		txt_contents_bottom.enabled = false;
		
		GameObject.Find("SpeakingWordPanel").GetComponent<UIPanel>().enabled = true;
		
		// A missing word_score shows as an empty string.
		string word_score = hashResult.getObject ("word_score", "").ToString().Trim(); 
		SpeakingWordPanel.SendMessage("setSpeakingResultLabel", word_score);
		yield return new WaitForSeconds(2.0f);
		
		// After 2 seconds the next sentence loads, since question_idx was already advanced.
		setSentenceData ();
	}
	
	void SpeechRecordPlayComplete()
	{
		// Lets the waiting loop in SpeechSaveComplete continue.
		RecordPlayCompleteFlag = true;
	}
	
	// ! background word.
	void SpeakingWordPanelAdd()
	{
		if(tutorialMode)
		{
			// The pause button cannot be clicked in tutorial mode.
			GameObject.Find("btnPause").GetComponentInChildren<BoxCollider>().GetComponent<Collider>().enabled = false;
		}else{
			GameObject.Find("btnPause").GetComponentInChildren<BoxCollider>().GetComponent<Collider>().enabled = true;
		}
		
		// Both word panels get the translation, and the show logic decides which one is visible.
		SpeakingWordPanelTop.SendMessage("setLabel", HashData["l_trans_sent_kr"].ToString());
		SpeakingWordPanel.SendMessage("setLabel", HashData["l_trans_sent_kr"].ToString());
		
		// The first sentence of a conversation chapter asks for a side, since SetDataList reset
		// ConversationType. Later sentences reuse the chosen side.
		if(ConversationMode == "1" && ConversationType == "") {
			SpeakingInit();
			
			int	limitSecond = 0;
			
			limitSecond = (int)(LimitSecond * fDifficulty);
			
			GameObject.FindGameObjectWithTag("PopupWindow").SendMessage("ShowConversationWindow", limitSecond);
		}else{
			ConversationModeStart(ConversationType);
		}
	}
	
	void ConversationModeStart(string CType)
	{
		ConversationModeGo(CType);
	}
	
	void ConversationModeGo(string CType)
	{
		
		// Stores the chosen side for the rest of the chapter.
		ConversationType = CType;
		
		if(tutorialMode)
		{
			SpeakingInit ();
			return;
		}
		
		// With no stored time the screen only resets and waits for play.
		if(PlayerPrefs.GetString("SpeakingDateTime") == null || PlayerPrefs.GetString("SpeakingDateTime") == "")
		{
			SpeakingInit();
		}else{
			// Example: a time stored 23 hours ago gives Days 0 and the sentence plays at once. A
			// time stored 30 hours ago gives Days 1 and only resets. The time is written and
			// parsed with the same current culture.
			DateTime before = DateTime.Parse(PlayerPrefs.GetString("SpeakingDateTime"));
			TimeSpan day = DateTime.Now - before;
			if(day.Days > 0)
			{
				SpeakingInit();
			}else{
				ContentsSoundPlay();
			}
		}

		// Records when this sentence started, for the next call.
		PlayerPrefs.SetString("SpeakingDateTime", DateTime.Now.ToString());
	}
	
	void ContentsSoundStop() {
		
		// Stops the current clip and starts the sentence again through ContentsSoundPlay.
		MP3Player.Stop();
		
		ContentsSoundPlay();
	}
	
	void ConversationModeAStart() {
		
		// Shows the text for the recorded line and starts the countdown.
		SpeakingReadShow ();
		
		StartCoroutine("RecordStart");
	}
	
	void OnClickPause(object sender, EventArgs e)
	{
		// Pauses run time and playback, and removes a running life-loss effect.
		_runtime.Pause ();
		MP3Player.Pause();
		Study_TimeGauage_MinusLife temp = GameObject.Find("SpeakingLifeMinus").GetComponentInChildren<Study_TimeGauage_MinusLife>();
		if(temp != null)
		{
			Destroy(temp.gameObject);
		}
		if(Sound_EFF_STU_SP_STRT_BEE != null)
		{
			Sound_EFF_STU_SP_STRT_BEE.Pause();
		}
	}
	
	void OnClickPauseExit(object sender, EventArgs e)
	{
		// Resumes run time and MP3 playback.
		_runtime.Resume ();
		MP3Player.Play();
		if(Sound_EFF_STU_SP_STRT_BEE != null)
		{
			Sound_EFF_STU_SP_STRT_BEE.Pause();
		}
	}
	
	void OnClickHome(object sender, EventArgs e)
	{
		// Stops MP3 playback and calls Play on the start beep when one exists.
		MP3Player.Stop();
		if(Sound_EFF_STU_SP_STRT_BEE != null)
		{
			Sound_EFF_STU_SP_STRT_BEE.Play();
		}
	}
	
	void OnClickList(object sender, EventArgs e)
	{
		// Stops MP3 playback.
		MP3Player.Stop();
	}
	
	void OnClickReplay(object sender, EventArgs e)
	{
		// Replays the same sentence, since question_idx is unchanged.
		_runtime.Stop ();
		StopAllCoroutines ();
		
		setSentenceData ();
	}
	
	void OnClickTutorial(object sender, EventArgs e)
	{
		SpeakingInit ();
		
		GameObject.FindGameObjectWithTag("UIRootPanel").SendMessage("GameTutorialStart");
	}
	
	void TimeGauageOver(object sender, EventArgs e)
	{
		
		// Shows the option buttons according to the kid option, then resets.
		if(ExtensionMethods.getObject(ValueManager.getInstance.OnCompanyOption, "speed_voca_bomb_type", "").ToString().Equals("kid")){
		GameObject.Find("btn_read_show").GetComponentInChildren<UISprite>().enabled = false;
		GameObject.Find("btn_sentence_show").GetComponentInChildren<UISprite>().enabled = true;
		}else{
		GameObject.Find("btn_read_show").GetComponentInChildren<UISprite>().enabled = true;
		GameObject.Find("btn_sentence_show").GetComponentInChildren<UISprite>().enabled = true;
		}
		
		MP3Player.Stop();
		SpeakingInit();
	}
	
	void TimeGauageLifeCount(object sender, EventArgs e)
	{
	}
	
	void setTutorialData()
	{
		
		// Builds a one-sentence tutorial session in normal mode with a fixed entry.
		conversation_icon_a.SetActive(false);
		conversation_icon_b.SetActive(false);

		ConversationMode = "0";
		
		tutorialMode = true;
		ConversationType = "";
		
		TimeGaugeController.SendMessage("ReStartTimeGauage");
		
		SpeakingInit();
		
		ArrData  = new ArrayList();
		HashData = new Hashtable();
		
		// The translation text comes from a label in the scene.
		string tutorialContents = GameObject.Find("txt_tutorial_data").GetComponent<UILabel>().text;
		
		HashData.Add("eng_sentence"   , "I am a student.");
		HashData.Add("l_trans_sent_kr", tutorialContents);
		HashData.Add("sound_nm"       , "sample.mp3");
		HashData.Add("chap_sent_cd"   , "C000003848");
		HashData.Add("goods_code"     , "C000000039");
		HashData.Add("chapter_code"   , "C000003844");
		
		// SpeakingWordPanelAdd then reaches ConversationModeGo, which in tutorial mode only resets
		// the screen.
		ArrData.Add(HashData);
		GameObject.Find("btn_play").GetComponent<BoxCollider>().enabled = false;
		GameObject.Find("btn_play").GetComponentInChildren<UISprite>().enabled = false;
		SpeakingWordPanelAdd();
	}
	
	void TryAgain_Replay(object sender, EventArgs e)
	{
		// In the tutorial, replay is left to the UI root panel.
		if(tutorialMode) {
			GameObject.FindGameObjectWithTag("UIRootPanel").SendMessage("TutorialStatus");
		}else{
			_runtime.Stop ();
			StopAllCoroutines ();
			
			setSentenceData ();
		}
	}
	
	void TryAgain_List(object sender, EventArgs e)
	{
		// Mission mode returns to the mission list, and other sessions return to the chapter list.
		if(MissionYN.Equals("Y"))
		{
			CommonFunction.MissionListGo();
			return;
		}
		
		_commonFunction.ChapterListGo ();
	}
	
	void TryAgain_Next(object sender, EventArgs e)
	{
		// Next after the tutorial starts the real session through GameStart.
		if(tutorialMode)
		{
			GameStart ();
			return;
		}
		question_idx = question_idx + 1;
		setSentenceData ();
	}
	
	void OnPlayError(object sender, EventArgs e)
	{
		// Shares the MP3 error popup used for a missing file.
		OnShowPopup("COM_MSG_MP3_ERROR");
	}
	
	void OnShowPopup(string msg)
	{
		PopupManager.AlertWindow(PopupManager.Hash(new object[]{
			"Controller_Name",     "Prefabs/AlertWindowController",
			"Event_OK_Target",     gameObject,
			"Event_OK_Message",    "OnSoundErrorNextPlay",
			"Set_Label",           msg
		})
		);
	}
	
	void OnSoundErrorNextPlay()
	{
		// The popup's OK sends the error report, then leaves to the library.
		StartCoroutine(initErrorReportSend());
	}

	private IEnumerator initErrorReportSend()
	{
		Hashtable wwwParam = new Hashtable();
		// Codes come from ValueManager here, with "" when missing.
		wwwParam.Add("goods_code",     ValueManager.getInstance.hashValue.getObject("goods_code","").ToString());
		wwwParam.Add("chapter_code",   ValueManager.getInstance.hashValue.getObject("chapter_code","").ToString());
		wwwParam.Add("chap_serv_type", "SP");
		wwwParam.Add("chap_sent_cd",   "");
		wwwParam.Add("division",       "S");
		wwwParam.Add("report_content", "MP3 Not found.");

		WWW www = WWWFactory.create ("tp4030", wwwParam);
		WWWRetry wwwRetry = new WWWRetry (www, "tp4030", wwwParam);
		yield return StartCoroutine (WWWFactory.isResult (wwwRetry));
		www = wwwRetry.WWW;

		if (!string.IsNullOrEmpty (www.error)) {
			// A failed report throws, so the scene does not change.
			throw new Exception (www.error);
		}

		if(SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute(), false);
		}
	}
	
	void OnOpenFinished(object sender, EventArgs e)
	{
		// The gauge is reset and held while the clip plays.
		TimeGauage.SendMessage("ReStartTimeGauage");
		TimeGauage.SendMessage("PauseTimeGauage");
		
		// Example: a previous clip of 2.4 seconds gives a limit of 3 here.
		if(LimitSecond < 3)
		{
			LimitSecond = 3;
		}
		
		// A recorded line goes straight to the countdown, using LimitSecond from the last played
		// clip or its starting value.
		if(!SoundPlayFlag)
		{
			ConversationModeAStart();
			return;
		}
		
		GameObject objBtn = GameObject.Find("btn_sound_Background");
		UISprite soundImage = objBtn.GetComponent<UISprite>();
		// ContentsSoundPlayGO cleared soundFlag before opening, so normally this switches the icon
		// on and playback continues.
		if(soundFlag == false)
		{
			soundFlag = true;
			soundImage.spriteName = soundImage.spriteName.Replace("_off","_on");
		}else if(soundFlag == true){
			soundFlag = false;
			soundImage.spriteName = soundImage.spriteName.Replace("_on","_off");
			ContentsSoundStop ();
			return;
		}
		
		SpeakingReadShow();
		progressbarValue = 0.0f;
		
		// Playback and the progress loop start together, so the bar follows the clip length.
		MP3Player.Play();
		
		StartCoroutine("PlayingMpSoundAndSetting");
	}
	
	void OnPlayFinished(object sender, EventArgs e)
	{}
	
	void OKPressed()
	{
		// Used by the NoMic popup: mission mode returns to the mission chapter list, and other
		// sessions go to the library.
		if(MissionYN.Equals("Y")){
			CommonFunction.MissionChapterListGo();
			return;
		}
		
		if(SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute(), true);
		}
	}
	
	void NoMic()
	{
		// OK runs OKPressed on this object.
		PopupManager.AlertWindow(PopupManager.Hash(new object[]{
																"Controller_Name",     "Prefabs/AlertWindowController",
																"Sprite_OK",           "COMMON_00_SD/btn_greenh106_bg",
																"Event_OK_Target",     gameObject,
																"Event_OK_Message",    "OKPressed",
																"Sprite_BG", "Bg_01_SD/img_popup_type03",
																"Set_Label", "STUDY_ERROR_DEF_NOMIC"
								})
		);
	}
	
	void setSentenceDataRetry ()
	{
		// Steps back one sentence, keeping the index at 0 or above.
		if(question_idx > 0)
			question_idx = question_idx - 1;
	}
	
	void StopMp3() {
		// Pauses run time, stops audio and ends all coroutines of this component.
		_runtime.Pause ();
		MP3Player.Stop();
		if(Sound_EFF_STU_SP_STRT_BEE != null)
		{
			Sound_EFF_STU_SP_STRT_BEE.Pause();
		}
		StopAllCoroutines();
	}
	
	void OnDestroy()
	{
		// _runtime exists only after GameStart.
		if(_runtime != null)
		{
			_runtime.Stop ();
		}
		
		StopAllCoroutines();
		
		// Stops the background music started in Awake if it is still stored.
		AudioSource SoundObj = SoundManager.StoredAudioSource[Sound.BGM_STU_SM.Name()] as AudioSource;
		
		if(SoundObj != null)
		{
			SoundObj.Stop();
		}
		
		MP3Player.Stop();
		// The event sources are static and would keep calling this destroyed component, so the
		// handlers are removed here.
		ReadyGoInit.ReadyGoEnd                     -= new EventHandler(ReadyGoEnd);
		
		Study_TimeGauage_Manager.OnClickPause      -= new EventHandler(OnClickPause);
		Study_TimeGauage_Manager.OnClickPauseExit  -= new EventHandler(OnClickPauseExit);
		Study_TimeGauage_Manager.OnClickReplay     -= new EventHandler(OnClickReplay);
		Study_TimeGauage_Manager.OnClickHome       -= new EventHandler(OnClickHome);
		Study_TimeGauage_Manager.OnClickList       -= new EventHandler(OnClickList);
		Study_TimeGauage_Manager.OnClickTutorial   -= new EventHandler(OnClickTutorial);
		Study_TimeGauage_Manager.TimeGauageOver    -= new EventHandler(TimeGauageOver);
		
		Study_TryAgain_Manager.TryAgain_List       -= new EventHandler(TryAgain_List);
		Study_TryAgain_Manager.TryAgain_Replay     -= new EventHandler(TryAgain_Replay);      
		Study_TryAgain_Manager.TryAgain_Next       -= new EventHandler(TryAgain_Next);      
		MP3Player.OnPlayFinished -= new EventHandler(OnPlayFinished);
		MP3Player.OnOpenFinished -= new EventHandler(OnOpenFinished);
		MP3Player.OnPlayError    -= new EventHandler(OnPlayError);

		BattleSocketManager.ChangeChannelState(com.timecontents.tp.client.SessionStateType.IN_BATTLE_ROOM);

		// Deletes the record folder and every WAV saved in it during the session.
		string savePath       = Consts.contentsRootPath + "record";
		if(Directory.Exists(savePath))
		{
			CommonFunction.DeleteDirectory (savePath);
		}
	}
}
