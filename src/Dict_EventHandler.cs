/*
 * Routes the dictation game's UI, gauge, try-again, score and mission-reward events to three
 * question sequences and an MP3 player object. Start subscribes handlers to static events on
 * several managers, and OnDestroy removes the same handlers, so they are attached only while this
 * component exists. Most handlers share one reset pattern: clear sequence 3's labels if it is
 * active, reactivate the MP3 player's parent, hide all three sequences, then message the player to
 * load question data. Progress through the question list lives in the PlayerPrefs keys
 * DICT_DATA_LIST_NUMBER and DICT_DATA_LIST_TOTAL_COUNT. Server logs are posted through the
 * SavePlayingLog coroutine.
 */
using UnityEngine;
using System.Collections; 

public class Dict_EventHandler : MonoBehaviour {

	/// <summary>
	/// Scene objects for the three question sequences; the reset handlers deactivate all three
	/// before reloading a question.
	/// </summary>
	public GameObject Se01;
	public GameObject Se02;
	public GameObject Se03;

	/// <summary>
	/// Receives the GameDataSetting, mp3PlaySequence02 and initGameDataRestart messages; its parent
	/// is reactivated before each reload so the player shows again.
	/// </summary>
	public GameObject Mp3Play;

	// 가운데 게임 상단 게이지
	public GameObject TimeGauage;
	public GameObject Tryagain;

	//Game Score
	public GameObject StepScoreEvent;

    /// <summary>
    /// Instance used for ChapterClearGo; MissionChapterListGo is called on the class itself.
    /// </summary>
    CommonFunction _commonfunction = new CommonFunction();

    GameObject _dictation_soundTimeGauage;

	/// <summary>
	/// Each += here has a matching -= in OnDestroy; removing with a new delegate works because
	/// delegates compare equal by target and method.
	/// </summary>
	void Start () {

		Study_TimeGauage_Manager.OnClickReplay			+= new System.EventHandler( OnClickReplay );
		Study_TimeGauage_Manager.OnClickHome			+= new System.EventHandler( OnClickHome );
		Study_TimeGauage_Manager.OnClickItem			+= new System.EventHandler( OnClickItem );
		Study_TimeGauage_Manager.OnClickList			+= new System.EventHandler( OnClickList );
		Study_TimeGauage_Manager.OnClickMode			+= new System.EventHandler( OnClickMode );
		Study_TimeGauage_Manager.OnClickTutorial		+= new System.EventHandler( OnClickTutorial );
		Study_TimeGauage_Manager.OnClickPauseExit		+= new System.EventHandler( OnClickPauseExit );
		Study_TimeGauage_Manager.OnClickPause			+= new System.EventHandler( OnClickPause );
		Study_TimeGauage_Manager.TimeGauageOver			+= new System.EventHandler( TimeGauageOver );
		Study_TimeGauage_Manager.TimeGauageLifeCount	+= new System.EventHandler( TimeGauageLifeCount );
		Study_TryAgain_Manager.TryAgain_List			+= new System.EventHandler( TryAgain_List );
		Study_TryAgain_Manager.TryAgain_Replay			+= new System.EventHandler( TryAgain_Replay );
		Study_TryAgain_Manager.TryAgain_Next			+= new System.EventHandler( TryAgain_Next );
		// 게임 스코어창 - 학습하기(다시풀기)
		GameScore_Multiscreen.StepScoreEnd				+= new System.EventHandler( StepScoreEnd );
		GameScore_Multiscreen.StepScoreReplay			+= new System.EventHandler( StepScoreReplay );
        // 미션보상 - 학습하기(다시풀기)
        MissionReward.MissionRewardEnd                  += new System.EventHandler(MissionRewardEnd);

        // Found by name once; TimeGauageLifeCount writes remaining times into its
        // Dict_sound_progress, so the object must exist before a life-count event arrives.
        _dictation_soundTimeGauage = GameObject.Find("Dictation_soundTimeGauage");
	}

	/// <summary>
	/// Pauses the shared run timer, and pauses the audio only if the MP3 player object is active;
	/// OnClickPauseExit mirrors this so both resume together.
	/// </summary>
	void OnClickPause(object sender, System.EventArgs e) 
	{	
		Dict_sound_progress.RunTimer.Pause();

		if ( Mp3Play.activeSelf == true )
		{
			MP3Player.Pause();
        }

	}
	void OnClickPauseExit(object sender, System.EventArgs e) 
	{
		Dict_sound_progress.RunTimer.Resume();


		if ( Mp3Play.activeSelf == true )
		{
			MP3Player.Play();		
        }

	}
	/// <summary>
	/// Restarts the current question: stops audio, resets the sequences, restarts the gauge, then
	/// reloads the data.
	/// </summary>
	void OnClickReplay(object sender, System.EventArgs e) 
	{
		// Labels are cleared before Se03 is hidden because this check reads activeSelf; after
		// SetActive(false) it would be false and the labels would stay.
		if ( Se03.activeSelf == true )
		{
			Se03.GetComponent<Dict_Sequence03_Setting>().DeleteLabelObject();
		}
		MP3Player.Stop();
		
		Mp3Play.transform.parent.gameObject.SetActive(true);

		Se01.SetActive(false);
		Se02.SetActive(false);
		Se03.SetActive(false);
		
		// ReStartTimeGauage is sent only here and in OnClickMode; the try-again and score replays
		// reload data without restarting the gauge.
		TimeGauage.SendMessage("ReStartTimeGauage");
		Mp3Play.SendMessage("GameDataSetting");  
	}

	void OnClickHome(object sender, System.EventArgs e) 
	{
	}
	void OnClickItem(object sender, System.EventArgs e) 
	{
	}
	void OnClickList(object sender, System.EventArgs e) 
	{
		// Stops only coroutines on this component, which can cut short a pending SavePlayingLog
		// request.
		StopAllCoroutines();
	}
	/// <summary>
	/// Toggles the mode. BASIC becomes EXPERT, and any other stored value, including an unset key,
	/// becomes BASIC. The new mode is logged to the server, then the question restarts the same way
	/// as OnClickReplay.
	/// </summary>
	void OnClickMode(object sender, System.EventArgs e) 
	{
		MP3Player.Stop();
		Hashtable ht_input = new Hashtable();
		
		if(PlayerPrefs.GetString("DICTATION_MODE").Equals("BASIC")) {
			PlayerPrefs.SetString("DICTATION_MODE", "EXPERT");
			ht_input.Add("di_game_type", "EXPERT");
		} else {
			PlayerPrefs.SetString("DICTATION_MODE", "BASIC");
			ht_input.Add("di_game_type", "BASIC");
		}
		// The coroutine runs on this component, so a later StopAllCoroutines in OnClickList or
		// OnDestroy can abort the request.
		StartCoroutine(SavePlayingLog(ht_input));

		if ( Se03.activeSelf == true ) { 
			Se03.GetComponent<Dict_Sequence03_Setting>().DeleteLabelObject();
		}

		Mp3Play.transform.parent.gameObject.SetActive(true);
		
		Se01.SetActive(false);
		Se02.SetActive(false);
		Se03.SetActive(false);
		
		TimeGauage.SendMessage("ReStartTimeGauage");
		Mp3Play.SendMessage("GameDataSetting");

	}

	/// <summary>
	/// Marks both tutorial flags as played, locally and on the server, then loads the tutorial
	/// scene; the load is skipped if no SceneManager instance exists.
	/// </summary>
	void OnClickTutorial(object sender, System.EventArgs e) 
	{

		PlayerPrefs.SetString( "DICTATION_TUTORIAL_PLAYED", "Y" );
        PlayerPrefs.SetString( "DICTATION_BASIC_TUTORIAL_PLAYED", "Y" );
		//단어 받아쓰기 튜토리얼 초급, 고급 완료로 수정
		Hashtable ht_input = new Hashtable();
		ht_input.Add("tutorial_di_basic_yn", "Y");
		ht_input.Add("tutorial_di_expert_yn", "Y");
		StartCoroutine(SavePlayingLog(ht_input));

        PlayerPrefs.SetString("DICT_TUTO_STATE", "Y");
		if ( SceneManager.getInstance() != null )
		{
			SceneManager.getInstance().LoadScene( Scene.SC_DT_TUT.Attribute(), true );
        }
    }

	/// <summary>
	/// Ends the round on timeout: stops audio, records DICT_TIMEOVER_TRYAGAIN, resets the sequences
	/// without reloading data, and hands off to the score object's StepClear.
	/// </summary>
	void TimeGauageOver( object sender, System.EventArgs e )
	{	
		MP3Player.Stop();
		if ( Se03.activeSelf == true ) { 
			Se03.GetComponent<Dict_Sequence03_Setting>().DeleteLabelObject();
		}
		PlayerPrefs.SetString( "DICT_TIMEOVER_TRYAGAIN", "Y");

		Mp3Play.transform.parent.gameObject.SetActive(true);
		Se01.SetActive(false);
		Se02.SetActive(false);
		Se03.SetActive(false);

		StepScoreEvent.SendMessage("StepClear");	// 인게임 이펙트 후 step_Game_Score 프레팹으로 이동
	}

	/// <summary>
	/// The cast requires sender to be a boxed int; any other type throws InvalidCastException
	/// before anything is stored.
	/// </summary>
	void TimeGauageLifeCount( object sender, System.EventArgs e )
	{
		// The gauge sends its life count; sequence 1 and the step result read it from DICT_LIFE_COUNT.
		PlayerPrefs.SetInt( "DICT_LIFE_COUNT", (int)sender );

		if ( Se01 != null )
		{
			// Matches a life count of exactly 1 while sequence 1 is showing; any other count only
			// updates the stored value.
			if ( Se01.activeSelf == true && sender.ToString() == "1" )
			{
				// fTotalTime is multiplied by 1000 to share runLifeTime's scale; for example, 60
				// and 45000 give 15000 remaining.
				_dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe01RemainTime = Study_TimeGauage_Manager.fTotalTime * 1000f - Study_TimeGauage_Manager.runLifeTime;
				
				//콩가루 날리는거 먼저 정지
				GameObject[] _Confetty = GameObject.FindGameObjectsWithTag("dict_Inco");
				foreach (GameObject Confetty in _Confetty)
				{
					// DestroyImmediate removes the tagged effect objects at once rather than at
					// frame end, before the sequence is hidden.
					DestroyImmediate(Confetty);
				}
				PlayerPrefs.SetString( "DICT_SE01_ONELIFE", "Y");
				
				Mp3Play.transform.parent.gameObject.SetActive(true);
				Se01.SetActive(false);        
				// Sequence 1 hands over directly to sequence 2 playback.
				Mp3Play.SendMessage("mp3PlaySequence02");
			}
		}
		
		if ( Se02 != null )
		{
			// Same cut-off for sequence 2, but no next-sequence message is sent; Se02 only
			// receives CheckAllSetActive before it is hidden.
			if ( Se02.activeSelf == true && sender.ToString() == "1" )
			{
				_dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe02RemainTime = Study_TimeGauage_Manager.fTotalTime * 1000f - Study_TimeGauage_Manager.runLifeTime;
				
				Mp3Play.transform.parent.gameObject.SetActive(true);
				
				// 4지선다 초성, 종성
				Se02.SendMessage("CheckAllSetActive");
				Se02.SetActive(false);			//		mp3PlayStartSentence02 보이스 호출 X
			}
		}

	}

    void TryAgain_List(object sender, System.EventArgs e) 
    {
    }
    /// <summary>
    /// Reloads the current question without stopping audio, restarting the gauge or changing the
    /// index.
    /// </summary>
    void TryAgain_Replay(object sender, System.EventArgs e) 
    {
		if ( Se03.activeSelf == true )
		{ 
			Se03.GetComponent<Dict_Sequence03_Setting>().DeleteLabelObject();
		}
		
		Mp3Play.transform.parent.gameObject.SetActive(true);
		
		Se01.SetActive(false);
		Se02.SetActive(false);
		Se03.SetActive(false);
		
		Mp3Play.SendMessage("GameDataSetting");


    }
    /// <summary>
    /// Advances one question, or ends the list when the number equals the total. For example, with
    /// a total of 10, number 9 becomes 10 and reloads; at 10 the total is reset to 0 and play moves
    /// on to the mission list, a mission restart or chapter clear.
    /// </summary>
    void TryAgain_Next(object sender, System.EventArgs e) 
    {
		if ( Se03.activeSelf == true ) { 
			Se03.GetComponent<Dict_Sequence03_Setting>().DeleteLabelObject();
		}
		if(PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER") == PlayerPrefs.GetInt("DICT_DATA_LIST_TOTAL_COUNT")){
			PlayerPrefs.SetInt("DICT_DATA_LIST_TOTAL_COUNT", 0);

			// 미션 시퀀스 학습 중이라면 해당 미션리스트 페이지로 이동 , 다시 풀기 맞았다면 처음부터 시작하고 문제를 틀리면 미션리스트 페이지로 이동
			if(Dict_sound_progress.MissionYN.Equals("Y") )
			{
				if(Dict_sound_progress.missionClear.Equals(true))
				{
					CommonFunction.MissionChapterListGo();					
				}
				else {
					Mp3Play.SendMessage("initGameDataRestart");
				}
			}
			else {
				//챕터별 클리어화면으로 이동
				_commonfunction.ChapterClearGo();
            }
		}
		else{
			int DataIndex = PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER");
			DataIndex = DataIndex + 1;			
			PlayerPrefs.SetInt("DICT_DATA_LIST_NUMBER", DataIndex);
	
			Mp3Play.transform.parent.gameObject.SetActive(true);
	
			Se01.SetActive(false);
			Se02.SetActive(false);
			Se03.SetActive(false);
			
			Mp3Play.SendMessage("GameDataSetting");
		}  
    }

	/// <summary>
	/// Creating the reward prefab ends this handler early. Resources.Load returns null for a
	/// missing path, and Instantiate(null) then throws.
	/// </summary>
	void StepScoreEnd( object sender, System.EventArgs e )
	{	
		// 미션리스트 보상지급이 있으면 보상지급화면 보여지고 MissionRewardEnd 로 이벤트 넘김
		Hashtable ht_MissionRewardData = Dict_Step_Celar_Handler.arrMissionList;
		if(ht_MissionRewardData != null)
		{
			GameObject MissionChapterClear = (GameObject)Instantiate(Resources.Load("Prefabs/MissionChapterClear"));
			MissionChapterClear.SendMessage("setMissionChapterClear", ht_MissionRewardData);

			return;
		}
		string strTryAgainResult = Dict_Step_Celar_Handler.strTryAgainResult;
		// 다시풀기 맞았다면 다음문제 풀기
		if("Y".Equals(strTryAgainResult)){
			if(PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER") == PlayerPrefs.GetInt("DICT_DATA_LIST_TOTAL_COUNT")){
				PlayerPrefs.SetInt("DICT_DATA_LIST_TOTAL_COUNT", 0);

				// 미션 시퀀스 학습 중이라면 해당 미션리스트 페이지로 이동 , 다시 풀기 맞았다면 처음부터 시작하고 문제를 틀리면 미션리스트 페이지로 이동
				if(Dict_sound_progress.MissionYN.Equals("Y") )
				{
					if (Se03.activeSelf == true)
					{ 
						Se03.GetComponent<Dict_Sequence03_Setting>().DeleteLabelObject();
					}
					
					Mp3Play.transform.parent.gameObject.SetActive(true);
					
					Se01.SetActive(false);
					Se02.SetActive(false);
					Se03.SetActive(false);

					Mp3Play.SendMessage("initGameDataRestart");
				}
				else {
					//챕터별 클리어화면으로 이동
					_commonfunction.ChapterClearGo();
				}
			}
			else{
				if (Se03.activeSelf == true) { 
					Se03.GetComponent<Dict_Sequence03_Setting>().DeleteLabelObject();
				}
				
				// The incremented index is saved to PlayerPrefs before GameDataSetting is sent.
				int DataIndex = PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER");
				DataIndex = DataIndex + 1;			
				PlayerPrefs.SetInt("DICT_DATA_LIST_NUMBER", DataIndex);
				
				Mp3Play.transform.parent.gameObject.SetActive(true);
				
				Se01.SetActive(false);
				Se02.SetActive(false);
				Se03.SetActive(false);
				
				Mp3Play.SendMessage("GameDataSetting");
			}
		}
	}

	/// <summary>
	/// Same reload as TryAgain_Replay, with the question index unchanged.
	/// </summary>
	void StepScoreReplay( object sender, System.EventArgs e )
	{
		if ( Se03.activeSelf == true )
		{ 
			Se03.GetComponent<Dict_Sequence03_Setting>().DeleteLabelObject();
		}
		
		Mp3Play.transform.parent.gameObject.SetActive(true);
		
		Se01.SetActive(false);
		Se02.SetActive(false);
		Se03.SetActive(false);
		
		Mp3Play.SendMessage("GameDataSetting");
	}

	/// <summary>
	/// Continues after the reward screen with the same index logic as StepScoreEnd. On the last
	/// question it goes straight to chapter clear, with no mission-list or restart branch.
	/// </summary>
	void MissionRewardEnd( object sender, System.EventArgs e )
	{
		string strTryAgainResult = Dict_Step_Celar_Handler.strTryAgainResult;
		// 다시풀기 맞았다면 다음문제 풀기
		if("Y".Equals(strTryAgainResult)){
			if(PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER") == PlayerPrefs.GetInt("DICT_DATA_LIST_TOTAL_COUNT")){
				PlayerPrefs.SetInt("DICT_DATA_LIST_TOTAL_COUNT", 0);
				//챕터별 클리어화면으로 이동
				_commonfunction.ChapterClearGo();
			}
			else{
				int DataIndex = PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER");
				DataIndex = DataIndex + 1;			
				PlayerPrefs.SetInt("DICT_DATA_LIST_NUMBER", DataIndex);
				
				Mp3Play.transform.parent.gameObject.SetActive(true);
				
				Se01.SetActive(false);
				Se02.SetActive(false);
				Se03.SetActive(false);
				
				Mp3Play.SendMessage("GameDataSetting");
			}
		}
	}

	/// <summary>
	/// Stops the stored study background sound, coroutines and audio, removes all 16 handlers added
	/// in Start, and clears the shared sentence_code value.
	/// </summary>
	void OnDestroy()
	{
		//학습 백그라운드 사운드 종료
		AudioSource as_study_background = SoundManager.StoredAudioSource[Sound.BGM_STU_DT.Name()] as AudioSource;
		if(as_study_background != null) as_study_background.Stop();
		StopAllCoroutines();
		MP3Player.Stop();  

		Study_TimeGauage_Manager.OnClickReplay			-= new System.EventHandler( OnClickReplay );
		Study_TimeGauage_Manager.OnClickHome			-= new System.EventHandler( OnClickHome );
		Study_TimeGauage_Manager.OnClickItem			-= new System.EventHandler( OnClickItem );
		Study_TimeGauage_Manager.OnClickList			-= new System.EventHandler( OnClickList );
		Study_TimeGauage_Manager.OnClickMode			-= new System.EventHandler( OnClickMode );
		Study_TimeGauage_Manager.OnClickTutorial		-= new System.EventHandler( OnClickTutorial );
		Study_TimeGauage_Manager.OnClickPauseExit		-= new System.EventHandler( OnClickPauseExit );
		Study_TimeGauage_Manager.OnClickPause			-= new System.EventHandler( OnClickPause );
		Study_TimeGauage_Manager.TimeGauageOver			-= new System.EventHandler (TimeGauageOver);
		Study_TimeGauage_Manager.TimeGauageLifeCount    -= new System.EventHandler (TimeGauageLifeCount);
		Study_TryAgain_Manager.TryAgain_List			-= new System.EventHandler (TryAgain_List);
		Study_TryAgain_Manager.TryAgain_Replay			-= new System.EventHandler (TryAgain_Replay);
		Study_TryAgain_Manager.TryAgain_Next			-= new System.EventHandler (TryAgain_Next);
		// 게임 스코어창 - 학습하기(다시풀기)
		GameScore_Multiscreen.StepScoreEnd				-= new System.EventHandler( StepScoreEnd );
		GameScore_Multiscreen.StepScoreReplay			-= new System.EventHandler( StepScoreReplay );
        // 미션보상 - 학습하기(다시풀기)
        MissionReward.MissionRewardEnd                  -= new System.EventHandler(MissionRewardEnd);
        ValueManager.getInstance.hashValue["sentence_code"] = "";
	}

	/// <summary>
	/// Sends ht_input as request tp1053 through a retry wrapper, waits on WWWFactory.isResult, then
	/// reads the final WWW from the retry object rather than the first request. Any remaining error
	/// is thrown inside the coroutine, which ends it.
	/// </summary>
	IEnumerator SavePlayingLog(Hashtable ht_input)
	{
		
		WWW www = WWWFactory.create( "tp1053", ht_input );
		WWWRetry retry = new WWWRetry( www, "tp1053", ht_input );
		
		yield return StartCoroutine( WWWFactory.isResult( retry ) );
		
		www = retry.WWW;
		if( string.IsNullOrEmpty( www.error ) == false )
		{
			throw new System.Exception( www.error );
		}
	}
}
