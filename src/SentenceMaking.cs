/*
 * Runs expert-mode sentence-making rounds for one chapter. It fetches the chapter's sentence list,
 * picks a sentence and hands it to the sentence manager by SendMessage. A round is set up in
 * PrepareSentenceMK and StartSentenceMK, ends through FinishTheGame (after the sentence's MP3) or
 * a time-out, and is then scored by CheckScore. The score reply opens a try-again popup or a
 * step-clear screen, whose events lead to a replay, the next sentence, the chapter list or chapter
 * clear. Static events are subscribed in Start and removed in OnDestroy, and currSentenceIndex,
 * currSentenceData and the shared sentence_code value carry the position between steps.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using com.timecontents.tp.client;

public class SentenceMaking : MonoBehaviour
{
	public GameObject studyTimeGauage;
	public GameObject sentenceManager;
	public GameObject readyGO;
	public GameObject particleCamera;

	/// <summary>
	/// Sentence entries of the chapter, each a Hashtable with keys such as complete_yn,
	/// chap_sent_cd and sound_nm; replaced on every LoadData.
	/// </summary>
	private ArrayList chapterDataHolder = null;
	private Hashtable chapterInfo = null;
	private Hashtable goodsInfo = null;
	private Hashtable scoreDataHolder = null;
	/// <summary>
	/// Entry of chapterDataHolder now being played; it is also what replays re-send and whose
	/// chap_sent_cd goes out with the score.
	/// </summary>
	private Hashtable currSentenceData = null;
    private bool isTryAgainReplay;
    /// <summary>
    /// Static, so it outlives this instance. TimeGauageOver sets it and each round's setup clears
    /// it, and while set it makes CheckScore report zero gauge, life and time.
    /// </summary>
    private static bool isTimeGauageOver;

    private StudyRunTimeCalculator _runTime;
    /// <summary>
    /// Number of try-again replays of the current sentence, sent with the score; only TryAgain_Next
    /// resets it to zero.
    /// </summary>
    private int _tryAgainCount;
    /// <summary>
    /// Set by TryAgain_Replay and consumed by the next PrepareSentenceMK, which lengthens the time
    /// limit once.
    /// </summary>
    private bool _isTryAgainReplay;
    /// <summary>
    /// False until Sentence2Play's first call; after that Sentence2Play only steps to the next
    /// index instead of searching.
    /// </summary>
    private bool _isSentenceCodeExist;

	/// <summary>
	/// Position of currSentenceData in chapterDataHolder; -1 until a sentence is chosen.
	/// </summary>
	private int currSentenceIndex = -1;

	void Awake() {

		BattleSocketManager.ChangeChannelState(SessionStateType.Playing_Chapter);

		SoundManager.PlaySound(Sound.BGM_STU_SM, true);
	}
	
	// Use this for initialization
	void Start ()
	{
		if (particleCamera != null)
			particleCamera.SetActive(false);

		_runTime = new StudyRunTimeCalculator();

		isTimeGauageOver = false;

		// Deleting the key makes the Ready-Go intro play for the first round after each scene
		// start.
		PlayerPrefs.DeleteKey("ReadyGoPlayed");

		PlayerPrefs.SetString("SENTENCE_MODE", "EXPERT");

		// ReadyGoEnd and the other handlers are needed once the first round begins, which LoadData
		// triggers.
		EventRegister();

		StartCoroutine(LoadData("tp4010"));
	}

	/// <summary>
	/// Posts a play log through job tp1053 with retries. A request error is thrown, which ends the
	/// coroutine; otherwise the response is ignored.
	/// </summary>
	IEnumerator SavePlayingLog(Hashtable ht_input)
	{
		WWW w = WWWFactory.create("tp1053", ht_input);

		WWWRetry www = new WWWRetry(w, "tp1053", ht_input);

		yield return StartCoroutine(WWWFactory.isResult(www));



		w = www.WWW;

		if (!string.IsNullOrEmpty(w.error))
		{
			throw new System.Exception(w.error);
		}
	}

	/// <summary>
	/// Fetches the chapter for the goods and chapter codes in shared values, then starts the
	/// sentence chosen by Sentence2Play or, when none is left, the chapter-clear flow.
	/// </summary>
	IEnumerator LoadData(string jobId)
	{
		Hashtable ht_input = new Hashtable();
		ht_input["goods_code"] = ValueManager.getInstance.hashValues["goods_code"];
		ht_input["chapter_code"] = ValueManager.getInstance.hashValues["chapter_code"];
		ht_input["country_code"] = ValueManager.getInstance.OnCountryCode;

		WWW w = WWWFactory.create(jobId, ht_input);

		WWWRetry www = new WWWRetry(w, jobId, ht_input);

		yield return StartCoroutine(WWWFactory.isResult(www));



		w = www.WWW;

		if (!string.IsNullOrEmpty(w.error))
		{
			throw new System.Exception (w.error);

		}

		// The response text is parsed once per field; list, chapter_info and goods_info come from
		// the same JSON object.
		chapterDataHolder = (JSonUtils.JSONStringToHashtable(w.text) ["list"]) as ArrayList;
		chapterInfo = (JSonUtils.JSONStringToHashtable(w.text) ["chapter_info"]) as Hashtable;
		goodsInfo = (JSonUtils.JSONStringToHashtable(w.text) ["goods_info"]) as Hashtable;

		// An empty list is treated as broken content, and the popup's OK leads to GotoLibrary.
		if (chapterDataHolder.Count == 0)
		{
			OnShowPopup ("COM_MSG_CONTENTS_ERROR");
		}
		else
		{
			currSentenceData = Sentence2Play();
			// Cleared after the pick, so a code set for this load is read for one selection only.
			ValueManager.getInstance.hashValues["sentence_code"] = "";
			if (currSentenceData != null)
			{
				sentenceManager.SendMessage("PrepareSentence", currSentenceData);
			}
			else
			{
				CommonFunction cf = new CommonFunction();
				cf.ChapterClearGo();
			}
		}
	}

	void OnShowPopup(string msg)
	{
		Hashtable hash = PopupManager.Hash(
			"Controller_Name" , "Prefabs/AlertWindowController",
			"Event_OK_Target" , this.gameObject,
			"Event_OK_Message" , "GotoLibrary",
			"Set_Label" , msg
		);
		PopupManager.AlertWindow(hash);
	}

	void GotoLibrary()
	{		
		if(SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute(), false);
		}
	}

	/// <summary>
	/// On the first call it searches the list. With no sentence_code it returns the first entry
	/// whose complete_yn is N; otherwise it returns the entry whose chap_sent_cd equals that code,
	/// and it records the index. Every later call just advances currSentenceIndex by one. Example:
	/// flags Y, N, N and no code give index 1; the next calls give 2, then null, because 3 is not
	/// below Count 3.
	/// </summary>
	Hashtable Sentence2Play()
	{
		Hashtable codes = ValueManager.getInstance.hashValues;

		if (!_isSentenceCodeExist)
		{
			// Set before the search, so even a search that finds nothing sends later calls down
			// the stepping branch.
			_isSentenceCodeExist = true;

			for(int i = 0; i < chapterDataHolder.Count; i++) 
			{
				Hashtable h = chapterDataHolder [i] as Hashtable;

				if (h != null)
				{
					if(string.IsNullOrEmpty(codes.@get("sentence_code", "")))
					{
						if(h["complete_yn"].Equals("N")) {
							currSentenceIndex = i;

							return h;
						}
					}
					else 
					{
						if(((string)codes.@get("sentence_code", "")).Equals(h["chap_sent_cd"]))
						{
							currSentenceIndex = i;

							return h;
						}
					}
				}
			}
		}
		else 
		{
			Debug.Log("currSentenceIndex"+currSentenceIndex);
			
			currSentenceIndex++;
			
			Debug.Log("currSentenceIndex"+currSentenceIndex);

			if(chapterDataHolder.Count > currSentenceIndex) 
			{
				return chapterDataHolder[currSentenceIndex] as Hashtable;
			}
			else
			{
				return null;
			}
		}
		// Reached when the search matches nothing; LoadData then runs the chapter-clear flow.
		return null;
	}

	/// <summary>
	/// Sets up the time limit for a round. It then either shows the Ready-Go intro, which later
	/// calls StartSentenceMK through ReadyGoEnd, or starts the round at once.
	/// </summary>
	void PrepareSentenceMK()
	{
		isTimeGauageOver = false;

		// goods_level defaults to C; char.Parse needs a string of exactly one character.
		char level = char.Parse(goodsInfo.getObject("goods_level", "C").ToString());

		if (_isTryAgainReplay) {
			_isTryAgainReplay = false;

            // fTotalTime is static and not recomputed on this path, so repeated try-agains
            // compound: 20 becomes 30, then 45.
            Study_TimeGauage_Manager.fTotalTime *= 1.5f;
		}
		else
		{
            Study_TimeGauage_Manager.fTotalTime = SM_Life_Time.TimeGaugeLength(SentenceManager.words.Length, level);	
		}
		
		
		Study_TimeGauage_Manager.isItemState = true;

		_runTime.Start();

		/* Ready GO 는 세션당 한 번 만 출력시키도록 조정 */

		if (string.IsNullOrEmpty (PlayerPrefs.GetString("ReadyGoPlayed")))
		{
            if (particleCamera != null)
                particleCamera.SetActive(false);

			// Labels for the intro. NowChapterNumber is 1-based, so index 2 of 5 entries shows 3
			// of 5.
			Study_TimeGauage_Manager.ht_label_setting = new Hashtable()
			{
				{"GameName", "SentenceMaking"},
				{"NowChapterNumber" , (currSentenceIndex + 1).ToString() },
				{"TotalChapterNumber" , chapterDataHolder.Count.ToString() },
				{"ChapterName" , ValueManager.getInstance.hashValues.@get("goods_name", "")},
				{"GameMode" , "Expert" },
				
				{"chapter_code", ValueManager.getInstance.hashValues.@get("chapter_code","")},
				{"chap_serv_type","WR"},
				{"goods_code", ValueManager.getInstance.hashValues.@get("goods_code","")},
				{"chap_sent_cd", currSentenceData.@get("chap_sent_cd","")}
			};

			readyGO.SetActive (true);
			readyGO.GetComponent<ReadyGoInit>().setLabel(chapterInfo.getObject("chapter_number", "0").ToString(), chapterInfo.getObject("chapter_name", "").ToString());

            // Marked after showing, so later rounds in this scene go straight to StartSentenceMK.
            PlayerPrefs.SetString("ReadyGoPlayed", "YES");
		}
		else
		{
			StartSentenceMK();
		}
	}

	/// <summary>
	/// Restarts the gauge, clears combo state and tells the sentence manager to begin play.
	/// </summary>
	void StartSentenceMK()
	{
		studyTimeGauage.SendMessage ("ReStartTimeGauage");
		ComboManager.getInstance.Init ();
		sentenceManager.SendMessage ("Cast");
	}

	/// <summary>
	/// Ends a completed round: plays its sentence audio, which leads to scoring, and resets the
	/// board.
	/// </summary>
	void FinishTheGame()
	{
		SoundManager.StopNoLoopingSound();

		PlaySentenceSound ();
		ResetTheGame();
	}

	void ResetTheGame()
	{
		studyTimeGauage.SendMessage ("PauseTimeGauage");
		sentenceManager.SendMessage ("DisableAllControllers");
		sentenceManager.SendMessage ("ResetCameraPosition");

		foreach (GameObject g in GameObject.FindGameObjectsWithTag("dice")) {
			if (g != null) {
				Destroy (g);
			}
		}
	}

	/// <summary>
	/// Fades the BGM out over 0.3 and opens the sentence MP3 from the goods folder; OnOpenFinished
	/// then plays it and OnPlayFinished scores. When the file is absent or building the path
	/// throws, scoring starts at once and the BGM stays faded, because only OnPlayFinished restores
	/// it.
	/// </summary>
	void PlaySentenceSound()
	{
		AudioSource bgmSource = SoundManager.StoredAudioSource [Sound.BGM_STU_SM.Name ()] as AudioSource;

		if (bgmSource != null) {
			SoundManager.TweenVolumeTo (bgmSource, 0f, .3f);
		}

        try
        {
            string path = Consts.contentsRootPath +
                          ValueManager.getInstance.hashValues["goods_code"] +
                          Path.DirectorySeparatorChar +
                          currSentenceData["sound_nm"];

            if (File.Exists(path))
            {
                MP3Player.Open(path);
            }
            else
            {
				StartCoroutine(CheckScore ("tp4024"));
            }
        }
        catch (Exception)
        {
			StartCoroutine(CheckScore ("tp4024"));
        }
	}

	/// <summary>
	/// Reports the finished round under jobId and shows the result. It must run after the round
	/// stops, since it stops the run-time clock and reads the gauge, lives, combo and tap counts.
	/// </summary>
	IEnumerator CheckScore(string jobId)
	{
		Hashtable ht_input = new Hashtable ();
		ht_input["goods_code"] = ValueManager.getInstance.hashValues.@get("goods_code", "");
		ht_input["chapter_code"] = ValueManager.getInstance.hashValues.@get("chapter_code", "");
		ht_input["chap_sent_cd"] = currSentenceData.@get("chap_sent_cd", "");

		ht_input["run_time"] = _runTime.Stop();
		ht_input["hint_view"] = ItemManager.iUseItemAmount.ToString();
		ht_input["click_count"] = DiceController.diceTapCount.ToString();
		ht_input["combo"] = ComboManager.getInstance.comboCount.ToString();
		ht_input["fake_count"] = SentenceManager.fakeWordsAmount;

		// A full gauge is worth 100/3, one third of the total.
		float fGauge = studyTimeGauage.GetComponent<Study_TimeGauage_Manager>().TimeGauage.GetComponent<UISprite>().fillAmount * 100f / 3f;
		float remainLife;
		// Lives other than the one in play add a third each. Example: fillAmount 0.5 and 3 lives
		// give 16.7 + 2 × 33.3 = 83.3; with 1 life only 16.7 is left.
		if(Study_TimeGauage_Manager.iLifeCount - 1 <= 0) {
			remainLife = 0;
		}
		else {
			remainLife = Study_TimeGauage_Manager.iLifeCount - 1;
		}

		float cal = fGauge + remainLife * 100f / 3f;

		// A time-out scores zero whatever the gauge shows.
		if (isTimeGauageOver) {
			cal = 0;
		}

		// Clamped to 0–100; a full gauge with 4 lives would give 133.3 and is sent as 100.
		if(cal > 100f) {
			cal = 100f;
		}
		else if (cal < 0) {
			cal = 0;
		}

		ht_input["gauge"] = cal.ToString();

		ht_input["try_again_count"] = _tryAgainCount.ToString ();

		if (isTimeGauageOver) {
			ht_input ["remain_life"] = "0";
			ht_input ["remain_time"] = "0";
			ht_input ["fever"] = "1";
		} else {
			ht_input ["remain_life"] = Study_TimeGauage_Manager.iLifeCount.ToString ();
			ht_input ["remain_time"] = (Study_TimeGauage_Manager.fTotalTime * 1000f - Study_TimeGauage_Manager.runLifeTime).ToString();
			// Sends one more than feverCount; a time-out sends 1.
			ht_input ["fever"] = (ComboManager.getInstance.feverCount + 1).ToString ();
		}

		WWW w = WWWFactory.create(jobId, ht_input);
		
		WWWRetry www = new WWWRetry(w, jobId, ht_input);
		
		yield return StartCoroutine(WWWFactory.isResult(www));


		
		w = www.WWW;

		if (!string.IsNullOrEmpty(w.error))
		{
			// The popup is shown before throwing, because the throw ends this coroutine.
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);

			throw new System.Exception (w.error);

		}
		
		scoreDataHolder = JSonUtils.JSONStringToHashtable(w.text);

		// result_yn N means the round failed, and the try-again popup shows the points taken off.
		if ("N".Equals(scoreDataHolder["result_yn"])) {

			GameObject popup = (GameObject)studyTimeGauage.GetComponent<Study_TimeGauage_Manager> ().TryAgain;
			popup.SetActive(true);
			popup.GetComponent<Study_TryAgain_Manager>().label.text = "-" + scoreDataHolder["remove_point"];
		} else {

			GameObject score_manager = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/StepClear"));
			score_manager.transform.localPosition = new Vector3 (0,0,0);
			score_manager.transform.localScale = new Vector3 (1, 1, 1);
			// Score values reach the new step-clear object through this static table, filled
			// before SettingData is sent.
			GameScore_Multiscreen.ht_Score_Setting = new Hashtable 
				{
					{"add_point" , scoreDataHolder["add_point"]},
					{"plus_point" , scoreDataHolder["plus_point"]},
					{"score", scoreDataHolder["score"]},
					{"high_score", scoreDataHolder["high_score"]},
					{"starcount" , scoreDataHolder["starcount"]}
				};
			score_manager.SendMessage("SettingData") ;
		}
	}

#region Event Register & UnRegister
	
	/// <summary>
	/// Subscribes to static events of other components. Static events keep a reference to this
	/// instance, so every line here has a matching removal in EventUnRegister.
	/// </summary>
	void EventRegister()
	{
		Study_TimeGauage_Manager.TimeGauageOver += new EventHandler(TimeGauageOver);
		Study_TimeGauage_Manager.OnClickMode += new EventHandler (OnClickMode);
		Study_TimeGauage_Manager.OnClickTutorial += new EventHandler (OnClickTutorial);
		Study_TimeGauage_Manager.OnClickReplay += new EventHandler (OnClickReplay);
		Study_TimeGauage_Manager.OnClickPauseExit += new EventHandler (OnClickPauseExit);
		Study_TimeGauage_Manager.OnClickPause += new EventHandler (OnClickPause);
		Study_TimeGauage_Manager.OnClickHome += new EventHandler (OnClickHome);
		Study_TimeGauage_Manager.OnClickList += new EventHandler (OnClickList);
		
		ReadyGoInit.ReadyGoEnd += new EventHandler (ReadyGoEnd);
		
		Study_TryAgain_Manager.TryAgain_List += new EventHandler(TryAgain_List);
		Study_TryAgain_Manager.TryAgain_Replay += new EventHandler(TryAgain_Replay);
		Study_TryAgain_Manager.TryAgain_Next += new EventHandler(TryAgain_Next);
		
		GameScore_Multiscreen.StepScoreEnd += new EventHandler(StepScoreEnd);

		MP3Player.OnPlayFinished += new EventHandler(OnPlayFinished);
		MP3Player.OnOpenFinished += new EventHandler(OnOpenFinished);
		MP3Player.OnPlayError += new EventHandler(OnPlayError);

		ComboManager.ComboFinished += new EventHandler(OnComboFinished);
		ComboManager.FeverStart += new EventHandler(FeverStart);
		
		MissionReward.MissionRewardEnd += new EventHandler(MissionRewardEnd);
	}


	
	/// <summary>
	/// Removing a new delegate works because delegates compare equal by target and method. Removing
	/// one that is not present, such as OnPlayError after it unsubscribed itself, does nothing.
	/// </summary>
	void EventUnRegister()
	{
		Study_TimeGauage_Manager.TimeGauageOver -= new EventHandler(TimeGauageOver);
		Study_TimeGauage_Manager.OnClickMode -= new EventHandler (OnClickMode);
		Study_TimeGauage_Manager.OnClickTutorial -= new EventHandler (OnClickTutorial);
		Study_TimeGauage_Manager.OnClickReplay -= new EventHandler (OnClickReplay);
		Study_TimeGauage_Manager.OnClickPauseExit -= new EventHandler (OnClickPauseExit);
		Study_TimeGauage_Manager.OnClickPause -= new EventHandler (OnClickPause);
		Study_TimeGauage_Manager.OnClickHome -= new EventHandler (OnClickHome);
		Study_TimeGauage_Manager.OnClickList -= new EventHandler (OnClickList);
		
		ReadyGoInit.ReadyGoEnd -= new EventHandler (ReadyGoEnd);
		
		Study_TryAgain_Manager.TryAgain_List -= new EventHandler(TryAgain_List);
		Study_TryAgain_Manager.TryAgain_Replay -= new EventHandler(TryAgain_Replay);
		Study_TryAgain_Manager.TryAgain_Next -= new EventHandler(TryAgain_Next);
		
		GameScore_Multiscreen.StepScoreEnd -= new EventHandler(StepScoreEnd);

		MP3Player.OnPlayFinished -= new EventHandler(OnPlayFinished);
		MP3Player.OnOpenFinished -= new EventHandler(OnOpenFinished);
		MP3Player.OnPlayError -= new EventHandler(OnPlayError);

		ComboManager.ComboFinished -= new EventHandler(OnComboFinished);
		ComboManager.FeverStart -= new EventHandler(FeverStart);
		
		MissionReward.MissionRewardEnd -= new EventHandler(MissionRewardEnd);
	}

#endregion

#region Event Listeners
	
	/// <summary>
	/// Time-out path: it flags the time-out so CheckScore sends zero values, stops the round and
	/// scores it without playing the sentence audio.
	/// </summary>
	void TimeGauageOver(System.Object sender, System.EventArgs e)
	{
        isTimeGauageOver = true;

		SoundManager.StopNoLoopingSound();

		ResetTheGame();
		StartCoroutine ("CheckScore", "tp4024");
	}
	
	/// <summary>
	/// Switches to the basic-mode scene, logging the change and leaving the current sentence's code
	/// in sentence_code.
	/// </summary>
	void OnClickMode(System.Object sender, System.EventArgs e)
	{
		Hashtable ht_input = new Hashtable ();
        ht_input.Add("wr_game_type", "BASIC");
        StartCoroutine(SavePlayingLog (ht_input));

		if(SceneManager.getInstance() != null)
		{
			ValueManager.getInstance.hashValues ["sentence_code"] = currSentenceData.@get ("chap_sent_cd", "");

            SceneManager.getInstance().LoadScene(Scene.SC_SM_BAS.Attribute(), false);
		}
	}
	
	void OnClickTutorial(System.Object sender, System.EventArgs e)
	{
		MP3Player.Stop();

		if(SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_SM_EXP_TUT.Attribute(), true);
		}
	}
	
	/// <summary>
	/// Restarts the current sentence with a freshly computed time limit; unlike TryAgain_Replay it
	/// neither counts a try nor extends the time.
	/// </summary>
	void OnClickReplay(System.Object sender, System.EventArgs e)
	{
		MP3Player.Stop();

		SoundManager.StopNoLoopingSound();
		ResetTheGame();

		sentenceManager.SendMessage("PrepareSentence", currSentenceData);
	}
	
	void OnClickPauseExit(System.Object sender, System.EventArgs e)
	{
		_runTime.Resume();
		
		MP3Player.Play();
	}

	/// <summary>
	/// Pausing holds both the run-time clock and the MP3; OnClickPauseExit resumes both.
	/// </summary>
	void OnClickPause(System.Object sender, System.EventArgs e)
	{
		_runTime.Pause();
		
		MP3Player.Pause();
	}

	void OnClickHome(System.Object sender, System.EventArgs e)
	{
		MP3Player.Stop();
	}

	void OnClickList(System.Object sender, System.EventArgs e)
	{
		MP3Player.Stop();
	}

	/// <summary>
	/// Continues PrepareSentenceMK after the intro and turns back on the particle camera that was
	/// off during it.
	/// </summary>
	void ReadyGoEnd(System.Object sender, System.EventArgs e)
	{
        if (particleCamera != null)
            particleCamera.SetActive(true);
        
        StartSentenceMK();
	}

	void TryAgain_List(System.Object sender, System.EventArgs e)
	{
		if(SceneManager.getInstance() != null)
		{
			ValueManager.getInstance.hashValues["sentence_code"] = "";

            SceneManager.getInstance().LoadScene(Scene.SC_CHPTER_LIST.Attribute(), false);
		}
		
	}
	
	/// <summary>
	/// Replays the failed sentence. The board was already reset on the way to scoring, and the flag
	/// gives the next PrepareSentenceMK 1.5 times the time.
	/// </summary>
	void TryAgain_Replay(System.Object sender, System.EventArgs e)
	{
		_tryAgainCount++;
		
		_isTryAgainReplay = true;
		
		sentenceManager.SendMessage("PrepareSentence", currSentenceData);
	}
	
	void TryAgain_Next(System.Object sender, System.EventArgs e)
	{
		_tryAgainCount = 0;

		// With a sentence_code set, both loops give 1-based positions: index of the first entry
		// with complete_yn N, currIndex of the entry matching the code, each equal to Count if
		// nothing matches. Example: flags Y, N, N with the code of the second entry give 2 and 2,
		// so the next entry is loaded. The code of the first entry gives 2 against 1 and returns
		// to the chapter list.
		if (!string.IsNullOrEmpty (ValueManager.getInstance.hashValue.@get("sentence_code", ""))) {
			int index = 0;

			foreach (Hashtable h in chapterDataHolder) {
				index++;

				if (h ["complete_yn"].Equals ("N")) {
					break;
				}
			}

			int currIndex = 0;

			foreach (Hashtable h in chapterDataHolder) {
				currIndex++;

				if(ValueManager.getInstance.hashValues ["sentence_code"].Equals(h ["chap_sent_cd"])) {
					break;
				}
			}

			if (index != currIndex) {
				if(SceneManager.getInstance() != null)
				{
					ValueManager.getInstance.hashValues["sentence_code"] = "";

                    SceneManager.getInstance().LoadScene(Scene.SC_CHPTER_LIST.Attribute(), true);
				}

				return;
			} else {
				if (chapterDataHolder.Count > currIndex) {
					// currIndex is 1-based, so used as a zero-based index it names the entry after
					// the matched one.
					ValueManager.getInstance.hashValue ["sentence_code"] = (chapterDataHolder [currIndex] as Hashtable) ["chap_sent_cd"];
					StartCoroutine("LoadData", "tp4010");
				} else {
					ValueManager.getInstance.hashValues ["sentence_code"] = "";
					CommonFunction cf = new CommonFunction ();
					cf.ChapterClearGo ();
				}
			}
		} else {
			// Without a code, steps to the next entry in memory without fetching the list again.
			if (chapterDataHolder.Count > currSentenceIndex + 1) {
				currSentenceData = (Hashtable)chapterDataHolder[++currSentenceIndex];
				sentenceManager.SendMessage("PrepareSentence", currSentenceData);
			} else {
				CommonFunction cf = new CommonFunction ();
				cf.ChapterClearGo ();
			}
		}
	}

	void StepScoreEnd(System.Object sender, System.EventArgs e)
	{
		OnAfterScoreOrMissionClear ();
	}

	void MissionRewardEnd(System.Object sender, System.EventArgs e)
	{
		OnAfterScoreOrMissionClear ();
	}

	/// <summary>
	/// Runs after a cleared sentence, the same way as TryAgain_Next when sentence_code is set.
	/// Otherwise it reloads the chapter, and since Sentence2Play has already searched once, the
	/// reload advances to the next index.
	/// </summary>
	void OnAfterScoreOrMissionClear()
	{
		if (!string.IsNullOrEmpty (ValueManager.getInstance.hashValue.@get("sentence_code", ""))) {
			int index = 0;

			foreach (Hashtable h in chapterDataHolder) {
				index++;

				if (h ["complete_yn"].Equals ("N")) {
					break;
				}
			}

			int currIndex = 0;

			foreach (Hashtable h in chapterDataHolder) {
				currIndex++;

				if(ValueManager.getInstance.hashValues ["sentence_code"].Equals(h ["chap_sent_cd"])) {
					break;
				}
			}

			if (index != currIndex) {
				if(SceneManager.getInstance() != null)
				{
					ValueManager.getInstance.hashValues["sentence_code"] = "";

                    SceneManager.getInstance().LoadScene(Scene.SC_CHPTER_LIST.Attribute(), true);
				}

				return;
			} else {
				if (chapterDataHolder.Count > currIndex) {
					ValueManager.getInstance.hashValue ["sentence_code"] = (chapterDataHolder [currIndex] as Hashtable) ["chap_sent_cd"];
					StartCoroutine("LoadData", "tp4010");
				} else {
					ValueManager.getInstance.hashValues ["sentence_code"] = "";
					CommonFunction cf = new CommonFunction ();
					cf.ChapterClearGo ();
				}
			}
		} else {
			StartCoroutine("LoadData", "tp4010");
		}
	}
	
	void ResetTimeGauage()
	{
		studyTimeGauage.SendMessage("ReStartTimeGauage");
		studyTimeGauage.SendMessage("StartTimeGauage");
	}

	/// <summary>
	/// Forwards a wrong-answer penalty from SM_Life_Time to the time gauge.
	/// </summary>
	void MinusTimeGauage()
	{
		studyTimeGauage.SendMessage("MinusTimeGauage", SM_Life_Time.worngAnswer());
	}

	void PauseTimeGauage() 
	{
		studyTimeGauage.SendMessage ("PauseTimeGauage");
	}

	/// <summary>
	/// Scores the round once the sentence audio ends and fades the BGM back to full volume over one
	/// second.
	/// </summary>
	void OnPlayFinished(System.Object sender, System.EventArgs e)
	{
		StartCoroutine("CheckScore", "tp4024");

		AudioSource bgmSource = SoundManager.StoredAudioSource [Sound.BGM_STU_SM.Name ()] as AudioSource;

		if (bgmSource != null) {
			SoundManager.TweenVolumeTo (bgmSource, 1f, 1f);
		}
	}

	void OnOpenFinished(System.Object sender, System.EventArgs e)
	{
		MP3Player.Play ();
	}

	void OnPlayError(System.Object sender, System.EventArgs e)
	{
		// Unsubscribes itself first, so further playback errors raise no more popups in this
		// scene.
		MP3Player.OnPlayError -= OnPlayError;

		OnShowPopupSound ("COM_MSG_MP3_ERROR");
	}

	void OnShowPopupSound(string msg)
	{
		Hashtable hash = PopupManager.Hash(
			"Controller_Name","Prefabs/AlertWindowController",
			"Event_OK_Target", this.gameObject,
			"Event_OK_Message", "OnSoundErrorNextPlay",
			"Set_Label", msg
		);
		PopupManager.AlertWindow(hash);
	}

	void OnSoundErrorNextPlay()
	{
		StartCoroutine(initErrorReportSend());
	}

	/// <summary>
	/// Reports the missing MP3 through tp4030, then goes to the library. A failed request throws
	/// before the scene change, leaving the player in this scene.
	/// </summary>
	IEnumerator initErrorReportSend()
	{
		Hashtable ht_input = new Hashtable();
		ht_input.Add("goods_code", ValueManager.getInstance.hashValue.getObject("goods_code", "").ToString());
		ht_input.Add("chapter_code", ValueManager.getInstance.hashValue.getObject("chapter_code", "").ToString());
		ht_input.Add("chap_serv_type", "WR");
		ht_input.Add("chap_sent_cd", "");
		ht_input.Add("division", "S");
		ht_input.Add("report_content", "MP3 Not found.");
		
		WWW w = WWWFactory.create("tp4030", ht_input);
		
		WWWRetry www = new WWWRetry(w, "tp4030", ht_input);
		
		yield return StartCoroutine(WWWFactory.isResult(www));
		
		w = www.WWW;

		if (!string.IsNullOrEmpty(w.error))
		{
			throw new System.Exception (w.error);
		}


		if(SceneManager.getInstance() != null)
		{
            SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute(), false);
		}
	}

	void OnComboFinished(System.Object sender, System.EventArgs e)
	{
	}

	void FeverStart(System.Object sender, System.EventArgs e)
	{
	}
#endregion

	/// <summary>
	/// Teardown: unsubscribes static events, stops audio and changes the channel state that Awake
	/// set to MoveToTr.
	/// </summary>
	void OnDestroy()
	{
		_runTime.Stop();
		
		EventUnRegister();

		MP3Player.Stop ();

		AudioSource bgmSource = SoundManager.StoredAudioSource [Sound.BGM_STU_SM.Name ()] as AudioSource;

		if (bgmSource != null) {
			bgmSource.Stop ();
		}

		BattleSocketManager.ChangeChannelState(SessionStateType.MoveToTr);

	}
}
