/*
 * Runs a three-round timed vocabulary game scene. Start loads the chapter's words with request
 * tp4018, may restore a saved session, and spawns a RoundGo prefab whose RoundGoEvent starts each
 * round. OnStudtyInit picks the next word and hands it to the SpeedVocaRound1, 2 or 3 component on
 * the same object; correct answers and bomb explosions both lead back into OnStudtyInit. Missed
 * words are queued by index and replayed at the end of a pass, each miss raises the word's bomb
 * state, and words left at BOMB_4 after round 2 form round 3. State is shared through static
 * fields of Study_TimeGauage_Manager and GameScore_Multiscreen, and play ends in initScore, which
 * posts the result and shows a clear or try-again screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using com.timecontents.tp.client;
using Pathfinding.Serialization.JsonFx;
using UnityEngine;

public class SpeedVocaManager : MonoBehaviour
{
	/// <summary>
	/// Receives gauge commands by SendMessage (ReStartTimeGauage, PauseTimeGauage, StartTimeGauage,
	/// MinusTimeGauage, LifeSpriteChange) and holds the Study_TimeGauage_Manager whose sprite fill
	/// amount feeds the final gauge score.
	/// </summary>
	public GameObject TimeGauge;

	/// <summary>
	/// Its UILabel is cleared each time OnStudtyInit starts a new word.
	/// </summary>
	public GameObject TopLabel;

	public GameObject SelectView;

	/// <summary>
	/// Carries the SpeedVocaBombAnimationSetting that raises OnBombExplosion and is stopped on
	/// every answer, explosion, round change and shutdown.
	/// </summary>
	public GameObject BombAnimation;

	/// <summary>
	/// Carries a SpeedVocaWordCountGroupManager: OnInit sets the count for the current pass,
	/// OnWordCountDegree lowers it on a correct answer, and GetRemainWordCount is written into save
	/// data.
	/// </summary>
	public GameObject WordCount;

	/// <summary>
	/// Values start at 1 so that casting the round to int yields the icon_mission_num sprite
	/// suffix, 1 to 3.
	/// </summary>
	public enum Round
	{
		ROUND_1 = 1,
		ROUND_2,
		ROUND_3
	}

	/// <summary>
	/// Ordered stages; OnIncorrectSetting advances a word with ++ and stops at BOMB_4, and words
	/// still at BOMB_4 after round 2 are the ones played again in round 3.
	/// </summary>
	public enum BombState
	{
		BOMB_1,
		BOMB_2,
		BOMB_3,
		BOMB_4
	}

	public UISprite RoundNumberSprite;

	/// <summary>
	/// Index of the word in play: into _wordList during rounds 1 and 2, and into _round3WordList
	/// during round 3.
	/// </summary>
	private int _curIndex;

	private string _chapterSentCd;

	/// <summary>
	/// Set when the time gauge runs out; while it is set OnStudtyInit starts nothing, and initScore
	/// reports a gauge of 0 with complete_yn N.
	/// </summary>
	private bool _isTryagain;

	private GameObject _roundGo;

	/// <summary>
	/// Raw word entries from the server; its count is the word_count sent with the score and the
	/// size the counter is reset to between rounds 1 and 2.
	/// </summary>
	private ArrayList _dataList;

	/// <summary>
	/// Whole parsed response of the first load, kept so chapter_info and resume_data can be read
	/// again after the resume popup is answered.
	/// </summary>
	private Hashtable _outputData;

	private List<SpeedVocaWordInfo> _wordList;

	private List<SpeedVocaWordInfo> _round3WordList;

	/// <summary>
	/// Indices of missed words waiting to be replayed in the current pass; OnIncorrectSetting adds
	/// each index at most once and OnStudtyInit takes them from the front.
	/// </summary>
	private List<int> _wordIncorrectAnswerIndex;

	/// <summary>
	/// Copy of the missed indices that goes into save data; it is refreshed from
	/// _wordIncorrectAnswerIndex before the front index is removed, so a saved session still lists
	/// the word being replayed.
	/// </summary>
	private List<int> _wordIncorrectAnswerIndexSave;

	private Round _currentRound;

	private SpeedVocaSaveData _saveInfo;

	private CommonFunction _commonfunction = new CommonFunction();

	/// <summary>
	/// Comma-joined chap_sent_cd values sent as chap_sent_cd_list with the score; for codes a, b
	/// and c it becomes "a,b,c" with no trailing comma.
	/// </summary>
	private string _chapSentCdList;

	private bool _isBGM2PlayState;

	private StudyRunTimeCalculator _runtime;

	/// <summary>
	/// Run time carried over from a resumed save, as a numeric string; it is added to this
	/// session's StudyRunTimeCalculator result when saving or scoring.
	/// </summary>
	private string _totalRunTime = "0";

	private GameObject _SaveObject;

	/// <summary>
	/// True between a pause and its exit; if the object is destroyed while it is true, OnDestroy
	/// saves the session instead of destroying the save connector.
	/// </summary>
	private bool _isSaveData;

	/// <summary>
	/// Set only by OnClickReplay and passed to SpeedVocaSaveDataConnect.OnSaveData together with
	/// the save payload.
	/// </summary>
	private bool _isReplayDontSaveData;

	private bool _isIncorrectListRemove;

	/// <summary>
	/// Added to every penalty in OnIncorrectSetting: -1 when the company option
	/// speed_voca_bomb_type is kid, turning penalties of 1, 2, 3 and 5 into 0, 1, 2 and 4, and 0
	/// otherwise.
	/// </summary>
	private float KidSecond = 0f;

	/// <summary>
	/// Static, so it outlives this object; Start resets it to N before reading mission_seq, and Y
	/// switches on mission handling in requests, round labels, saving, retry and the end screen.
	/// </summary>
	public static string MissionYN = "N";

	private string mission_seq = "";

	private bool missionRestart = false;

	private bool missionClear = false;

	/// <summary>
	/// _runtime has to exist before initGameData runs, because that coroutine starts it; handlers
	/// are added first so events raised during loading reach this object.
	/// </summary>
	private void Start()
	{
		BattleSocketManager.ChangeChannelState(SessionStateType.e_Game_Speed_Voca);
		// Separate object that sends the session on save; OnDestroy either hands it the data or
		// destroys it.
		_SaveObject = Instantiate(Resources.Load("Prefabs/SpeedVocaSaveDataConnect")) as GameObject;
		OnEventAdd();
		_runtime = new StudyRunTimeCalculator();
		MissionYN = "N";
		mission_seq = ValueManager.getInstance.hashValue["mission_seq"].ToString();
		// Any mission_seq other than "0" turns on mission mode.
		if (!mission_seq.Equals("0"))
		{
			MissionYN = "Y";
		}
		if (ValueManager.getInstance != null)
		{
			ValueManager.getInstance.hashValue["study_kind"] = "svoca";
		}
		if (ValueManager.getInstance.OnCompanyOption.getObject("speed_voca_bomb_type", "").ToString().Equals("kid"))
		{
			KidSecond = -1f;
		}
		else
		{
			KidSecond = 0f;
		}
		StartCoroutine(initGameData());
	}

	/// <summary>
	/// The events are static, so each handler stays attached after this object is gone unless
	/// OnDestroy removes it again.
	/// </summary>
	private void OnEventAdd()
	{
		Study_TimeGauage_Manager.OnClickReplay += OnClickReplay;
		Study_TimeGauage_Manager.OnClickHome += OnClickHome;
		Study_TimeGauage_Manager.OnClickList += OnClickList;
		Study_TimeGauage_Manager.OnClickTutorial += OnClickTutorial;
		Study_TimeGauage_Manager.OnClickPauseExit += OnClickPauseExit;
		Study_TimeGauage_Manager.OnClickPause += OnClickPause;
		Study_TimeGauage_Manager.TimeGauageOver += TimeGauageOver;
		Study_TryAgain_Manager.TryAgain_Replay += TryAgain_Replay;
		RoundGo.RoundGoEvent += RoundGoEvent;
		SpeedVocaBombAnimationSetting.OnBombExplosion += OnBombExplosion;
		GameScore_Multiscreen.StepScoreEnd += StepScoreEnd;
		GameScore_Multiscreen.StepScoreReplay += StepScoreReplay;
	}

	/// <summary>
	/// Removes every subscription made in OnEventAdd, then saves the session if it was left paused
	/// (otherwise discards the save connector), stops the bomb animation, resets the channel state
	/// and stops the background track.
	/// </summary>
	private void OnDestroy()
	{
		_runtime.Stop();
		Study_TimeGauage_Manager.OnClickReplay -= OnClickReplay;
		Study_TimeGauage_Manager.OnClickHome -= OnClickHome;
		Study_TimeGauage_Manager.OnClickList -= OnClickList;
		Study_TimeGauage_Manager.OnClickTutorial -= OnClickTutorial;
		Study_TimeGauage_Manager.OnClickPauseExit -= OnClickPauseExit;
		Study_TimeGauage_Manager.OnClickPause -= OnClickPause;
		Study_TimeGauage_Manager.TimeGauageOver -= TimeGauageOver;
		Study_TryAgain_Manager.TryAgain_Replay -= TryAgain_Replay;
		RoundGo.RoundGoEvent -= RoundGoEvent;
		SpeedVocaBombAnimationSetting.OnBombExplosion -= OnBombExplosion;
		GameScore_Multiscreen.StepScoreEnd -= StepScoreEnd;
		GameScore_Multiscreen.StepScoreReplay -= StepScoreReplay;
		if (_isSaveData)
		{
			OnSaveData();
		}
		else
		{
			UnityEngine.Object.Destroy(_SaveObject);
		}
		UnityEngine.Debug.Log("app background -> foground");
		BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>().OnAnimationStop();
		BattleSocketManager.ChangeChannelState(SessionStateType.e_DEFAULT);
		AudioSource audioSource = SoundManager.StoredAudioSource[Sound.BGM_STU_SVO_01.Name()] as AudioSource;
		if (audioSource != null)
		{
			audioSource.volume = 0.3f;
			audioSource.Stop();
		}
	}

	/// <summary>
	/// The popup calls back by method name, so OnSoundErrorNextPlay must keep that name for the OK
	/// button to work.
	/// </summary>
	private void OnShowPopup(string msg)
	{
		PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController", "Event_OK_Target", base.gameObject, "Event_OK_Message", "OnSoundErrorNextPlay", "Set_Label", msg));
	}

	private void OnSoundErrorNextPlay()
	{
		StartCoroutine(initErrorReportSend());
	}

	/// <summary>
	/// Reports the missing sound with request tp4030 and then returns to the library scene; a
	/// network error throws inside the coroutine, which ends it before the scene change.
	/// </summary>
	private IEnumerator initErrorReportSend()
	{
		Hashtable data = new Hashtable();
		data.Add("goods_code", ValueManager.getInstance.hashValue.getObject("goods_code", "").ToString());
		data.Add("chapter_code", ValueManager.getInstance.hashValue.getObject("chapter_code", "").ToString());
		data.Add("chap_serv_type", "SVO");
		data.Add("chap_sent_cd", "");
		data.Add("division", "S");
		data.Add("report_content", "MP3 Not found.");
		WWW w = WWWFactory.create("tp4030", data);
		WWWRetry retry = new WWWRetry(w, "tp4030", data);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		w = retry.WWW;
		if (!string.IsNullOrEmpty(w.error))
		{
			throw new Exception(w.error);
		}
		if (SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute());
		}
	}

	/// <summary>
	/// Loads the chapter with request tp4018. A result_code of "0000" with a non-empty list sets
	/// round 1, leaves the gauge stopped and fills the static label table; an empty list sends the
	/// player back to the library through a popup, and any other result or a network error shows
	/// the system-failure popup.
	/// </summary>
	private IEnumerator initGameData()
	{
		StartCoroutine("StartIndicator");
		Hashtable data = new Hashtable();
		data["goods_code"] = ValueManager.getInstance.hashValue.getObject("goods_code", "");
		data["chapter_code"] = ValueManager.getInstance.hashValues.getObject("chapter_code", "");
		data["country_code"] = ValueManager.getInstance.OnCountryCode;
		if (MissionYN.Equals("Y"))
		{
			data["mission_seq"] = mission_seq;
		}
		WWW w = WWWFactory.create("tp4018", data);
		WWWRetry retry = new WWWRetry(w, "tp4018", data);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		w = retry.WWW;
		if (!string.IsNullOrEmpty(w.error))
		{
			StartCoroutine("StopIndicator");
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", base.gameObject);
			throw new Exception(w.error);
		}
		_outputData = JSonUtils.JSONStringToHashtable(w.text);
		if ("0000".Equals(_outputData.getObject("result_code", "").ToString()))
		{
			_dataList = _outputData.getObject("list", new ArrayList()) as ArrayList;
			if (_dataList.Count == 0)
			{
				OnShowPopupNoData("COM_MSG_CONTENTS_ERROR");
				yield break;
			}
			_currentRound = Round.ROUND_1;
			RoundNumberSprite.spriteName = "icon_mission_num" + ((int)_currentRound).ToString();
			RoundNumberSprite.MakePixelPerfect();
			// Restarting and then pausing leaves the gauge reset but stopped until a round begins.
			TimeGauge.SendMessage("ReStartTimeGauage");
			TimeGauge.SendMessage("PauseTimeGauage");
			Hashtable chapter = new Hashtable();
			chapter = _outputData.getObject("chapter_info", new Hashtable()) as Hashtable;
			// Static table read by the time-gauge UI; OnStudtyInit later adds chap_sent_cd to it
			// for each word.
			Study_TimeGauage_Manager.ht_label_setting = new Hashtable
			{
				{ "GameName", "Speed Vocabulary" },
				{ "NowChapterNumber", chapter.getObject("chapter_number", 1).ToString() },
				{ "TotalChapterNumber", chapter.getObject("total_chapter_count", 1).ToString() },
				{
					"ChapterName",
					ValueManager.getInstance.hashValue.getObject("goods_name", "").ToString()
				},
				{ "GameMode", "Basic" },
				{
					"chapter_code",
					ValueManager.getInstance.hashValue.getObject("chapter_code", "").ToString()
				},
				{ "chap_serv_type", "SVO" },
				{
					"goods_code",
					ValueManager.getInstance.hashValue.getObject("goods_code", "").ToString()
				}
			};
			_isTryagain = false;
			_runtime.Start();
			Hashtable table = _outputData.getObject("resume_data", new Hashtable()) as Hashtable;
			// Mission mode always starts fresh, even when resume data exists.
			if (string.IsNullOrEmpty(table.getObject("json_data", "").ToString()) || MissionYN == "Y")
			{
				OnWordInfoInit();
			}
			else
			{
				// The server copy of the save is deleted as soon as the question is asked; the
				// resume JSON stays in _outputData for OnPopupOk.
				StartCoroutine(OnDeleteSaveData());
				OnShowPopupSaveData(Localization.Get("COM_MSG_SVO_RESUME_YN"));
			}
			StartCoroutine("StopIndicator");
		}
		else
		{
			StartCoroutine("StopIndicator");
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", base.gameObject);
		}
	}

	private void OnShowPopupNoData(string msg)
	{
		PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController", "Event_OK_Target", base.gameObject, "Event_OK_Message", "GotoLibrary", "Set_Label", msg));
	}

	/// <summary>
	/// Called by name from the no-data popup's OK button.
	/// </summary>
	private void GotoLibrary()
	{
		if (SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute());
		}
	}

	/// <summary>
	/// Builds a fresh word list from _dataList, every word starting at BOMB_1 and unplayed, then
	/// sizes the counter and total time and spawns RoundGo, whose RoundGoEvent starts the first
	/// word.
	/// </summary>
	private void OnWordInfoInit()
	{
		_wordList = new List<SpeedVocaWordInfo>();
		_wordIncorrectAnswerIndex = new List<int>();
		_wordIncorrectAnswerIndexSave = new List<int>();
		_chapSentCdList = "";
		for (int i = 0; i < _dataList.Count; i++)
		{
			Hashtable hashtable = _dataList[i] as Hashtable;
			SpeedVocaWordInfo speedVocaWordInfo = new SpeedVocaWordInfo();
			speedVocaWordInfo.word = hashtable.getObject("eng_sentence", "").ToString();
			speedVocaWordInfo.transWord = hashtable.getObject("l_trans_sent_kr", "").ToString();
			speedVocaWordInfo.chap_sent_cd = hashtable.getObject("chap_sent_cd", "").ToString();
			speedVocaWordInfo.image_nm = hashtable.getObject("image_nm", "").ToString();
			if (i == _dataList.Count - 1)
			{
				_chapSentCdList += speedVocaWordInfo.chap_sent_cd;
			}
			else
			{
				_chapSentCdList = _chapSentCdList + speedVocaWordInfo.chap_sent_cd + ",";
			}
			speedVocaWordInfo.bombState = BombState.BOMB_1;
			// Each path is contentsRootPath, goods_code, a directory separator and the file name;
			// a path is stored only if the file exists, and hyeryun_sound only when the country
			// code is KR, so either may stay unset.
			string path = Consts.contentsRootPath + ValueManager.getInstance.hashValue.getObject("goods_code", "") + Path.DirectorySeparatorChar + hashtable.getObject("sound_nm", "");
			string path2 = Consts.contentsRootPath + ValueManager.getInstance.hashValue.getObject("goods_code", "") + Path.DirectorySeparatorChar + hashtable.getObject("hyeryun_sound", "");
			if (File.Exists(path))
			{
				speedVocaWordInfo.sound_nm_full_path = path;
			}
			if (File.Exists(path2) && ValueManager.getInstance.OnCountryCode.Equals("KR"))
			{
				speedVocaWordInfo.hyeryun_sound_full_path = path2;
			}
			_wordList.Add(speedVocaWordInfo);
		}
		WordCount.GetComponent<SpeedVocaWordCountGroupManager>().OnInit(_dataList.Count);
		// Integer arithmetic before the store: 10 words give 10 * 5 / 3 = 16, and 1 word gives 1.
		Study_TimeGauage_Manager.fTotalTime = _dataList.Count * 5 / 3;
		Hashtable hashtable2 = _outputData.getObject("chapter_info", new Hashtable()) as Hashtable;
		_roundGo = Instantiate(Resources.Load("Prefabs/RoundGo")) as GameObject;
		// Mission mode labels the round screen with 1 instead of the chapter number.
		string t = "1";
		if (MissionYN.Equals("N"))
		{
			t = hashtable2.getObject("chapter_number", 1).ToString();
		}
		_roundGo.GetComponent<RoundGo>().OnSetLabel(t, hashtable2.getObject("chapter_name", "").ToString());
		_roundGo.GetComponent<RoundGo>().OnRoundStart(_currentRound);
	}

	/// <summary>
	/// Restores a session from resume JSON, falling back to a fresh start if it does not
	/// deserialize. Words, missed indices, run time, round, round 3 words and the gauge's total
	/// time, current time and lives all come from the save; the gauge is started and paused so it
	/// holds those values until the round begins.
	/// </summary>
	private void OnJsonDataLoad(string data)
	{
		UnityEngine.Debug.Log("Json Data Load");
		_chapSentCdList = "";
		_saveInfo = new SpeedVocaSaveData();
		_saveInfo = JsonReader.Deserialize<SpeedVocaSaveData>(data);
		if (_saveInfo == null)
		{
			OnWordInfoInit();
			return;
		}
		_wordList = new List<SpeedVocaWordInfo>(_saveInfo.WordInfo);
		if (_saveInfo.WordIncorrectList != null)
		{
			_wordIncorrectAnswerIndex = new List<int>(_saveInfo.WordIncorrectList);
		}
		else
		{
			_wordIncorrectAnswerIndex = new List<int>();
		}
		// The save copy starts empty and fills again as words are missed or taken from the queue.
		_wordIncorrectAnswerIndexSave = new List<int>();
		_totalRunTime = _saveInfo.Run_time;
		_currentRound = _saveInfo.Round;
		RoundNumberSprite.spriteName = "icon_mission_num" + ((int)_currentRound).ToString();
		RoundNumberSprite.MakePixelPerfect();
		if (_saveInfo.R3WordInfo != null)
		{
			_round3WordList = new List<SpeedVocaWordInfo>(_saveInfo.R3WordInfo);
		}
		Study_TimeGauage_Manager.fTotalTime = _saveInfo.TotalTime;
		Study_TimeGauage_Manager.fNowTime = _saveInfo.CurrentTime;
		Study_TimeGauage_Manager.iLifeCount = _saveInfo.Life;
		TimeGauge.SendMessage("LifeSpriteChange", _saveInfo.Life);
		TimeGauge.SendMessage("StartTimeGauage");
		TimeGauge.SendMessage("PauseTimeGauage");
		for (int i = 0; i < _wordList.Count; i++)
		{
			if (i == _dataList.Count - 1)
			{
				_chapSentCdList += _wordList[i].chap_sent_cd;
			}
			else
			{
				_chapSentCdList = _chapSentCdList + _wordList[i].chap_sent_cd + ",";
			}
		}
		// The counter resumes at the saved remaining count rather than the full word count.
		WordCount.GetComponent<SpeedVocaWordCountGroupManager>().OnInit(_saveInfo.RemainWordCount);
		UnityEngine.Debug.Log("----------------Load Data----------------");
		if (_wordIncorrectAnswerIndex != null)
		{
			foreach (int incorrect in _wordIncorrectAnswerIndex)
			{
				UnityEngine.Debug.Log(" incorrect index = " + incorrect);
			}
		}
		Hashtable hashtable = _outputData.getObject("chapter_info", new Hashtable()) as Hashtable;
		_roundGo = Instantiate(Resources.Load("Prefabs/RoundGo")) as GameObject;
		string t = "1";
		if (MissionYN.Equals("N"))
		{
			t = hashtable.getObject("chapter_number", 1).ToString();
		}
		_roundGo.GetComponent<RoundGo>().OnSetLabel(t, hashtable.getObject("chapter_name", "").ToString());
		_roundGo.GetComponent<RoundGo>().OnRoundStart(_currentRound);
	}

	/// <summary>
	/// Handler for RoundGo.RoundGoEvent: makes sure the background track is running, muted in kid
	/// mode and at 0.05 volume otherwise, then starts the next word.
	/// </summary>
	private void RoundGoEvent(object sender, EventArgs e)
	{
		AudioSource audioSource = SoundManager.StoredAudioSource[Sound.BGM_STU_SVO_01.Name()] as AudioSource;
		if (audioSource != null)
		{
			// A stored source counts as the background track only if its clip name appears in
			// BGM_STU_SVO_01's attribute string; otherwise the track is started anew.
			if (Sound.BGM_STU_SVO_01.Attribute().IndexOf(audioSource.clip.name) != -1)
			{
				if (ValueManager.getInstance.OnCompanyOption.getObject("speed_voca_bomb_type", "").ToString().Equals("kid"))
				{
					audioSource.Stop();
					audioSource.volume = 0f;
				}
				else
				{
					audioSource.Play();
					audioSource.volume = 0.05f;
				}
			}
			else
			{
				SoundManager.PlaySVOBGSound(Sound.BGM_STU_SVO_01);
			}
		}
		else
		{
			SoundManager.PlaySVOBGSound(Sound.BGM_STU_SVO_01);
		}
		OnStudtyInit();
	}

	/// <summary>
	/// Chooses the next word and starts it in the round component. Words are taken in list order
	/// and a played last word marks the end of a pass; then the front missed index is replayed, or
	/// with an empty queue round 1 moves to round 2, round 2 moves to round 3 if any word is at
	/// BOMB_4 or else scores, and round 3 scores. An empty word list scores at once.
	/// </summary>
	private void OnStudtyInit()
	{
		_isIncorrectListRemove = false;
		// After a time-out nothing starts until TryAgain_Replay clears the flag.
		if (_isTryagain)
		{
			return;
		}
		if (_wordList.Count > 0)
		{
			TopLabel.GetComponent<UILabel>().text = "";
			if (_currentRound == Round.ROUND_1 || _currentRound == Round.ROUND_2)
			{
				for (int i = 0; i < _wordList.Count; i++)
				{
					if (!_wordList[i].isPlayed)
					{
						_curIndex = i;
						break;
					}
				}
				if (_wordList[_wordList.Count - 1].isPlayed)
				{
					if (_wordIncorrectAnswerIndex.Count > 0)
					{
						_isIncorrectListRemove = true;
						_curIndex = _wordIncorrectAnswerIndex[0];
						_wordIncorrectAnswerIndexSave = new List<int>(_wordIncorrectAnswerIndex);
						_wordIncorrectAnswerIndex.RemoveAt(0);
					}
					else
					{
						BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>().OnAnimationStop();
						SelectView.GetComponent<SpeedVocaSelectButtonSetting>().OnActiveState(false);
						GetComponent<SpeedVocaRound1>().OnSoundStop();
						GetComponent<SpeedVocaRound2>().OnSoundStop();
						_curIndex = 0;
						_wordIncorrectAnswerIndex = new List<int>();
						_wordIncorrectAnswerIndexSave = new List<int>();
						WordCount.GetComponent<SpeedVocaWordCountGroupManager>().OnInit(_dataList.Count);
						// Only played flags are cleared between rounds; bomb states carry over
						// from round 1 into round 2.
						foreach (SpeedVocaWordInfo word in _wordList)
						{
							word.isPlayed = false;
						}
						if (_currentRound == Round.ROUND_1)
						{
							_currentRound = Round.ROUND_2;
							RoundNumberSprite.spriteName = "icon_mission_num" + ((int)_currentRound).ToString();
							RoundNumberSprite.MakePixelPerfect();
						}
						else if (_currentRound == Round.ROUND_2)
						{
							// Built here, round 3 holds references to the _wordList entries
							// themselves, so their state changes show in both lists.
							_round3WordList = new List<SpeedVocaWordInfo>();
							foreach (SpeedVocaWordInfo word2 in _wordList)
							{
								if (word2.bombState == BombState.BOMB_4)
								{
									_round3WordList.Add(word2);
								}
							}
							if (_round3WordList.Count != 0)
							{
								_currentRound = Round.ROUND_3;
								RoundNumberSprite.spriteName = "icon_mission_num" + ((int)_currentRound).ToString();
								RoundNumberSprite.MakePixelPerfect();
								WordCount.GetComponent<SpeedVocaWordCountGroupManager>().OnInit(_round3WordList.Count);
							}
							else
							{
								BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>().OnAnimationStop();
								SelectView.GetComponent<SpeedVocaSelectButtonSetting>().OnActiveState(false);
								GetComponent<SpeedVocaRound1>().OnSoundStop();
								GetComponent<SpeedVocaRound2>().OnSoundStop();
								StartCoroutine(initScore());
								return;
							}
						}
						// The same RoundGo object is reused for the next round, and its event
						// brings control back here.
						_roundGo.SetActive(true);
						_roundGo.GetComponent<RoundGo>().OnRoundStart(_currentRound);
						return;
					}
				}
				// Marks the word in play before the round component receives the whole list;
				// OnSelectButtonEvent and the explosion handler clear the mark again.
				_wordList[_curIndex].isRightAnswer = true;
				if (_currentRound == Round.ROUND_1)
				{
					base.gameObject.GetComponent<SpeedVocaRound1>().OnInit(_wordList, _wordList[_curIndex]);
				}
				else if (_currentRound == Round.ROUND_2)
				{
					base.gameObject.GetComponent<SpeedVocaRound2>().OnInit(_wordList, _wordList[_curIndex]);
				}
			}
			else if (_currentRound == Round.ROUND_3)
			{
				for (int j = 0; j < _round3WordList.Count; j++)
				{
					if (!_round3WordList[j].isPlayed)
					{
						_curIndex = j;
						break;
					}
				}
				if (_round3WordList[_round3WordList.Count - 1].isPlayed)
				{
					if (_wordIncorrectAnswerIndex.Count > 0)
					{
						_isIncorrectListRemove = true;
						_curIndex = _wordIncorrectAnswerIndex[0];
						_wordIncorrectAnswerIndexSave = new List<int>(_wordIncorrectAnswerIndex);
						_wordIncorrectAnswerIndex.RemoveAt(0);
					}
					else
					{
						BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>().OnAnimationStop();
						SelectView.GetComponent<SpeedVocaSelectButtonSetting>().OnActiveState(false);
						GetComponent<SpeedVocaRound3>().OnSoundStop();
						StartCoroutine(initScore());
						return;
					}
				}
				_round3WordList[_curIndex].isRightAnswer = true;
				// Round 3 still receives the full _wordList, with the round 3 word as the one in
				// play.
				base.gameObject.GetComponent<SpeedVocaRound3>().OnInit(_wordList, _round3WordList[_curIndex]);
			}
			// Music is muted for words at BOMB_4 and throughout round 3; otherwise it follows the
			// kid-mode volume rule from RoundGoEvent.
			AudioSource audioSource = SoundManager.StoredAudioSource[Sound.BGM_STU_SVO_01.Name()] as AudioSource;
			if (_wordList[_curIndex].bombState == BombState.BOMB_4 || _currentRound == Round.ROUND_3)
			{
				if (audioSource != null && Sound.BGM_STU_SVO_01.Attribute().IndexOf(audioSource.clip.name) != -1)
				{
					audioSource.volume = 0f;
				}
			}
			else if (Sound.BGM_STU_SVO_01.Attribute().IndexOf(audioSource.clip.name) != -1)
			{
				if (ValueManager.getInstance.OnCompanyOption.getObject("speed_voca_bomb_type", "").ToString().Equals("kid"))
				{
					audioSource.volume = 0f;
				}
				else
				{
					audioSource.volume = 0.05f;
				}
			}
			else
			{
				SoundManager.PlaySVOBGSound(Sound.BGM_STU_SVO_01);
			}
			// Points the gauge UI's label table at the word now in play.
			Study_TimeGauage_Manager.ht_label_setting["chap_sent_cd"] = _wordList[_curIndex].chap_sent_cd;
		}
		else
		{
			StartCoroutine(initScore());
		}
	}

	/// <summary>
	/// After 1.2 seconds, hides the correct mark instantly and moves on to the next word.
	/// </summary>
	private IEnumerator hiddenO()
	{
		yield return new WaitForSeconds(1.2f);
		TweenAlpha.Begin(GameObject.Find("SelectViewSetting").transform.Find("_AnswerImg").gameObject, 0f, 0f, 0f);
		StartCoroutine(OnStudtyInitCoroutine());
	}

	/// <summary>
	/// After 1.2 seconds, hides the wrong mark and lets the bomb animation finish its path; in this
	/// class the miss is recorded only in OnBombExplosionSetting.
	/// </summary>
	private IEnumerator hiddenX()
	{
		yield return new WaitForSeconds(1.2f);
		TweenAlpha.Begin(GameObject.Find("SelectViewSetting").transform.Find("_IncorrectImg").gameObject, 0f, 0f, 0f);
		StartCoroutine(OnPathMoveEndCoroutine());
	}

	private IEnumerator OnStudtyInitCoroutine()
	{
		OnStudtyInit();
		yield return null;
	}

	private IEnumerator OnPathMoveEndCoroutine()
	{
		BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>().OnPathMoveEnd();
		yield return null;
	}

	/// <summary>
	/// Handles an answer: stops every round's sound, resets both marks, flags the word as played
	/// and fades in the matching mark over 0.3 seconds. A correct answer lowers the counter and
	/// goes to hiddenO; a wrong one goes to hiddenX without touching time or bomb state here.
	/// </summary>
	public void OnSelectButtonEvent(bool isCorrect)
	{
		GetComponent<SpeedVocaRound1>().OnSoundStop();
		GetComponent<SpeedVocaRound2>().OnSoundStop();
		GetComponent<SpeedVocaRound3>().OnSoundStop();
		SelectView.GetComponent<SpeedVocaSelectButtonSetting>().OnOnlyCorrectButtonEffect();
		TweenAlpha.Begin(GameObject.Find("SelectViewSetting").transform.Find("_AnswerImg").gameObject, 0f, 0f, 0f);
		TweenAlpha.Begin(GameObject.Find("SelectViewSetting").transform.Find("_IncorrectImg").gameObject, 0f, 0f, 0f);
		if (_currentRound == Round.ROUND_1 || _currentRound == Round.ROUND_2)
		{
			_wordList[_curIndex].isPlayed = true;
			_wordList[_curIndex].isRightAnswer = false;
		}
		else
		{
			_round3WordList[_curIndex].isPlayed = true;
			_round3WordList[_curIndex].isRightAnswer = false;
		}
		if (isCorrect)
		{
			SoundManager.PlaySVOSound(Sound.EFF_STU_DT_COR);
			BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>().OnAnimationStop();
			WordCount.GetComponent<SpeedVocaWordCountGroupManager>().OnWordCountDegree();
			TweenAlpha.Begin(GameObject.Find("SelectViewSetting").transform.Find("_AnswerImg").gameObject, 0.3f, 1f, 0f);
			StartCoroutine("hiddenO");
		}
		else
		{
			SoundManager.PlaySVOSound(Sound.EFF_STU_BT_WRN);
			BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>().OnAnimationStop();
			TweenAlpha.Begin(GameObject.Find("SelectViewSetting").transform.Find("_IncorrectImg").gameObject, 0.3f, 1f, 0f);
			StartCoroutine("hiddenX");
		}
	}

	/// <summary>
	/// Applies a miss: takes time off the gauge by bomb state and pauses it, advances the bomb
	/// state in rounds 1 and 2 only, and queues the index once. Example: a round 2 word at BOMB_2
	/// costs 2 (1 in kid mode) and moves to BOMB_3; a miss at BOMB_4 costs 5 and leaves it there.
	/// </summary>
	private void OnIncorrectSetting()
	{
		if (_currentRound == Round.ROUND_1 || _currentRound == Round.ROUND_2)
		{
			if (_wordList[_curIndex].bombState == BombState.BOMB_1)
			{
				TimeGauge.SendMessage("MinusTimeGauage", 1f + KidSecond);
			}
			else if (_wordList[_curIndex].bombState == BombState.BOMB_2)
			{
				TimeGauge.SendMessage("MinusTimeGauage", 2f + KidSecond);
			}
			else if (_wordList[_curIndex].bombState == BombState.BOMB_3)
			{
				TimeGauge.SendMessage("MinusTimeGauage", 3f + KidSecond);
			}
			else if (_wordList[_curIndex].bombState == BombState.BOMB_4)
			{
				TimeGauge.SendMessage("MinusTimeGauage", 5f + KidSecond);
			}
			else
			{
				TimeGauge.SendMessage("MinusTimeGauage", 1f + KidSecond);
			}
			TimeGauge.SendMessage("PauseTimeGauage");
			if (_wordList[_curIndex].bombState != BombState.BOMB_4)
			{
				_wordList[_curIndex].bombState++;
			}
		}
		else
		{
			if (_round3WordList[_curIndex].bombState == BombState.BOMB_1)
			{
				TimeGauge.SendMessage("MinusTimeGauage", 1f + KidSecond);
			}
			else if (_round3WordList[_curIndex].bombState == BombState.BOMB_2)
			{
				TimeGauge.SendMessage("MinusTimeGauage", 2f + KidSecond);
			}
			else if (_round3WordList[_curIndex].bombState == BombState.BOMB_3)
			{
				TimeGauge.SendMessage("MinusTimeGauage", 3f + KidSecond);
			}
			else if (_round3WordList[_curIndex].bombState == BombState.BOMB_4)
			{
				TimeGauge.SendMessage("MinusTimeGauage", 5f + KidSecond);
			}
			else
			{
				TimeGauge.SendMessage("MinusTimeGauage", 1f + KidSecond);
			}
			TimeGauge.SendMessage("PauseTimeGauage");
		}
		// A word missed again while still queued is not added twice.
		bool flag = false;
		foreach (int item in _wordIncorrectAnswerIndex)
		{
			if (item == _curIndex)
			{
				flag = true;
			}
		}
		if (!flag)
		{
			_wordIncorrectAnswerIndex.Add(_curIndex);
			_wordIncorrectAnswerIndexSave.Add(_curIndex);
		}
	}

	private void OnBombExplosion(object sender, EventArgs e)
	{
		StartCoroutine(OnBombExplosionSetting());
	}

	/// <summary>
	/// Records the miss, marks the word played and hides the answer buttons, then waits one second
	/// before choosing the next word.
	/// </summary>
	private IEnumerator OnBombExplosionSetting()
	{
		OnIncorrectSetting();
		GetComponent<SpeedVocaRound1>().OnSoundStop();
		GetComponent<SpeedVocaRound2>().OnSoundStop();
		GetComponent<SpeedVocaRound3>().OnSoundStop();
		if (_currentRound == Round.ROUND_1 || _currentRound == Round.ROUND_2)
		{
			_wordList[_curIndex].isPlayed = true;
			_wordList[_curIndex].isRightAnswer = false;
		}
		else
		{
			_round3WordList[_curIndex].isPlayed = true;
			_round3WordList[_curIndex].isRightAnswer = false;
		}
		BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>().OnAnimationStop();
		SelectView.GetComponent<SpeedVocaSelectButtonSetting>().OnActiveState(false);
		yield return new WaitForSeconds(1f);
		OnStudtyInit();
	}

	/// <summary>
	/// Replay reloads the scene; a save made in OnDestroy during that reload carries the replay
	/// flag.
	/// </summary>
	private void OnClickReplay(object sender, EventArgs e)
	{
		_isReplayDontSaveData = true;
		OnStopAllAction();
		if (SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_SVO.Attribute());
		}
	}

	private void OnClickHome(object sender, EventArgs e)
	{
		OnStopAllAction();
	}

	private void OnClickList(object sender, EventArgs e)
	{
		OnStopAllAction();
	}

	/// <summary>
	/// Stores _chapterSentCd as sentence_code before leaving for the tutorial scene.
	/// </summary>
	private void OnClickTutorial(object sender, EventArgs e)
	{
		ValueManager.getInstance.hashValue["sentence_code"] = _chapterSentCd;
		OnStopAllAction();
		if (SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_SVO_TUT.Attribute());
		}
	}

	/// <summary>
	/// Leaving pause resumes the run time, cancels the pending save and plays EFF_SVO_15 again if
	/// the bomb animation is still running.
	/// </summary>
	private void OnClickPauseExit(object sender, EventArgs e)
	{
		_runtime.Resume();
		_isSaveData = false;
		if (BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>().IsBombPlayState)
		{
			SoundManager.PlaySVOSound(Sound.EFF_SVO_15, true);
		}
	}

	/// <summary>
	/// Pausing arms the save in OnDestroy and pauses EFF_SVO_15 if it is the clip now playing.
	/// </summary>
	private void OnClickPause(object sender, EventArgs e)
	{
		_runtime.Pause();
		_isSaveData = true;
		AudioSource audioSource = SoundManager.StoredAudioSource[Sound.EFF_SVO_15.Name()] as AudioSource;
		if (audioSource != null && Sound.EFF_SVO_15.Attribute().IndexOf(audioSource.clip.name) != -1 && audioSource.isPlaying)
		{
			audioSource.Pause();
		}
	}

	/// <summary>
	/// Time-out: zeroes runLifeTime, mutes the music, sets the try-again state, stops play and
	/// scores the session as incomplete.
	/// </summary>
	private void TimeGauageOver(object sender, EventArgs e)
	{
		Study_TimeGauage_Manager.runLifeTime = 0;
		AudioSource audioSource = SoundManager.StoredAudioSource[Sound.BGM_STU_SVO_01.Name()] as AudioSource;
		if (audioSource != null && Sound.BGM_STU_SVO_01.Attribute().IndexOf(audioSource.clip.name) != -1)
		{
			audioSource.volume = 0f;
		}
		_isTryagain = true;
		OnStopAllAction();
		StartCoroutine(initScore());
	}

	/// <summary>
	/// In mission mode the scene is reloaded; otherwise only the current round is replayed, its
	/// words unplayed and the counter reset, with the missed queue emptied and bomb states kept.
	/// </summary>
	private void TryAgain_Replay(object sender, EventArgs e)
	{
		_runtime.ReStart();
		_isBGM2PlayState = false;
		if (MissionYN.Equals("Y"))
		{
			SceneManager.getInstance().LoadScene(Scene.SC_SVO.Attribute());
			return;
		}
		_isTryagain = false;
		OnStopAllAction();
		_curIndex = 0;
		_wordIncorrectAnswerIndex = new List<int>();
		_wordIncorrectAnswerIndexSave = new List<int>();
		if (_currentRound == Round.ROUND_1 || _currentRound == Round.ROUND_2)
		{
			foreach (SpeedVocaWordInfo word in _wordList)
			{
				word.isPlayed = false;
				word.isRightAnswer = false;
			}
			WordCount.GetComponent<SpeedVocaWordCountGroupManager>().OnInit(_wordList.Count);
		}
		else
		{
			foreach (SpeedVocaWordInfo item in _round3WordList)
			{
				item.isPlayed = false;
				item.isRightAnswer = false;
			}
			WordCount.GetComponent<SpeedVocaWordCountGroupManager>().OnInit(_round3WordList.Count);
		}
		OnStudtyInit();
	}

	/// <summary>
	/// Serializes the session for the save connector. Run time adds the carried total to this
	/// session's time, so "120" plus "30" becomes "150"; isRightAnswer is cleared on every word
	/// before serializing.
	/// </summary>
	private void OnSaveData()
	{
		_saveInfo = new SpeedVocaSaveData();
		foreach (SpeedVocaWordInfo word in _wordList)
		{
			word.isRightAnswer = false;
		}
		_saveInfo.WordIncorrectList = _wordIncorrectAnswerIndexSave;
		_saveInfo.RemainWordCount = WordCount.GetComponent<SpeedVocaWordCountGroupManager>().GetRemainWordCount();
		_saveInfo.Run_time = (int.Parse(_totalRunTime) + int.Parse(_runtime.Stop())).ToString();
		_saveInfo.WordInfo = _wordList;
		_saveInfo.Round = _currentRound;
		_saveInfo.TotalTime = Study_TimeGauage_Manager.fTotalTime;
		_saveInfo.CurrentTime = Study_TimeGauage_Manager.fNowTime;
		_saveInfo.Life = Study_TimeGauage_Manager.iLifeCount;
		if (_round3WordList != null)
		{
			foreach (SpeedVocaWordInfo item in _round3WordList)
			{
				item.isRightAnswer = false;
			}
			_saveInfo.R3WordInfo = _round3WordList;
		}
		string text = JsonWriter.Serialize(_saveInfo);
		Hashtable hashtable = new Hashtable();
		hashtable.Add("chap_serv_type", "SVO");
		hashtable.Add("goods_code", ValueManager.getInstance.hashValue.getObject("goods_code", "").ToString());
		hashtable.Add("chapter_code", ValueManager.getInstance.hashValue.getObject("chapter_code", "").ToString());
		if (MissionYN.Equals("Y"))
		{
			hashtable["mission_seq"] = mission_seq;
		}
		hashtable.Add("json_data", text);
		_SaveObject.GetComponent<SpeedVocaSaveDataConnect>().OnSaveData(hashtable, _isReplayDontSaveData);
	}

	/// <summary>
	/// Deletes the stored session with request tp4031; the response is not read.
	/// </summary>
	private IEnumerator OnDeleteSaveData()
	{
		Hashtable data = new Hashtable();
		data.Add("chap_serv_type", "SVO");
		data.Add("goods_code", ValueManager.getInstance.hashValue.getObject("goods_code", "").ToString());
		data.Add("chapter_code", ValueManager.getInstance.hashValue.getObject("chapter_code", "").ToString());
		if (MissionYN.Equals("Y"))
		{
			data["mission_seq"] = mission_seq;
		}
		WWW w = WWWFactory.create("tp4031", data);
		WWWRetry retry = new WWWRetry(w, "tp4031", data);
		yield return StartCoroutine(WWWFactory.isResult(retry));
	}

	private void StepScoreEnd(object sender, EventArgs e)
	{
		// Returns to the mission chapter list after the score screen's end event.
		CommonFunction.MissionChapterListGo();
	}

	private void StepScoreReplay(object sender, EventArgs e)
	{
		if (SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_SVO.Attribute());
		}
	}

	/// <summary>
	/// Posts the result with request tp4028. result_yn Y shows the step-clear screen in mission
	/// mode or the chapter-clear flow otherwise; any other result_yn shows the try-again panel
	/// labelled with the server's remove_point.
	/// </summary>
	private IEnumerator initScore()
	{
		StartCoroutine("StartIndicator");
		Hashtable data = new Hashtable();
		data["goods_code"] = ValueManager.getInstance.hashValue["goods_code"].ToString();
		data["chapter_code"] = ValueManager.getInstance.hashValues["chapter_code"];
		data["chap_sent_cd_list"] = _chapSentCdList;
		if (MissionYN.Equals("Y"))
		{
			data["mission_seq"] = mission_seq;
		}
		data["word_count"] = _dataList.Count.ToString();
		data["run_time"] = (long.Parse(_runtime.Stop()) + long.Parse(_totalRunTime)).ToString();
		// Gauge score is a third of the remaining fill plus a third per life beyond the first,
		// clamped to 0..100. Example: fill 0.5 with 3 lives gives 16.7 + 66.7 = 83.3; with 1 life,
		// 16.7; full fill with 4 lives sums to 133.3 and is clipped to 100.
		float num = TimeGauge.GetComponent<Study_TimeGauage_Manager>().TimeGauage.GetComponent<UISprite>().fillAmount * 100f / 3f;
		int num2 = Study_TimeGauage_Manager.iLifeCount - 1;
		if (num2 <= 0)
		{
			num2 = 0;
		}
		float num3 = num + (float)num2 * 100f / 3f;
		if (_isTryagain)
		{
			num3 = 0f;
		}
		if (num3 > 100f)
		{
			num3 = 100f;
		}
		else if (num3 < 0f)
		{
			num3 = 0f;
		}
		data["gauge"] = num3.ToString();
		if (_isTryagain)
		{
			data["complete_yn"] = "N";
		}
		else
		{
			data["complete_yn"] = "Y";
		}
		WWW w = WWWFactory.create("tp4028", data);
		WWWRetry retry = new WWWRetry(w, "tp4028", data);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		w = retry.WWW;
		if (!string.IsNullOrEmpty(w.error))
		{
			StartCoroutine("StopIndicator");
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", base.gameObject);
			throw new Exception(w.error);
		}
		Hashtable hashtable = JSonUtils.JSONStringToHashtable(w.text);
		if ("0000".Equals(hashtable.getObject("result_code", "").ToString()))
		{
			if ("Y".Equals(hashtable.getObject("result_yn", "").ToString()))
			{
				if (MissionYN == "Y")
				{
					Hashtable hashtable2 = new Hashtable();
					GameObject gameObject = Instantiate(Resources.Load("Prefabs/StepClear")) as GameObject;
					gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
					gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
					hashtable2["add_point"] = hashtable.getObject("add_point", "").ToString();
					hashtable2["plus_point"] = hashtable.getObject("plus_point", 0).ToString();
					hashtable2["score"] = hashtable.getObject("score", 0).ToString();
					hashtable2["high_score"] = hashtable.getObject("high_score", 0).ToString();
					hashtable2["starcount"] = hashtable.getObject("starcount", 0).ToString();
					hashtable2["MissionYN"] = MissionYN;
					if (hashtable["mission_info"] != null)
					{
						hashtable2["mission_info"] = hashtable["mission_info"] as Hashtable;
					}
					GameScore_Multiscreen.ht_Score_Setting = hashtable2;
					gameObject.SendMessage("SettingData");
				}
				else
				{
					_commonfunction.ChapterClearGo();
				}
			}
			else
			{
				GameObject gameObject2 = TimeGauge.GetComponent<Study_TimeGauage_Manager>().TryAgain;
				gameObject2.SetActive(true);
				gameObject2.GetComponent<Study_TryAgain_Manager>().label.text = "-" + hashtable["remove_point"];
			}
		}
		else
		{
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", base.gameObject);
		}
		StartCoroutine("StopIndicator");
	}

	/// <summary>
	/// Shared stop for navigation, time-out and try-again: silences every round, stops the bomb,
	/// hides buttons and marks, and cancels all of this object's coroutines, including pending
	/// hiddenO, hiddenX and explosion waits.
	/// </summary>
	private void OnStopAllAction()
	{
		GetComponent<SpeedVocaRound1>().OnSoundStop();
		GetComponent<SpeedVocaRound2>().OnSoundStop();
		GetComponent<SpeedVocaRound3>().OnSoundStop();
		BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>().OnAnimationStop();
		SelectView.GetComponent<SpeedVocaSelectButtonSetting>().OnActiveState(false);
		GameObject.Find("SelectViewSetting").transform.Find("_AnswerImg").gameObject.SetActive(false);
		GameObject.Find("SelectViewSetting").transform.Find("_IncorrectImg").gameObject.SetActive(false);
		StopAllCoroutines();
	}

	private void OnShowPopupSaveData(string msg)
	{
		// OK and Cancel call OnPopupOk and OnPopupCancel by name on this object.
		PopupManager.SelectWindow(PopupManager.Hash("Controller_Name", "Prefabs/SelectWindowController", "Event_OK_Target", base.gameObject, "Event_OK_Message", "OnPopupOk", "Event_Cancel_Target", base.gameObject, "Event_Cancel_Message", "OnPopupCancel", "Set_Label", msg));
	}

	/// <summary>
	/// Reads the resume JSON kept from the first response, since the server copy was deleted when
	/// the popup opened.
	/// </summary>
	private void OnPopupOk()
	{
		Hashtable hashtable = _outputData.getObject("resume_data", new Hashtable()) as Hashtable;
		OnJsonDataLoad(hashtable.getObject("json_data", "").ToString());
	}

	private void OnPopupCancel()
	{
		OnWordInfoInit();
	}

	/// <summary>
	/// Started by name from initGameData and initScore, and paired with StopIndicator on each of
	/// their exit paths.
	/// </summary>
	private void StartIndicator()
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
	}

	private void StopIndicator()
	{
		LoadingManager.IndicatorStop();
	}
}
