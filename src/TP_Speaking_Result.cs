/*
 * Runs the speaking-result popup and its audio replay. ShowPopWindow stores the result Hashtable
 * and derives a replay time limit from it. It subscribes to the static MP3Player events, fades in
 * the gray layer and window, and lays out the mission or non-mission buttons and star counts. It
 * then hands off through setResultInit to SpeakingWordPanelAdd, setStarCount and the StarScore
 * coroutine, which ends in the high-score effect or the result sound. The Destroy* methods undo
 * this: they stop coroutines and sound, unsubscribe from MP3Player and hide the window, and
 * DestroyPopWindow then tells UIRoot to load sentence data. Most of this shares state in fields,
 * chiefly hashResult, tutorialMode and the progress timers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TP_Speaking_Result : MonoBehaviour
{
	CommonFunction _commonFunction = new CommonFunction();

    /// <summary>
    /// True when the result's file path contains "sample". It picks the sample sound path in
    /// ContentsOriginalSoundPlay and SpeakingSoundStop instead of MP3Player.Stop in SoundInit.
    /// </summary>
    bool tutorialMode = false;


    /// <summary>
    /// Multiplies the screen size when the gray layer is enlarged, so with 2 the layer spans twice
    /// the screen in each axis.
    /// </summary>
    public float sizeRatio = 2f;
	public float fadeInOutTime = 0.15f;
	public float showAlertWindowTime = 0.1f;

	UITexture texture;
	public GameObject popWindow;
	public GameObject popGrayLayer;
    public GameObject ConversationWindow;
    public GameObject ConversationGrayLayer;

    public GameObject btn_mission_next;
    public GameObject btn_mission_list;
    public GameObject btn_mission_ok;
    /// <summary>
    /// LimitSecond comes from the result (default 40) or from ShowConversationWindow.
    /// TransLimitSecond is derived from it in ShowPopWindow and sets the length of the
    /// recorded-sound progress bar.
    /// </summary>
    float LimitSecond;
    float TransLimitSecond;
    
    UISprite btnRightSprite;
	UISprite btnLeftSprite;
	IMicrophoneHelper interfase_IMicrophoneHelper;

	string strFullPath;

	Hashtable hashResult;

	AudioSource SampleSource;

	float fXposition;

	/// <summary>
	/// Holds every star spawned by StarScore, so DeleteList can destroy them before the next result
	/// is shown.
	/// </summary>
	ArrayList arrItem;

	int iTotalStarCount;

	public GameObject ParentPanel;
	GameObject Stars;
	public GameObject YourMarkObjParent;
	public GameObject PlusScoreObj;
	public GameObject PointScoreObj;
	public UISprite IconFailPass;
    float fXpositionMission;
    int iTotalStarCountMission;
    public GameObject Buttons;
	public GameObject btn_mission_retry;
    public GameObject _HighScoreEffect;
	void Awake()
	{
        _HighScoreEffect.SetActive(false);
		// Requires an object named MicrophoneObject with a MicrophoneHelper to exist at Awake.
		// Recording stop and playback all go through this interface reference.
		interfase_IMicrophoneHelper = GameObject.Find("MicrophoneObject").GetComponent<MicrophoneHelper>();
	}
		
	void FadeIn(GameObject grayLayer, GameObject Window)
	{
		//------그레이 레이어 처리
		BoxCollider bc = grayLayer.GetComponent<Collider>() as BoxCollider;
		// The collider is sized from the layer's scale before that scale is enlarged below.
		bc.size = grayLayer.transform.localScale;
		bc.enabled = true;

		texture = grayLayer.GetComponent<UITexture>();
		texture.enabled = true;
		grayLayer.transform.localScale = new Vector3(Screen.width * sizeRatio, Screen.height * sizeRatio, 1f);
		Color a = texture.color;
		// Only alpha is changed, so the tween fades to the layer's own colour at 0.785 opacity.
		a.a = 0.785f;
		TweenColor.Begin(grayLayer, fadeInOutTime, a);

		//------팝업창 처리
		Window.transform.localScale = 0.01f * Vector3.one;
		// The window starts at 1% size and tweens up to full scale, giving the pop-in effect.
		TweenScale.Begin(Window, showAlertWindowTime, Vector3.one);
	}

	void FadeOut(GameObject grayLayer)
	{
	}

	void OnDestroy()
	{
		//이벤트 제거
		MP3Player.OnPlayFinished -= new EventHandler(OnPlayFinished);
		// MP3Player events are static and would keep calling this destroyed component, so both
		// handlers are removed here.
		MP3Player.OnOpenFinished -= new EventHandler(OnOpenFinished);
		SoundManager.StopNoLoopingSound();

        if (_HighScoreEffect != null)
        {
            _HighScoreEffect.SetActive(false);
        }

        StopAllCoroutines();	//코루틴 사용 중지.
		SoundInit();
		popWindow.SetActive(false);
	}

    void DestroyPopWindow()
	{
		FadeOut(popGrayLayer);
		SoundManager.StopNoLoopingSound();

        if (_HighScoreEffect != null)
        {
            _HighScoreEffect.SetActive(false);
        }

        StopAllCoroutines();	//코루틴 사용 중지.
		SoundInit();

		MP3Player.OnPlayFinished -= new EventHandler(OnPlayFinished);
		MP3Player.OnOpenFinished -= new EventHandler(OnOpenFinished);
		popWindow.SetActive(false);

        // Sent only after the window is hidden and playback is reset.
        GameObject.Find("UIRoot").SendMessage("setSentenceData");
	}

    void DestroyPopWindowRetry()
    {
        // UIRoot receives setSentenceDataRetry first. DestroyPopWindow then sends setSentenceData
        // as well, so both messages arrive in that order.
        GameObject.Find("UIRoot").SendMessage("setSentenceDataRetry");

        DestroyPopWindow();
    }

	void DestroyPopWindowMissionClear()
	{
		FadeOut(popGrayLayer);
		SoundManager.StopNoLoopingSound();

                if (_HighScoreEffect != null)
                {
                    _HighScoreEffect.SetActive(false);
                }
                StopAllCoroutines();	//코루틴 사용 중지.
		SoundInit();

		MP3Player.OnPlayFinished -= new EventHandler(OnPlayFinished);
		MP3Player.OnOpenFinished -= new EventHandler(OnOpenFinished);
		popWindow.SetActive(false);

		// The clear screen is created only for mission results, and it receives the mission_info
		// table directly.
		if (hashResult != null && (hashResult["mission_info"] is Hashtable))
		{
			GameObject missionchapterclear = Instantiate(Resources.Load("Prefabs/MissionChapterClear")) as GameObject;
			missionchapterclear.SendMessage("setMissionChapterClear", hashResult["mission_info"] as Hashtable);
		}
	}

	void DestroyPopWindowInit()
	{
		// Unlike DestroyPopWindow, this path neither stops coroutines nor unsubscribes from
		// MP3Player.
		FadeOut(popGrayLayer);
		SoundInit();
		popWindow.SetActive(false);
	}

    void ShowPopWindow(Hashtable result)
	{
		hashResult = result;
		strFullPath = hashResult.getObject("strFullPath", "").ToString();
        tutorialMode = false;
		// Any path containing "sample" switches playback to the tutorial branch.
		if ((strFullPath.IndexOf("sample") > -1))
		{
            tutorialMode = true;
		}
        string upload_mp3_yn = hashResult.get("upload_mp3_yn", "N");
        LimitSecond = float.Parse(hashResult.getObject("LimitSecond","40").ToString());
        float transTime = 0;
        if (upload_mp3_yn.Equals("Y"))
        {
            // The replay time is 1.3 times the limit, divided by 10, with 20 seconds added to the
            // limit when an mp3 was uploaded. With the default 40: Y gives (40+20)*1.3/10 = 7.8, N
            // gives 40*1.3/10 = 5.2.
            transTime = (LimitSecond + 20f) * 1.3f / 10f;
        }
        else
        {
            transTime = (LimitSecond) * 1.3f / 10f;
        }
        TransLimitSecond = transTime;
		popWindow.SetActive(true);
		MP3Player.OnPlayFinished -= new EventHandler(OnPlayFinished);
		MP3Player.OnOpenFinished -= new EventHandler(OnOpenFinished);
		// Removing the handlers before adding them keeps a repeated ShowPopWindow call from
		// subscribing twice; removing a handler that is not attached does nothing.
		MP3Player.OnPlayFinished += new EventHandler(OnPlayFinished);
		MP3Player.OnOpenFinished += new EventHandler(OnOpenFinished);
        _HighScoreEffect.SetActive(false);

        FadeIn(popGrayLayer, popWindow);

		// member_image must be present in the result. An empty string leaves the image and frame
		// disabled.
		if (hashResult["member_image"].ToString() != "")
		{
			GameObject.Find("member_image_result").BroadcastMessage("LoadTextureFromFileOrWWW", hashResult);
			GameObject.Find("member_image_result").GetComponent<UITexture>().enabled = true;
			GameObject.Find("member_image_frame_result").GetComponent<UISprite>().enabled = true;
		}
        

		iTotalStarCount = 0;
        iTotalStarCountMission = 0;
		if (hashResult["mission_info"] is Hashtable)
		{
            
			PlusScoreObj.SetActive(false);
			PointScoreObj.SetActive(false);
			YourMarkObjParent.SetActive(true);
			ParentPanel.transform.localPosition = new Vector3(-300, ParentPanel.transform.localPosition.y, ParentPanel.transform.localPosition.z);
			// For missions, the top row shows mission_info's basic_starcount and the "your mark"
			// row shows the result's own starcount. Non-mission results show only starcount, in
			// the top row.
			iTotalStarCount = Convert.ToInt32(((Hashtable)hashResult["mission_info"]).getObject("basic_starcount","0").ToString());
            
			
            iTotalStarCountMission = Convert.ToInt32(hashResult.getObject("starcount","0").ToString());

			if(((Hashtable)hashResult["mission_info"]).getObject("chap_pass_yn","N").ToString().Equals("Y")) //다 완료 되었을때
			{
                // Chapter finished and this mission passed: only the OK button remains, centred,
                // and the icon is switched to "pass".
                if (((Hashtable)hashResult["mission_info"]).getObject("pass_yn","N").ToString().Equals("Y")) //현재미션 , 통과여부
				{
					//다 완료 했을때
                    btn_mission_next.SetActive(false);
                    btn_mission_list.SetActive(false);
					btn_mission_retry.SetActive(false);
                    btn_mission_ok.SetActive(true);
					Buttons.transform.localPosition = new Vector3(0, Buttons.transform.localPosition.y, Buttons.transform.localPosition.z);
					IconFailPass.spriteName = IconFailPass.spriteName.Replace("fail","pass");
				}
				else
					//다 완료 했지만 이번거는 실패 했을때
				{
					// Chapter finished but this attempt failed: retry is shown and the buttons
					// shift left to make room.
					btn_mission_retry.SetActive(true);
					Buttons.transform.localPosition = new Vector3(-100, Buttons.transform.localPosition.y, Buttons.transform.localPosition.z);
					btn_mission_next.transform.localPosition = new Vector3(300, btn_mission_next.transform.localPosition.y, btn_mission_next.transform.localPosition.z);
					IconFailPass.spriteName = IconFailPass.spriteName.Replace("pass","fail");
				}
			}
            else if(((Hashtable)hashResult["mission_info"]).getObject("pass_yn","N").ToString().Equals("Y"))   //아직 미션은 남았지만 현재 미션은 통과했을때
			{
				// Chapter not finished but this mission passed: retry is hidden and next is placed
				// at x 100.
				btn_mission_retry.SetActive(false);
				Buttons.transform.localPosition = new Vector3(0, Buttons.transform.localPosition.y, Buttons.transform.localPosition.z);
				btn_mission_next.transform.localPosition = new Vector3(100, btn_mission_next.transform.localPosition.y, btn_mission_next.transform.localPosition.z);
				IconFailPass.spriteName = IconFailPass.spriteName.Replace("fail","pass");
			}
			else //재시도
			{
				btn_mission_retry.SetActive(true);
				Buttons.transform.localPosition = new Vector3(-100, Buttons.transform.localPosition.y, Buttons.transform.localPosition.z);
				btn_mission_next.transform.localPosition = new Vector3(300, btn_mission_next.transform.localPosition.y, btn_mission_next.transform.localPosition.z);
				IconFailPass.spriteName = IconFailPass.spriteName.Replace("pass","fail");
			}
		}
		else //미션이 아닐때
		{
			// Non-mission results show the plus and point score objects and hide the mission star
			// row. SpeakingWordPanelAdd checks that visibility before filling those numbers.
			Buttons.transform.localPosition = new Vector3(0, Buttons.transform.localPosition.y, Buttons.transform.localPosition.z);
			btn_mission_next.transform.localPosition = new Vector3(100, btn_mission_next.transform.localPosition.y, btn_mission_next.transform.localPosition.z);
			PlusScoreObj.SetActive(true);
			PointScoreObj.SetActive(true);
			YourMarkObjParent.SetActive(false);
			ParentPanel.transform.localPosition = new Vector3(-200, ParentPanel.transform.localPosition.y, ParentPanel.transform.localPosition.z);
			iTotalStarCount = Convert.ToInt32(hashResult.getObject("starcount","0").ToString());
		}

		setResultInit();
	}

	void SoundInit()
	{
		//재생바 초기화
        if (GameObject.Find("ResultPlayProgressBar") != null)
        {
            GameObject.Find("ResultPlayProgressBar").GetComponent<UISlider>().value = 0;
        }
        if (GameObject.Find("ResultProgressbarIcon") != null)
        {
            // 0.03 equals 6/200, the lower bound the progress coroutines lerp from, so the icon
            // rests where a new replay starts.
            GameObject.Find("ResultProgressbarIcon").GetComponent<UISlider>().value = 0.03f;
        }


        if (tutorialMode == true)
        {
            _commonFunction.SpeakingSoundStop();
        }
        else
        {
            MP3Player.Stop();
        }
        // Recording playback is stopped on every reset, whichever sound source was in use.
        interfase_IMicrophoneHelper.RecordingSound_Stop();
	}

	/// <summary>
	/// 화면을 초기화 화는 함수
	/// </summary>
	void setResultInit()
	{
		// Resets the bar and both replay buttons to "_off" before the score panel is filled.
		GameObject.Find("ResultPlayProgressBar").GetComponent<UISlider>().value = 0;

		btnRightSprite = GameObject.Find("btn_sound_right").GetComponentInChildren<UISprite>();
		btnLeftSprite = GameObject.Find("btn_sound_left").GetComponentInChildren<UISprite>();

		btnLeftSprite.spriteName = btnLeftSprite.spriteName.Replace("_on", "_off");
		btnRightSprite.spriteName = btnRightSprite.spriteName.Replace("_on", "_off");

		StartCoroutine("SpeakingWordPanelAdd");
	}


    /// <summary>
    /// 기준점 이상을 달성한 경우 하이스코어 이벤트
    /// </summary>
    /// <returns></returns>
    IEnumerator HighScoreEvent()
    {
        // The sequence takes 2.5 seconds: a 0.5 s wait, then the effect and clear sound, then the
        // result sound 1 s later, then the effect is hidden after another 1 s.
        yield return new WaitForSeconds(0.5f);

        //하이스코어 이펙트  
        _HighScoreEffect.SetActive(true);
        SoundManager.PlaySound(Sound.EFF_STU_CLR_STO);
        yield return new WaitForSeconds(1.0f);
        setResultSound();
        yield return new WaitForSeconds(1.0f);
        _HighScoreEffect.SetActive(false);

    }


	IEnumerator PlayingMpSoundAndSetting()		//원어민 소리 듣기 재생바
	{
		GameObject PlayingBar = GameObject.Find("ResultPlayProgressBar");
		GameObject IconBar = GameObject.Find("ResultProgressbarIcon");
        if (PlayingBar != null && IconBar != null)
		{
			MP3Player.Play();
			// The bar follows elapsed frame time measured against the clip length, not the
			// player's actual position. Example: with Length 4 and nowTime 2, progress is
			// Lerp(0.03, 1, 0.5) = 0.515.
			ListenTime = MP3Player.Length;
			nowTime = 0;
			float progressTime = 0;
			Progressbar resultProgress = PlayingBar.GetComponent<Progressbar>();
			Progressbar iconProgress = IconBar.GetComponent<Progressbar>();
			
			while (nowTime < ListenTime)
			{
				progressTime = Mathf.Lerp(6f / 200f, 1f, nowTime / ListenTime);

				nowTime += Time.deltaTime;	//시간을 측정해서 실제 재생시간과 비교하여 자동으로 재생바 설정

				resultProgress.SendMessage("UpdateProgressbar", progressTime);
				iconProgress.SendMessage("UpdateProgressbar", progressTime);

				yield return null;
			}

			// Setting the bar to 1 marks the replay finished. The play methods read a value
			// strictly between 0 and 1 as "still playing" and ignore clicks then.
			PlayingBar.GetComponent<UISlider>().value = 1f;
		}
	}

	void ContentsOriginalSoundPlay()	//원어민 음성 재생
	{
		// Clicks are ignored while MP3Player is playing or the bar is mid-way.
		if(MP3Player.isPlaying) return;	
		if (GameObject.Find("ResultPlayProgressBar").GetComponent<UISlider>().value > 0 && GameObject.Find("ResultPlayProgressBar").GetComponent<UISlider>().value < 1)
		{
			return;
		}

		SoundInit();
		GameObject.Find("ResultPlayProgressBar").GetComponent<UISlider>().value = 0;
        if (tutorialMode == true)
		{
			// The tutorial path updates the buttons and starts the bar itself. The normal path
			// only opens the file and leaves that to OnOpenFinished.
			SampleSource = SoundManager.PlaySound(Sound.TUT_LS_DICT);
			btnRightSprite.spriteName = btnRightSprite.spriteName.Replace("_off", "_on");
			btnLeftSprite.spriteName = btnLeftSprite.spriteName.Replace("_on", "_off");
			MP3Player.Open(strFullPath);
			StartCoroutine("PlayingMpSoundAndSetting");
		}
		else 
		{
			MP3Player.Open(strFullPath);
		}
	}

	void ContentsRecordSoundPlay() //내가 녹음한 소리 재생
	{
		if(MP3Player.isPlaying) return;	
		if (GameObject.Find("ResultPlayProgressBar").GetComponent<UISlider>().value > 0 && GameObject.Find("ResultPlayProgressBar").GetComponent<UISlider>().value < 1)
		{
			return;
		}

		GameObject.Find("ResultPlayProgressBar").GetComponent<UISlider>().value = 0;
		SoundInit();
		if (interfase_IMicrophoneHelper.GetMicCheck())
		{
		    AudioClip recodingClip = interfase_IMicrophoneHelper.GetRecodingClip();

			if (recodingClip != null)
			{
		        // The clip length is rounded up to whole seconds, so a 2.3 s recording is played
		        // for 3.
		        int Second = Mathf.CeilToInt(recodingClip.length);
		        interfase_IMicrophoneHelper.Recording_Play(Second);
			}
			else
			{
				Debug.Log("녹음된 클립이 존재하지 않습니다.");
			}
		}
        // The buttons switch to the recording side and the bar starts even when no clip exists.
        btnRightSprite.spriteName = btnRightSprite.spriteName.Replace("_on", "_off");
        btnLeftSprite.spriteName = btnLeftSprite.spriteName.Replace("_off", "_on");

        StartCoroutine("PlayingMpSoundAndSettingRecord");
	}
	/// <summary>
	/// Shared by both progress coroutines and reset at the start of each.
	/// </summary>
	float nowTime;
	float ListenTime;
    IEnumerator PlayingMpSoundAndSettingRecord()		//녹음된 소리 듣기 재생바
	{
		// The recorded-sound bar runs for TransLimitSecond plus 3 seconds, for example 5.2 + 3 =
		// 8.2 s, regardless of the clip's real length.
		ListenTime = TransLimitSecond+3;
		nowTime = 0;
		float progressTime = 0;
		while (nowTime < ListenTime)
		{
			progressTime = Mathf.Lerp(6f / 200f, 1f, nowTime / ListenTime);
			nowTime += Time.deltaTime;	//시간을 측정해서 실제 재생시간과 비교하여 자동으로 재생바 설정
			GameObject.Find("ResultPlayProgressBar").GetComponent<Progressbar>().SendMessage("UpdateProgressbar", progressTime);
			GameObject.Find("ResultProgressbarIcon").GetComponent<Progressbar>().SendMessage("UpdateProgressbar", progressTime);

			yield return null;
		}

		GameObject.Find("ResultPlayProgressBar").GetComponent<UISlider>().value = 1f;
	}

	void SpeakingWordPanelAdd()
	{
		string wordString = hashResult.getObject("word_score","").ToString().Trim();

		// Only the UISprite components under each number display are destroyed, not their
		// GameObjects, so NumberToString redraws into the same holders.
		var DestroyObjInfo = gameObject.GetComponentsInChildren<CommonNumberToSprite>();
		foreach (CommonNumberToSprite item in DestroyObjInfo)
		{
			UISprite[] DestroyObjInfoImage = item.GetComponentsInChildren<UISprite>();
			foreach (UISprite item2 in DestroyObjInfoImage)
			{
				Destroy(item2);
			}
		}
		GameObject.Find("TotalScore").GetComponent<CommonNumberToSprite>().NumberToString(hashResult.getObject("score","0").ToString());

		if (PlusScoreObj.activeSelf.Equals(true))
		{
			GameObject.Find("SentencePoint").GetComponent<CommonNumberToSprite>().NumberToString(hashResult.getObject("plus_point","0").ToString());
		}
		if (PointScoreObj.activeSelf.Equals(true))
		{
			GameObject.Find("SentenceAddPoint").GetComponent<CommonNumberToSprite>().NumberToString(hashResult.getObject("add_point","0").ToString());
		}

		GameObject.Find("ScoreKind_1").GetComponent<CommonNumberToSprite>().NumberToString(hashResult.getObject("pronunciation","0").ToString());
		GameObject.Find("ScoreKind_2").GetComponent<CommonNumberToSprite>().NumberToString(hashResult.getObject("intonation","0").ToString());
		GameObject.Find("ScoreKind_3").GetComponent<CommonNumberToSprite>().NumberToString(hashResult.getObject("accent","0").ToString());
		GameObject.Find("ScoreKind_4").GetComponent<CommonNumberToSprite>().NumberToString(hashResult.getObject("duration","0").ToString());

		// Receives the trimmed word_score string, which is empty when the key is missing.
		GameObject.Find("ResultSpeakingWordPanel").SendMessage("setSpeakingResultLabel", wordString);
        
		setStarCount();
	}

	void setStarCount()
	{
		Stars = Resources.Load("Prefabs/GameScoreStar") as GameObject;

		// Stars from the previous result are destroyed before the list is replaced.
		DeleteList();
		arrItem = new ArrayList();

		fXposition = 0f;
        fXpositionMission = 0f;
		// Both x positions restart at 0, so each row is laid out from its parent's origin.
		StartCoroutine("StarScore", iTotalStarCount);
	}

	void DeleteList()
	{
		if(arrItem != null)
		{
			foreach( GameObject item in arrItem)
			{
				NGUITools.Destroy(item);
			}
		}
	}

	IEnumerator StarScore(int iCount)
	{
		for(int i = 0; i < iCount; i++)
		{
			SoundManager.PlaySound(Sound.EFF_STU_CLR_STR);

			GameObject item = GameObject.Instantiate(Stars) as GameObject;

			item.transform.parent = ParentPanel.transform;
			item.transform.localScale = new Vector3(Stars.transform.localScale.x, Stars.transform.localScale.y, Stars.transform.localScale.z);
			item.GetComponent<UISprite>().width = Stars.GetComponent<UISprite>().width;
			item.GetComponent<UISprite>().height = Stars.GetComponent<UISprite>().height;
			// Stars sit 75 units apart along x, so three stars land at 0, 75 and 150. Each one
			// pops in from double size over 1 s, 0.2 s after the previous one.
			item.transform.localPosition = new Vector3(fXposition, 0, 0);
			item.GetComponent<UISprite>().depth = 50;
			item.GetComponent<UISprite>().spriteName = "result_clear_icon_star_on";
			fXposition = fXposition + 75;
			item.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
			iTween.ScaleFrom(item, new Vector3(2f, 2f, 2f), 1f);
			

			arrItem.Add(item);
			
			yield return new WaitForSeconds(0.2f);
		}

        // The second row is drawn under YourMarkObjParent only when TP_Speaking.MissionYN is "Y".
        if (TP_Speaking.MissionYN.Equals("Y"))
        {
            for (int i = 0; i < iTotalStarCountMission; i++)
            {
                SoundManager.PlaySound(Sound.EFF_STU_CLR_STR);

                GameObject item = GameObject.Instantiate(Stars) as GameObject;

                item.transform.parent = YourMarkObjParent.transform;
                item.transform.localScale = new Vector3(Stars.transform.localScale.x, Stars.transform.localScale.y, Stars.transform.localScale.z);
                item.GetComponent<UISprite>().width = Stars.GetComponent<UISprite>().width;
                item.GetComponent<UISprite>().height = Stars.GetComponent<UISprite>().height;
                item.transform.localPosition = new Vector3(fXpositionMission, 0, 0);
                item.GetComponent<UISprite>().depth = 50;
                item.GetComponent<UISprite>().spriteName = "result_clear_icon_star_on";
                fXpositionMission = fXpositionMission + 75;
                item.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
                iTween.ScaleFrom(item, new Vector3(2f, 2f, 2f), 1f);


                arrItem.Add(item);

                yield return new WaitForSeconds(0.2f);
            }
        }
        // A score equal to or above high_score counts as a high score. Example: high_score 80 and
        // score 85 triggers HighScoreEvent for non-mission play, while missions go straight to the
        // result sound.
        if (float.Parse(hashResult.getObject("high_score", "0").ToString()) <= float.Parse(hashResult.getObject("score", "0").ToString()))
        {
            if (TP_Speaking.MissionYN.Equals("N"))
            {
                StartCoroutine("HighScoreEvent");
            }
            else
            {
                setResultSound();
            }

        }
        else
        {
            setResultSound();
        }

	}
	void setResultSound()
	{
        // The sound always follows the result's own starcount, even for missions whose top row
        // shows basic_starcount.
        string _iTotalStarCount = hashResult.getObject("starcount", "0").ToString();
        _commonFunction.SpeakingResultEffectSound(_iTotalStarCount);
	}

	void DestroyConversationWindow(string CType)
	{
		FadeOut(ConversationGrayLayer);
		ConversationWindow.SetActive(false);
		// UIRoot receives the chosen conversation side, "A" or "B", after the window is hidden.
		GameObject.Find("UIRoot").SendMessage("ConversationModeStart",CType);
	}
	
	void ShowConversationWindow(int limit)
	{
        // Only LimitSecond is stored here. TransLimitSecond changes only when ShowPopWindow runs.
        LimitSecond = limit;
		ConversationWindow.SetActive(true);
		FadeIn(ConversationGrayLayer, ConversationWindow);
	}

	/// <summary>
	/// MP3 파일이 모두 open 되었을 때 호출되는 이벤트.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void OnOpenFinished(object sender, EventArgs e)
	{
		//Sample Audio가 재생되어야 할 경우 호출됨.
		btnRightSprite.spriteName = btnRightSprite.spriteName.Replace("_off", "_on");
        // Runs when MP3Player finishes opening a file. It switches the buttons to the
        // original-voice side and starts the progress bar, so the bar begins only once the file is
        // open.
        btnLeftSprite.spriteName = btnLeftSprite.spriteName.Replace("_on", "_off");

		StartCoroutine("PlayingMpSoundAndSetting");
	}

	/// <summary>
	/// MP3 파일의 재생이 완료될 때 호출되는 이벤트.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void OnPlayFinished(object sender, EventArgs e)
	{
	}
}
