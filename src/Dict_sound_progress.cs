/*
 * Runs one dictation round. Start puts the scene in learning mode, and initGameData fetches the
 * chapter's sentence list and picks the current sentence, whose index is kept in PlayerPrefs under
 * DICT_DATA_LIST_NUMBER. GameDataSetting then builds the round data: the sentence, a distractor
 * word string and three shuffled translation choices. After that it opens the sentence's MP3. Each
 * MP3Player.Open is paired with subscribing OnOpenFinished, which removes itself and then starts
 * either the ReadyGo intro, the first listening pass (ListingGauage) or a replay (playGaming).
 * _strFunctionKey, set by the mp3PlaySequence methods, decides which sequence object is shown once
 * a replay ends.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using com.timecontents.tp.client;
using com.timecontents.tp.common.vo;
using com.timecontents.tp.common.vo.request;
using com.timecontents.tp.common.vo.response;

/// <summary>
/// The fill UISprite is taken from this object, and its parent is the listening panel that is
/// hidden whenever playback time runs out.
/// </summary>
public class Dict_sound_progress : MonoBehaviour
{
	public GameObject sequence_01;		// seq 01
	public GameObject sequence_02;		// seq 02
	public GameObject sequence_03;		// seq 03
	/// <summary>
	/// GameDataSetting sets this to the round's total time multiplied by 1000. The other five time
	/// fields are only reset to 0 there.
	/// </summary>
	public float fDictSe01TotTimes = 0;		// seq01 시간
	public float fDictSe02TotTimes = 0;		// seq02 시간
	public float fDictSe03TotTimes = 0;		// seq03 시간
	public float fDictSe01RemainTime = 0;		// seq01 시간 남음
	public float fDictSe02RemainTime = 0;		// seq02 시간 남음
	public float fDictSe03RemainTime = 0;		// seq03 시간 남음

#region # 변수: 설정
	public GameObject BG;						// 이펙트
	public int iListCount;						// 리스트가 선택되서 받은 DB Count 개수
	/// <summary>
	/// Size of the full, unfiltered list. GameDataSetting uses it as the range of indexes it draws
	/// from for distractors.
	/// </summary>
	public static int iTotalListCount;			// 리스트의 총 개수
	/// <summary>
	/// The list actually played. In mission mode it holds only entries whose pass_yn is "N", or the
	/// full list when none are left.
	/// </summary>
	public ArrayList arrListHashDataList;		// 리스트가 가지고 있는 아리스트
	public System.Collections.Hashtable htNowData;	// 현재 단원이 가진 데이타	
#endregion
	
#region # 변수: 계산에 필요한 변수들
	public GameObject TimeGauage;		// 시간게이지
	public GameObject ReadyGoEvent;		// 레디 고 연출
	/// <summary>
	/// Starts at 1 second and is replaced by MP3Player.Length in OnOpenFinished, so each fill
	/// animation lasts as long as the clip.
	/// </summary>
	private float _listenTime = 1f;		// 듣기 진행 시간
	private float _nowTime;				// 현재 진행 시간
	private float _fill;				// 채워지는 인수: 듣기 라벨이 자연스럽게 소멸/나타남
	/// <summary>
	/// Layout: [0] the sentence, [1] the distractor string, [2..4] the three translations in
	/// shuffled order.
	/// </summary>
	private ArrayList _arrListData;		// sequence로 보내기 위한 ArrayList
#endregion
	
#region # 변수: 공통). MP3 체크
	/// <summary>
	/// Read by OnOpenFinished and playGaming to choose which sequence to continue with after a
	/// replay.
	/// </summary>
	private string _strFunctionKey;											// 함수 체크
	/// <summary>
	/// The index read from PlayerPrefs before the search overwrites it. It is restored when
	/// returning from the tutorial.
	/// </summary>
	private int _saveTutorialToGameListnumber;								// 튜토리얼 종료 후 가야하는 문제 번호
	private string[] _arrS02Label;											// seq02 라벨 모음
	private ArrayList _arrS02LabelState;									// seq02 라벨 상태
	private string _strFileName;											// 파일 이름
	private string _strFullPath;											// 파일 풀 Path
	/// <summary>
	/// Set in initGameData when a pending sentence is found. OnOpenFinished clears it after showing
	/// the ReadyGo prefab once.
	/// </summary>
	private bool _isReadyGo;											// 레이디 고 한개만 실행
	/// <summary>
	/// Set just before the round's first Open, so OnOpenFinished can tell the first open of a round
	/// from a replay.
	/// </summary>
	private bool _isGameDataSetting;									// 받아 올 데이터 실행 체크
	private string _strReadyGoNum;										// 레이디 고 데이터
	private string _chapterName;											// 챕터 네임
#endregion

	/// <summary>
	/// Comes from Rule.GoodsLevel and multiplies the per-word time in GameDataSetting.
	/// </summary>
	public static float fDifficulty;	// 문제수준
	/// <summary>
	/// Set only by initGameDataRestart. It makes a mission list with every entry passed leave for
	/// the chapter list.
	/// </summary>
	private bool missionRestart = false;
	private ArrayList arrListHashDataListAll; //DB전체 리스트
	/// <summary>
	/// Size of the played list. It is shown as the total chapter number, and stored minus one as
	/// the step bar count.
	/// </summary>
	private int iTotalListTmpCount;	// 리스트의 임시 총 개수
	private CommonFunction _commonfunction = new CommonFunction();
	/// <summary>
	/// Created in Start, started for each round in GameDataSetting and stopped in OnDestroy.
	/// </summary>
	public static StudyRunTimeCalculator RunTimer;

	#region 시작
	/// <summary>
	/// The event subscriptions here come before initGameData starts, because that coroutine ends by
	/// opening the MP3 and may spawn the ReadyGo prefab.
	/// </summary>
	void Start ()
	{
		//채널변경
		BattleSocketManager.ChangeChannelState(SessionStateType.LEARNING);
		
		RunTimer = new StudyRunTimeCalculator();
		
		SoundManager.PlaySound(Sound.BGM_STU_DT, true);
		// Static event, so it is removed again in OnDestroy.
		ReadyGoInit.ReadyGoEnd += ReadyGoEnd;
		MP3Player.OnPlayError += OnPlayError;

		sequence_01.SetActive(false);
		sequence_02.SetActive(false);
		sequence_03.SetActive(false);
		PlayerPrefs.SetString("DICT_GAME_MODE", "GAME");
		if("".Equals(PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER"))) {
			PlayerPrefs.SetInt("DICT_DATA_LIST_NUMBER", 0);
		}
		
		PlayerPrefs.SetString("DICT_TIMEOVER_TRYAGAIN", "N");

		MissionYN = "N";
		// Any mission_seq other than "0" turns on mission mode. That mode sends mission_seq in the
		// request, filters entries by pass_yn and labels the round BASIC.
		mission_seq = ValueManager.getInstance.hashValue["mission_seq"].ToString();
		if (!mission_seq.Equals("0")) {
			MissionYN = "Y";
		}

		StartCoroutine("initGameData");
	}
	#endregion

	#region # 듣기
	/// <summary>
	/// First listening pass. It lowers the BGM to 0 over 0.6 s, pauses the gauge, plays the MP3 and
	/// drains the fill from 1 to 0 over _listenTime. Then it restores the volume, restarts the
	/// gauge, hides the panel and gives _arrListData to sequence_01.
	/// </summary>
	private IEnumerator ListingGauage() {
		AudioSource source = SoundManager.StoredAudioSource[Sound.BGM_STU_DT.Name()] as AudioSource;
		if (source != null) {
			SoundManager.TweenVolumeTo(source, 0f, 0.6f);
		}
		TimeGauage.SendMessage("PauseTimeGauage");
		_nowTime = 0.0f;
		Study_TimeGauage_Manager.isItemState = false;

		// MP3 어차피 이걸로 진행 할 꺼
		MP3Player.Play();
		
		// GUI_Bouuncy
		// 백그라운드 GUI 통통통 튀는
		int iItweenRunningTime = 0;
		while (_nowTime < _listenTime) {
			// With a 4 s clip, the fill is 0.75 at 1 s and 0.5 at 2 s.
			_fill = Mathf.Lerp(1f, 0f, _nowTime / _listenTime);
			_nowTime += Time.deltaTime;
			
			// Punch k fires once _nowTime reaches 0.5·k, at most one per frame. The first fires on
			// the first frame, then about one every half second.
			if ((float)iItweenRunningTime * (0.5f) <= _nowTime) {
				iTween.PunchScale(BG, iTween.Hash("x", 0.06, "y", 0.06, "time", 0.5f));
				iItweenRunningTime++;
			}
			
			this.gameObject.transform.GetComponent<UISprite>().fillAmount = _fill;
			yield return null;
		}

		if (source != null) {
			SoundManager.TweenVolumeTo(source, 1f, 0.6f);
		}
		this.gameObject.transform.GetComponent<UISprite>().fillAmount = 0;
		StopAllCoroutines();
		TimeGauage.SendMessage("ReStartTimeGauage");
		TimeGauage.SendMessage("StartTimeGauage");
		Study_TimeGauage_Manager.isItemState = true;
		// Hides the panel first, then resets the fill to 1, so the next time the panel is shown it
		// starts full.
		this.gameObject.transform.parent.gameObject.SetActive(false);
		
		_nowTime = 0;
		this.gameObject.transform.GetComponent<UISprite>().fillAmount = 1f;
		sequence_01.SetActive(true);
		sequence_01.SendMessage("InitData", _arrListData);
	}
	#endregion
	
	#region # seq01: 전체 시퀀스

	/// <summary>
	/// The replay openers set the key, subscribe and open. OnOpenFinished then runs playGaming,
	/// which dispatches on the key.
	/// </summary>
	private void mp3PlaySequence01Regame() {
		_strFunctionKey = "mp3PlaySequence01Regame";
		
		// The handler unsubscribes after one call, so every Open needs its own subscription.
		MP3Player.OnOpenFinished += OnOpenFinished;
		MP3Player.Open(_strFullPath);
	}
	
	#endregion
	
	#region # seq02. 부분 시퀀스

	private void mp3PlaySequence02() {
		_strFunctionKey = "mp3PlaySequence02";

		MP3Player.OnOpenFinished += OnOpenFinished;
		MP3Player.Open(_strFullPath);
	}
	
	private void mp3PlaySequence02Regame() {
		_strFunctionKey = "mp3PlaySequence02Regame";
	
		MP3Player.OnOpenFinished += OnOpenFinished;
		MP3Player.Open(_strFullPath);
	}
	
	#endregion
	
	#region # seq03. 부분 시퀀스
	
	private void mp3PlaySequence03() {

		_strFunctionKey = "mp3PlaySequence03";

		// When this flag is "Y", it is cleared and sequence 3 starts straight away, with no audio
		// replay.
		if ("Y".Equals(PlayerPrefs.GetString("DICT_SE01_ONELIFE"))) {
			PlayerPrefs.SetString("DICT_SE01_ONELIFE", "N");
			PlaySeq03();
			this.gameObject.transform.parent.gameObject.SetActive(false);
		} else {
			MP3Player.OnOpenFinished += OnOpenFinished;
			MP3Player.Open(_strFullPath);
		}
	}
	
	private void mp3PlaySequence03Regame() {
		MP3Player.OnOpenFinished += OnOpenFinished;
		MP3Player.Open(_strFullPath);
		_strFunctionKey = "mp3PlaySequence03Regame";
	}
	
	/// <summary>
	/// Same ducking and fill animation as ListingGauage, but afterwards it dispatches on
	/// _strFunctionKey to a PlaySeq method.
	/// </summary>
	private IEnumerator playGaming() {
		AudioSource source = SoundManager.StoredAudioSource[Sound.BGM_STU_DT.Name()] as AudioSource;
		if (source != null) {
			SoundManager.TweenVolumeTo(source, 0f, 0.6f);
		}
		TimeGauage.SendMessage("PauseTimeGauage");
		Study_TimeGauage_Manager.isItemState = false;

		_nowTime = 0.0f;
		#region # MP3 실행
		MP3Player.Play();
		#endregion
		
		// GUI_Bouuncy
		// 백그라운드 GUI 통통통 튀는
		int iItweenRunningTime = 0;
		while (_nowTime < _listenTime) {
			_fill = Mathf.Lerp(1f, 0f, _nowTime / _listenTime);
			_nowTime += Time.deltaTime;
			
			if ((float)iItweenRunningTime * (0.5f) <= _nowTime) {
				iTween.PunchScale(BG, iTween.Hash("x", 0.06, "y", 0.06, "time", 0.5f));
				iItweenRunningTime++;
			}
			
			this.gameObject.transform.GetComponent<UISprite>().fillAmount = _fill;
			yield return null;
		}

		if (source != null) {
			SoundManager.TweenVolumeTo(source, 1f, 0.6f);
		}
		this.gameObject.transform.GetComponent<UISprite>().fillAmount = 0f;
		StopAllCoroutines();
		Study_TimeGauage_Manager.isItemState = true;
		if (_strFunctionKey == "mp3PlaySequence01Regame") {
			PlaySeq01Re();
		} else if (_strFunctionKey == "mp3PlaySequence02") {
			PlaySeq02();
		} else if (_strFunctionKey == "mp3PlaySequence02Regame") {
			PlaySeq02Re();
		} else if (_strFunctionKey == "mp3PlaySequence03") {
			PlaySeq03();
		} else if (_strFunctionKey == "mp3PlaySequence03Regame") {
			PlaySeq03Re();
		}
		this.gameObject.transform.parent.gameObject.SetActive(false);
		this.gameObject.transform.GetComponent<UISprite>().fillAmount = 1f;
		// Unlike ListingGauage, this sends no ReStartTimeGauage before StartTimeGauage.
		TimeGauage.SendMessage("StartTimeGauage");
	}
	
	/// <summary>
	/// Reactivates sequence_01 and asks it to rebuild its three label objects. It sends no new
	/// InitData.
	/// </summary>
	private void PlaySeq01Re() {
		sequence_01.SetActive(true);
		
		sequence_01.SendMessage("makeLabelObject1");		
		sequence_01.SendMessage("makeLabelObject2");		
		sequence_01.SendMessage("makeLabelObject3");		
	}
	
	private void PlaySeq02() {
		sequence_02.SetActive(true);
		sequence_02.SendMessage("InitData", _arrListData);
	}

	private void PlaySeq02Re() {
	}
	
	/// <summary>
	/// Gives sequence 3 the sound path and clears its old labels. The label state and labels from
	/// sequence 2 are sent before InitData.
	/// </summary>
	private void PlaySeq03() {
		sequence_03.SetActive(true);
		sequence_03.GetComponent<Dict_Sequence03_Setting>().SetSoundPath(_strFullPath);
		sequence_03.SendMessage("DeleteLabelObject");
		sequence_03.SendMessage("set_label_state", _arrS02LabelState);
		sequence_03.SendMessage("set_label", _arrS02Label);
		sequence_03.SendMessage("InitData");
	}

	private void PlaySeq03Re() {
	}

	/// <summary>
	/// Keeps the sender's list itself, not a copy, so later changes by the sender show here.
	/// </summary>
	private void SE02_labelState(ArrayList arr) {
		_arrS02LabelState = new ArrayList();
		_arrS02LabelState = arr;
	}

	/// <summary>
	/// Starts the sequence 3 path right away, so SE02_labelState must arrive first for PlaySeq03 to
	/// forward the state.
	/// </summary>
	private void SE02_label(string[] arr) {
		_arrS02Label = arr;
		mp3PlaySequence03();
	}
	#endregion

	#region # MP3 세팅 및 체크

	/// <summary>
	/// Resets the index to 0 and clears sentence_code, so the search picks the first pending entry
	/// again.
	/// </summary>
	public void initGameDataRestart() {            
		missionRestart = true;
		PlayerPrefs.SetInt("DICT_DATA_LIST_NUMBER", 0);
		ValueManager.getInstance.hashValue["sentence_code"] = "";
		StartCoroutine("initGameData");
	}
	
	/// <summary>
	/// Requests "tp4007" with goods, chapter and country codes, plus mission_seq in mission mode.
	/// It then selects the current sentence and calls GameDataSetting.
	/// </summary>
	private IEnumerator initGameData() {
		StartCoroutine("StartIndicator");

		Hashtable hashData = new Hashtable();
		hashData.Add("goods_code", ValueManager.getInstance.hashValue["goods_code"].ToString());
		hashData.Add("chapter_code", ValueManager.getInstance.hashValue["chapter_code"].ToString());
		hashData.Add("country_code", ValueManager.getInstance.OnCountryCode);

		if (MissionYN.Equals("Y")) {
			hashData.Add("mission_seq", mission_seq);
		}

		WWW www = WWWFactory.create("tp4007", hashData);
		WWWRetry wwwRetry = new WWWRetry(www, "tp4007", hashData);
		yield return StartCoroutine(WWWFactory.isResult(wwwRetry));
		// WWWRetry may reissue the request, so the final WWW is taken from it.
		www = wwwRetry.WWW;

		if (!string.IsNullOrEmpty(www.error)) {
			StartCoroutine("StopIndicator");
			throw new Exception(www.error);
		}

		// parse the string into a big hashtable
		Hashtable hashResult = JSonUtils.JSONStringToHashtable(www.text);
		StartCoroutine("StopIndicator");

		// "0000" means success. Any other code shows an error popup and loads the tutorial scene.
		if (hashResult["result_code"].ToString() == "0000") {
			arrListHashDataList = new ArrayList();
			// The full list is kept for distractors whatever the mission filtering does.
			arrListHashDataListAll = hashResult["list"] as ArrayList;
			
			if (MissionYN.Equals("Y")) {
				ArrayList tArrayList = new ArrayList();
				tArrayList = hashResult["list"] as ArrayList;
				
				for (int i=0;i<tArrayList.Count;i++) {
					Hashtable htdata = tArrayList[i] as Hashtable;

					// An entry without pass_yn counts as "N", that is, not passed.
					if (ExtensionMethods.getObject(htdata, "pass_yn", "N").ToString().Equals("N")) {
						arrListHashDataList.Add(htdata);
					}
				}
				
				// When every mission entry has passed, missionClear is set and the whole list is
				// played.
				if (arrListHashDataList.Count == 0) {
					if (missionRestart.Equals(true)) {
						StopAllCoroutines();
						CommonFunction.MissionChapterListGo();
						yield return null;
					}
					missionClear = true;
					arrListHashDataList = new ArrayList();
					arrListHashDataList = hashResult["list"] as ArrayList;
				}
			} else {
				arrListHashDataList = hashResult["list"] as ArrayList;
			}

			iTotalListCount = arrListHashDataListAll.Count;
			iTotalListTmpCount = arrListHashDataList.Count;
			// For example, 10 entries store 9.
			PlayerPrefs.SetInt("DICT_DATA_LIST_TOTAL_COUNT", iTotalListTmpCount - 1); //Total List Count (Step Bar Set)
			
			// goods_level defaults to "C" when goods_info or goods_level is missing. char.Parse
			// needs a string of exactly one character.
			fDifficulty = Rule.GoodsLevel(char.Parse(ExtensionMethods.getObject(ExtensionMethods.getObject(hashResult, "goods_info", new Hashtable()) as Hashtable, "goods_level", "C").ToString()));
			
			Hashtable dt_chapter = new Hashtable();
			dt_chapter = hashResult["chapter_info"] as Hashtable;
			
			// Mission mode always shows "1" on the ReadyGo label and leaves the chapter name
			// unset.
			_strReadyGoNum = "1";
			if (MissionYN.Equals("N")) {
				_strReadyGoNum = ExtensionMethods.getObject(dt_chapter, "chapter_number", "1").ToString();
				_chapterName = ExtensionMethods.getObject(dt_chapter, "chapter_name", "").ToString();
			}
			
			_saveTutorialToGameListnumber = PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER");
			// -1 marks "nothing found" for the search below.
			PlayerPrefs.SetInt("DICT_DATA_LIST_NUMBER", - 1);
			
			// With no sentence_code requested, it takes the first entry with pass_yn "N" (mission)
			// or complete_yn "N". For example, complete_yn Y,Y,N gives 2. With a sentence_code, it
			// takes the entry whose chap_sent_cd matches.
			for (int i = 0; i < iTotalListTmpCount; i++) {
				Hashtable dt = arrListHashDataList[i] as Hashtable;

				if ("".Equals(ValueManager.getInstance.hashValue["sentence_code"].ToString())) { 
					if (MissionYN.Equals("Y")) {
						if ("N".Equals(ExtensionMethods.getObject(dt, "pass_yn", "N").ToString())) {                                        
							PlayerPrefs.SetInt("DICT_DATA_LIST_NUMBER", i);
							break;
						}
					} else {
						if ("N".Equals(dt["complete_yn"].ToString())) {
							PlayerPrefs.SetInt("DICT_DATA_LIST_NUMBER", i);
							break;
						}
					}
				} else {
					if (dt["chap_sent_cd"].ToString().Equals(ValueManager.getInstance.hashValue["sentence_code"].ToString())) {
						PlayerPrefs.SetInt("DICT_DATA_LIST_NUMBER", i);
						break;
					}
				}
			}
	
			if (arrListHashDataList.Count == 0) {
				// The popup's OK calls GotoLibrary by message name.
				OnShowPopup("COM_MSG_CONTENTS_ERROR");
			} else {
				// Coming back from the tutorial, the saved index replaces the search result.
				if ("Y".Equals(PlayerPrefs.GetString("DICT_TUTO_STATE"))) {
					PlayerPrefs.SetString("DICT_TUTO_STATE", "N");
					PlayerPrefs.SetInt("DICT_DATA_LIST_NUMBER", _saveTutorialToGameListnumber);
				}
					
				// When nothing is found, the round starts at 0 without setting _isReadyGo, so no
				// intro is spawned from here.
				if (PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER") == -1) {
					PlayerPrefs.SetInt("DICT_DATA_LIST_NUMBER", 0);
					GameDataSetting();
				} else {
					_isReadyGo = true;
					GameDataSetting();
				}
			}                        
		} else {
			showErrorPopup(hashResult["result_code"].ToString());
			if (SceneManager.getInstance() != null) {
				SceneManager.getInstance().LoadScene(Scene.SC_DT_TUT.Attribute(), true);
			}
		}
	}

	void OnShowPopup(string msg) {
		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController",
			"Event_OK_Target", this.gameObject,
			"Event_OK_Message", "GotoLibrary",
			"Set_Label", msg
		));
	}
	
	private void GotoLibrary() {
		if (SceneManager.getInstance() != null) {
			SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute(), false);
		}
	}

	/// <summary>
	/// Builds one round from the entry at DICT_DATA_LIST_NUMBER, which must be a valid index into
	/// arrListHashDataList.
	/// </summary>
	private void GameDataSetting() {
		ComboManager.getInstance.Init();

		// MP3 본 게임전, 튜토리얼 전.
		MP3Player.OnOpenFinished -= OnOpenFinished;
		RunTimer.Start();
		
		// 각 초기화
		fDictSe01TotTimes = 0;
		fDictSe02TotTimes = 0;
		fDictSe03TotTimes = 0;
		fDictSe01RemainTime = 0;
		fDictSe02RemainTime = 0;
		fDictSe03RemainTime = 0;
		StopAllCoroutines();
		TimeGauage.SendMessage("ReStartTimeGauage");
		TimeGauage.SendMessage("PauseTimeGauage");

		// Player Pref.
		PlayerPrefs.SetInt("DICT_SE01_SE02_CLICK_COUNT", 0);
		PlayerPrefs.SetInt("DICT_SE03_CLICK_COUNT", 0);
		PlayerPrefs.SetInt("DICT_SE03_SPELL_COUNT", 0);
		PlayerPrefs.SetString("DICT_CHAPTER_SEND_CODE", "");
		
		htNowData = arrListHashDataList[PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER")] as System.Collections.Hashtable;

		#region # stateSet 세팅 및 생성
		// Handed to Study_TimeGauage_Manager as a static, so the gauge labels show this round.
		Hashtable htLabelSetData = new Hashtable();
		htLabelSetData["GameName"] = "Dictation";
		htLabelSetData["NowChapterNumber"] = PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER") + 1;
		htLabelSetData["TotalChapterNumber"] = this.iTotalListTmpCount;
		htLabelSetData["ChapterName"] = ValueManager.getInstance.hashValue["goods_name"].ToString();

		// The time formula below reads DICTATION_MODE directly and does not follow this mission
		// override.
		if (MissionYN.Equals("Y")) {
			htLabelSetData["GameMode"] = "BASIC";
		} else {
			if ("BASIC".Equals(PlayerPrefs.GetString("DICTATION_MODE"))) {
				htLabelSetData["GameMode"] = "BASIC";
			} else {
				htLabelSetData["GameMode"] = "EXPERT";
			}
		}                        
		htLabelSetData["chapter_code"] = ValueManager.getInstance.hashValue["chapter_code"].ToString();
		htLabelSetData["chap_serv_type"] = "DI";
		htLabelSetData["goods_code"] = ValueManager.getInstance.hashValue["goods_code"].ToString();
		htLabelSetData["chap_sent_cd"] = htNowData["chap_sent_cd"].ToString();
		
		Study_TimeGauage_Manager.ht_label_setting = htLabelSetData;
		#endregion
		
		string sText = htNowData["eng_sentence"].ToString();
		string sText2 = htNowData["l_trans_sent_kr"].ToString();
		if (Language.Arabic.ToString().Equals(PlayerPrefs.GetString("Language"))) {
			sText2 = ExtensionMethods.ConvertToArabic(htNowData["l_trans_sent_kr"].ToString());
		}

		// Runs of spaces are collapsed before splitting, so "I  am  here" counts as 3 words.
		sText = System.Text.RegularExpressions.Regex.Replace(sText.Trim(), @"[ ]{2,}", @" ");
		string[] aSplitString = sText.Split(' ');
		int iSplitStringCount = aSplitString.Length;
		Study_TimeGauage_Manager.isItemState = false;

		Study_TimeGauage_Manager.fNowTime = 0.01f;
		Study_TimeGauage_Manager.iLifeCount = 3;		// 하트 수
		
		// BASIC: 1.5 + words·0.6·difficulty, for example 5 words at difficulty 1 gives 4.5.
		// Otherwise 1 + words·0.5·difficulty gives 3.5. The base value is the floor.
		if ("BASIC".Equals(PlayerPrefs.GetString("DICTATION_MODE"))) {
			if ((1.5f + (float)iSplitStringCount * 0.6f * fDifficulty) < 1.5f) {
				Study_TimeGauage_Manager.fTotalTime = 1.5f;
			} else {
				Study_TimeGauage_Manager.fTotalTime = 1.5f + (float)iSplitStringCount * 0.6f * fDifficulty;
			}
		} else {
			if ((1f + (float)iSplitStringCount * 0.5f * fDifficulty) < 1f) {
				Study_TimeGauage_Manager.fTotalTime = 1f;
			} else {
				Study_TimeGauage_Manager.fTotalTime = 1f + (float)iSplitStringCount * 0.5f * fDifficulty;
			}
		}
		
		fDictSe01TotTimes = Study_TimeGauage_Manager.fTotalTime * 1000;

		List<int> arrShuffle = new List<int>();
		HashSet<int> uniqueRandoms = new HashSet<int>();
		// Stops once every index from 0 to iTotalListCount-1 has been drawn, so the set ends up
		// holding each index once.
		while (uniqueRandoms.Count < Dict_sound_progress.iTotalListCount) {
			uniqueRandoms.Add(UnityEngine.Random.Range(0, Dict_sound_progress.iTotalListCount));
		}
		arrShuffle = new List<int>(uniqueRandoms);
		
		// Removes the value equal to the current list number, so the current entry is not used as
		// its own distractor.
		for (int i=0; i<Dict_sound_progress.iTotalListCount; i++) {
			if (arrShuffle[i] == PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER")) {
				arrShuffle.RemoveAt(i);
				break;
			}
		}
		
		ArrayList arrSentence = new ArrayList();
		ArrayList arrSentence2 = new ArrayList();
		if (arrShuffle.Count >= 0) {
			for (int i = 0; i < arrShuffle.Count; i++) {
				// Indexes the full list, not the filtered one.
				Hashtable dt01 = arrListHashDataListAll[arrShuffle[i]] as Hashtable;
				arrSentence.Add(dt01["eng_sentence"].ToString());
				if (Language.Arabic.ToString().Equals(PlayerPrefs.GetString("Language"))) {
					arrSentence2.Add(ExtensionMethods.ConvertToArabic(dt01["l_trans_sent_kr"].ToString()));
				} else {
					arrSentence2.Add(dt01["l_trans_sent_kr"].ToString());
				}
			}                  
		}
		
		// Drops translations equal to the correct one, so choices don't repeat the answer.
		for (int i = 0; i < arrSentence2.Count; i++) {
			if (sText2.Equals(arrSentence2[i])) {
				arrSentence2.RemoveAt(i);
			}
		}
		
		// [0] is the correct translation. With no other translations it is repeated, and with one
		// other that one fills both remaining slots.
		ArrayList arrData = new ArrayList();
		arrData.Add(sText2);
		if (arrSentence2.Count == 0) {
			arrData.Add(sText2);
			arrData.Add(sText2);
		} else if (arrSentence2.Count == 1) {
			arrData.Add(arrSentence2[0].ToString());
			arrData.Add(arrSentence2[0].ToString());
		} else {
			arrData.Add(arrSentence2[0].ToString());
			arrData.Add(arrSentence2[1].ToString());
		}
	
		List<int> arrShuffle2 = new List<int>();
		// arrData is copied in the order of this permutation. DICT_CORRECT_NUMBER keeps the
		// 1-based slot of the last match: [2,0,1] gives 2, and three identical choices give 3.
		arrShuffle2 = RandThree();
		
		_arrListData = new ArrayList();
		_arrListData.Add(sText);
		
		// With at most two other sentences, the first is repeated twice, or left empty when the
		// full list has one entry. Otherwise the first three are joined with spaces.
		if (arrSentence.Count <= 2) {
			string sTest = "";
			if(iTotalListCount != 1)
				sTest = arrSentence[0].ToString() + " " + arrSentence[0].ToString();
			
			_arrListData.Add(sTest);
		} else {            
			string sTest = arrSentence[0].ToString() + " " + arrSentence[1].ToString() + " " + arrSentence[2].ToString();
				_arrListData.Add(sTest);
		}
		
		int iCount = arrData.Count;
		for (int i = 0; i < iCount; i++) {
			_arrListData.Add(arrData[arrShuffle2[i]].ToString());
			if (arrData[arrShuffle2[i]].ToString() == sText2) {
				PlayerPrefs.SetInt("DICT_CORRECT_NUMBER", i + 1);
			}
		}
		PlayerPrefs.SetString("DICT_CHAPTER_SEND_CODE", htNowData["chap_sent_cd"].ToString());
		
		_strFileName = Path.GetFileName(htNowData["sound_nm"].ToString());
		// contentsRootPath + goods_code + separator + the file name part of sound_nm.
		_strFullPath = Consts.contentsRootPath + ValueManager.getInstance.hashValue["goods_code"].ToString() + Path.DirectorySeparatorChar + _strFileName;
		// Set before Open, so OnOpenFinished treats this open as the round's first.
		_isGameDataSetting = true;
		StopAllCoroutines();
		TimeGauage.SendMessage("ReStartTimeGauage");
		TimeGauage.SendMessage("PauseTimeGauage");
		Study_TimeGauage_Manager.fNowTime = 0.01f;

		// A missing file requests the library scene.
		if (!File.Exists(_strFullPath)) {
			if (SceneManager.getInstance() != null) {
				SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute(), true);
			}
		}

		MP3Player.OnOpenFinished += OnOpenFinished;
		MP3Player.Open(_strFullPath);
	}

	/// <summary>
	/// Once the intro finishes, the first listening pass begins.
	/// </summary>
	private void ReadyGoEnd(object sender, EventArgs e) {
		StartCoroutine("ListingGauage");
	}
	#endregion

	#region # MP3 로딩 및 재생 에러시 처리

	/// <summary>
	/// Unsubscribes first, so a single error shows only one popup.
	/// </summary>
	private void OnPlayError(object sender, EventArgs e) {
		MP3Player.OnPlayError -= OnPlayError;
		OnShowPopupSound("COM_MSG_MP3_ERROR");
	}
		
	private void OnShowPopupSound(string msg) {
		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController",
			"Event_OK_Target", gameObject,
			"Event_OK_Message", "OnSoundErrorNextPlay",
			"Set_Label", msg
		));
	}
	
	private void OnSoundErrorNextPlay() {
		StartCoroutine(initErrorReportSend());
	}
	
	/// <summary>
	/// Reports "tp4030" with division "S" and an empty sentence code, then loads the library scene.
	/// </summary>
	private IEnumerator initErrorReportSend() {
		Hashtable httpData = new Hashtable();
		httpData.Add("goods_code", ExtensionMethods.getObject(ValueManager.getInstance.hashValue, "goods_code", "").ToString());
		httpData.Add("chapter_code", ExtensionMethods.getObject(ValueManager.getInstance.hashValue, "chapter_code", "").ToString());
		httpData.Add("chap_serv_type", "DI");
		httpData.Add("chap_sent_cd", "");
		httpData.Add("division", "S");
		httpData.Add("report_content", "MP3 Not found.");

		WWW www = WWWFactory.create("tp4030", httpData);
		WWWRetry wwwRetry = new WWWRetry(www, "tp4030", httpData);
		yield return StartCoroutine(WWWFactory.isResult(wwwRetry));
		www = wwwRetry.WWW;

		if (!string.IsNullOrEmpty(www.error)) {
			throw new Exception(www.error);
		}
		
		if (SceneManager.getInstance() != null) {
			SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute(), false);
		}
	}
	
	/// <summary>
	/// Unsubscribes itself and takes the clip length as the listening time. The round's first open
	/// goes to ReadyGo or ListingGauage, and later opens dispatch on _strFunctionKey.
	/// </summary>
	private void OnOpenFinished(object sender, EventArgs e) {
		MP3Player.OnOpenFinished -= OnOpenFinished;
		
		_listenTime = MP3Player.Length;
		Study_TimeGauage_Manager.isItemState = true;
		
		if (_isGameDataSetting) {
			_isGameDataSetting = false;
			
			if (_isReadyGo) {
				_isReadyGo = false;
				ReadyGoEvent = Instantiate(Resources.Load("Prefabs/ReadyGo")) as GameObject;
				ReadyGoEvent.GetComponent<ReadyGoInit>().setLabel (_strReadyGoNum , _chapterName);
			} else if (!_isReadyGo) {
				StartCoroutine("ListingGauage");
			}
		} else if (!_isGameDataSetting) {
			if (_strFunctionKey == "mp3PlaySequence01Regame") {
				StartCoroutine(playGaming());
			} else if (_strFunctionKey == "mp3PlaySequence02") {
				StartCoroutine(playGaming());
			} else if (_strFunctionKey == "mp3PlaySequence02Regame") {
				StartCoroutine(playGaming());
			}  else if (_strFunctionKey == "mp3PlaySequence03") {
				// "N" replays the audio first. Any other value resets the flag and shows sequence
				// 3 straight away.
				if ("N".Equals(PlayerPrefs.GetString("DICT_SE01_ONELIFE"))) {
					StartCoroutine(playGaming());
				} else {
					PlayerPrefs.SetString("DICT_SE01_ONELIFE", "N");
					PlaySeq03();
				}
			} else if (_strFunctionKey == "mp3PlaySequence03Regame") {
				StartCoroutine(playGaming());
			}
		}
	}
	#endregion
	
	#region # 게임게임에 사용되는 함수모음

	/// <summary>
	/// 0,1,2에 대해 임의의 순서대로 정렬
	/// </summary>
	List<int> RandThree() {
		List<int> list = new List<int>();
		
		for(int i=0; i<3; i++) {
			list.Add(i);
		}
		// Fisher–Yates shuffle. r.Next(i+1) returns 0..i, so all six orders of 0, 1, 2 can occur.
		for(int i=list.Count-1; i>0; i--){
			int randomIndex = r.Next(i+1);
			int temp = list[i];
			list[i] = list[randomIndex];
			list[randomIndex] = temp;
		}
		return list;
	}
	#endregion

	#region # 각 팝업들

	/// <summary>
	/// Read in Start. "0" means not a mission.
	/// </summary>
	private string mission_seq = "";

	private void StartIndicator() {
		LoadingManager.IndicatorStart(LoadingManager.Hash(
			"Controller_Name", "Prefabs/LoadingIndicatorController"
		));
	}

	private void StopIndicator() {
		LoadingManager.IndicatorStop();
	}
	
	private void showErrorPopup(string msg) {
		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController",
			"Sprite_OK", "COMMON_00_SD/btn_greenh106_bg",
			"Sprite_BG", "Bg_01_SD/img_popup_type03",
			"Set_Label", msg
		));
	}
	#endregion

	#region # 파괴자

	/// <summary>
	/// Removes the handlers from the static events so the destroyed instance isn't called, stops
	/// the timer and MP3, and sets the channel back to NONE.
	/// </summary>
	void OnDestroy() {
		MP3Player.OnPlayError -= OnPlayError;
		RunTimer.Stop();
		BattleSocketManager.ChangeChannelState(SessionStateType.NONE);
		ReadyGoInit.ReadyGoEnd-=ReadyGoEnd;
		MP3Player.OnOpenFinished -= OnOpenFinished;
		StopAllCoroutines();
		MP3Player.Stop();
	}
	#endregion

	/// <summary>
	/// Shared by every instance for RandThree.
	/// </summary>
	private static System.Random r = new System.Random();

	/// <summary>
	/// Static. Start sets it from mission_seq.
	/// </summary>
	public static string MissionYN = "N";
	/// <summary>
	/// Static. Set when every mission entry has passed and not reset in this class.
	/// </summary>
	public static bool missionClear = false;
}
