/*
 * Runs the study screen's countdown gauge and three-heart life display, along with the pause menu,
 * the item toggle and the error-report panel. TimeStart is the core coroutine: each frame it moves
 * fNowTime toward fTotalTime and draws the remaining fraction on TimeGauage. When time runs out it
 * either takes a heart and restarts itself, or, while isJustDecline is set, stops. The static
 * fields hold the clock and life count, and the static events report pause, navigation, life count
 * and game over to subscribers. Most private methods have no caller in this class; the popup
 * handlers are invoked by message name. Pausing sets Time.timeScale to 0, and the resume paths set
 * it back to 1 before sliding the menus away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class Study_TimeGauage_Manager : MonoBehaviour
{
	/// <summary>
	/// TimegauagePause reads GameName, NowChapterNumber, TotalChapterNumber and ChapterName with
	/// the indexer, so those keys must be present. The code keys go through getObject with an empty
	/// default.
	/// </summary>
	public static Hashtable ht_label_setting;	// main view에서 받아오는 다국어 Hashtable

	CommonFunction _commonfunction = new CommonFunction();	// 공통함수 선언

	public GameObject TimeGauage;
	public GameObject Life01;
	public GameObject Life02;
	public GameObject Life03;

	public GameObject PauseMenu;
	public GameObject Graylayer;
	public GameObject ButtonExit;
	public GameObject ButtonPause;
	public GameObject ErrorReport;

	public GameObject LabelGameName;	// 상단 Game 명
	public GameObject LabelChapterNumber;	// 상단 챕터 번호
	public GameObject LabelChapterName;	// 상단 챕터명

	public GameObject ButtonGameMode;	// BASIC,EXPERT 모드

	public GameObject MinusLifeCheck;

	/// <summary>
	/// Start replaces whatever is assigned here with a fresh GameItemCarrier prefab instance. It is
	/// shown and hidden by sending it MoveUpEvent and MoveDownEvent.
	/// </summary>
	public GameObject ItemCarrier;		// 게임 화면에 사용된 아이템을 보여주는 이미지

	public GameObject overLifeCount;	//게이지 바의 100%가 넘은 라이프 수치 표시
	public GameObject btnItem;          //아이템

	public GameObject ErrPopUpList;	// 오류신고 팝업리스트박스
	public GameObject ErrSpriteLabel;	// 오류신고 팝업 리스트 라벨

	/// <summary>
	/// These four codes are copied from ht_label_setting in TimegauagePause and sent by
	/// initErrorReportSend, so a report only carries codes after a pause has filled them.
	/// </summary>
	private string strErrChapterCode;
	private string strErrGoodsCode;
	private string strErrSentenceCode;
	private string strErrChapterServiceType;

	/// <summary>
	/// Assigned in TimagauageErrReportOK before initErrorReportSend starts, and read by
	/// initErrorReportSend.
	/// </summary>
	private UIInput ErrReportText;		// 오류신고 팝업 에디트 박스


	/// <summary>
	/// The tween-finish callbacks move selectRoot and all its children between the ErrorReport
	/// layer and SelectCamera's layer.
	/// </summary>
	public GameObject selectRoot;
	public Camera SelectCamera;
	/// <summary>
	/// Loop flag for the FeverMode coroutine; FeverFinished clears it to end the pulsing.
	/// </summary>
	bool isFeverMode;

	/// event
	public static event EventHandler  OnClickPause;
	public static event EventHandler  OnClickReplay;
	public static event EventHandler  OnClickHome;
	public static event EventHandler  OnClickList;
	public static event EventHandler  OnClickItem;
	public static event EventHandler  OnClickTutorial;
	public static event EventHandler  OnClickMode;
	public static event EventHandler  OnClickPauseExit;
	public static event EventHandler  TimeGauageOver;
	public static event EventHandler  TimeGauageLifeCount;

	public Camera cameraOthSize;
	public GameObject TryAgain;

	/// <summary>
	/// 3 means all hearts lit. Values above 3 appear as an overflow number through OverLifeSetting.
	/// TimeStart resets the count to 3 and ends the game once it reaches 0. Being static, the value
	/// is not reset by Start.
	/// </summary>
	public static int iLifeCount = 3;   // back_on 100% 보다 안넘었다는 가정 하에
	/// <summary>
	/// Seconds allowed per question, set outside this class. The gauge fill is fNowTime /
	/// fTotalTime.
	/// </summary>
	public static float fTotalTime;		// 한 문제를 푸는 시간
	/// <summary>
	/// fTotalRunTime only gains frame time. NewTotalRunTime also gains MinusTimeGauage penalties.
	/// Only ReStartTimeGauage zeroes both.
	/// </summary>
	public static float fTotalRunTime = 0;   // GetScore 시간을 확인하기 위한 변수 두개
	public static float NewTotalRunTime = 0;
	public static bool isTryagainState = true;  // 프리팹 중복 생성 방지

	/// <summary>
	/// Elapsed time in whole milliseconds, taken at the start of each frame. For example, fNowTime
	/// 2.5 gives 2500.
	/// </summary>
	public static int runLifeTime;		// 라이프 시간을 계산하기 위한 변수

	/// <summary>
	/// Elapsed time on the current question. It counts up from 0, while the gauge counts down.
	/// </summary>
	public static float fNowTime = 0;
	/// <summary>
	/// When false, TimegauageItem ignores clicks.
	/// </summary>
	public static bool isItemState;

	float fill;
	/// <summary>
	/// Picks the expiry path in TimeStart: false costs a heart and restarts the clock, true just
	/// stops.
	/// </summary>
	bool isJustDecline;
	public static bool isitemOnOff;  // 게임화면에 아리템을 늘어놓은 상태인 경우 true 을 리턴

	/// <summary>
	/// Set true in MoveRightPauseMenu and false on the exit paths, but only when the matching event
	/// has subscribers.
	/// </summary>
	public bool IsPauseState;

	private void Start ()
	{
		// 오류신고
		List<string> nTempErr = new List<string>();
		// "Select" is the first item and the default value. TimagauageErrReportOK refuses to send
		// while it is selected. initErrorReportSend identifies the other items by rebuilding the
		// same "n. " + localized text.
		nTempErr.Add("Select");
		nTempErr.Add("1. " + Localization.Get("STUDY_SELECT_DEF_MISSPELLING"));
		nTempErr.Add("2. " + Localization.Get("STUDY_SELECT_DEF_MISTRANSLATION"));
		nTempErr.Add("3. " + Localization.Get("STUDY_SELECT_DEF_SOUND"));
		nTempErr.Add("4. " + Localization.Get("STUDY_SELECT_DEF_IMAGE"));
		nTempErr.Add("5. " + Localization.Get("STUDY_SELECT_DEF_ETC"));

		ErrPopUpList.GetComponent<UIPopupList>().items = nTempErr;
		ErrPopUpList.GetComponent<UIPopupList>().value = "Select";


		PlayerPrefs.SetString("PLAY_MODE", "Study");	// HomeObj Panel버튼과 playerpref 스키마 중복으로 함수명 변경
		// Both handlers are removed in OnDestroy so the static events stop holding this destroyed
		// component.
		ComboManager.FeverStart += FeverStart;		// event handler
		ComboManager.FeverFinished += FeverFinished;    // event handler

		isitemOnOff = false;
		isItemState = true;
		isFeverMode = false;

		overLifeCount.SetActive(false);

		// X = orthographicSize * -Screen.width / 2; with size 1 and width 1024 that is -512. The
		// pause menu sits 142 further left, and MoveRightPauseMenu slides it to -512 + 142.
		transform.Find("TimeGauageObj").transform.localPosition = new Vector3(cameraOthSize.orthographicSize * -Screen.width * 0.5f, 0, -1f);
		PauseMenu.transform.localPosition = new Vector3(cameraOthSize.orthographicSize * -Screen.width * 0.5f - 142f, 0, -2f);

		// 오류신고 패널 배치
		GameObject tempGam = ErrPopUpList.transform.Find("Sprite").gameObject;
		// Panel width is the scaled screen width minus 284; with 1024 that gives 740. The dropdown
		// is 120 narrower (620), and its label sits 20 in from the left edge (-290).
		ErrorReport.transform.Find("BG").GetComponent<UISprite>().width = (int)(cameraOthSize.orthographicSize * Screen.width - 284);
		ErrorReport.transform.Find("BG").GetComponent<UISprite>().height = 704;
		tempGam.GetComponent<UISprite>().width = (int)(ErrorReport.transform.Find("BG").GetComponent<UISprite>().width - 120);
		tempGam.GetComponent<UISprite>().height = 51;
		ErrPopUpList.transform.Find("Label").transform.localPosition = new Vector3((-tempGam.GetComponent<UISprite>().width / 2) + 20 , 0, -0.5f);

		// The collider is rebuilt from the resized widgets so clicks match the new bounds. Its
		// center is pushed back by next depth * 0.25.
		int num000 = NGUITools.CalculateNextDepth(ErrPopUpList);
		Bounds tempValue000 = NGUIMath.CalculateRelativeWidgetBounds(ErrPopUpList.transform);
		ErrPopUpList.GetComponent<BoxCollider>().center = tempValue000.center + Vector3.back * (num000 * 0.25f);
		ErrPopUpList.GetComponent<BoxCollider>().size = new Vector3(tempValue000.size.x, tempValue000.size.y, 0f);

		GameObject tempGam2 =	ErrorReport.transform.Find("TextInput").transform.Find("Background").gameObject;
		GameObject tempGam3 =	ErrorReport.transform.Find("TextInput").transform.Find("UIPanel").transform.Find("Label").gameObject;
		tempGam2.GetComponent<UISprite>().width = ErrorReport.transform.Find("BG").GetComponent<UISprite>().width - 120;
		tempGam2.GetComponent<UISprite>().height = 392;
		tempGam3.transform.localPosition = new Vector3((-tempGam2.GetComponent<UISprite>().width / 2) + 23, (tempGam2.GetComponent<UISprite>().height / 2) - 30, -2);
		tempGam3.GetComponent<UILabel>().width = tempGam2.GetComponent<UISprite>().width - 45;

		ErrSpriteLabel.transform.localPosition = new Vector3((-ErrorReport.transform.Find("BG").GetComponent<UISprite>().width / 2) + 68, 285, -1f);

		GameObject TextInput = ErrorReport.transform.Find("TextInput").gameObject;
		int num = NGUITools.CalculateNextDepth(TextInput);
		Bounds tempValue = NGUIMath.CalculateRelativeWidgetBounds(TextInput.transform);
		TextInput.GetComponent<BoxCollider>().center = tempValue.center + Vector3.back * (num * 0.25f);
		TextInput.GetComponent<BoxCollider>().size = new Vector3(tempValue.size.x, tempValue.size.y, 0f);

		// Places the exit button 38 units in from the top-right corner.
		ButtonExit.transform.localPosition = new Vector3(cameraOthSize.orthographicSize * Screen.width/2f-38f, cameraOthSize.orthographicSize * Screen.height/2f - 38f, 0);
		ErrorReport.SetActive(false);
		PauseMenu.SetActive(false);
		Graylayer.SetActive(false);

		ButtonExit.SetActive(false);

		// One TryAgain instance per Start, hidden until LoseLifeTimeGauage or
		// JustLostLifeTimeGauage shows it.
		TryAgain = Instantiate(Resources.Load("Prefabs/Study_TryAgain")) as GameObject;
		TryAgain.transform.parent = gameObject.transform;
		TryAgain.transform.localScale = Vector3.one;
		TryAgain.transform.localPosition = new Vector3(0.0f, 0.0f, -2);
		TryAgain.transform.localRotation = Quaternion.identity;
		TryAgain.SetActive(false);



		// Position, scale and rotation are set before reparenting. Assigning transform.parent
		// keeps the world transform, so these act as world values. Without a
		// GameItemCarrier4Rotation object the carrier stays at the scene root.
		ItemCarrier = Instantiate(Resources.Load("Prefabs/GameItemCarrier")) as GameObject;

		ItemCarrier.transform.localPosition = new Vector3(0, 0, -2f);
		ItemCarrier.transform.localScale = Vector3.one;
		ItemCarrier.transform.localRotation = Quaternion.identity;
		GameObject parent = GameObject.Find("GameItemCarrier4Rotation");

		if(parent != null)
		ItemCarrier.transform.parent = parent.transform;


		// Study kind "SP" hides the item button and the mode toggle, and "LI" hides only the mode
		// toggle. Any mission_seq other than "0" hides both.
		if("SP".Equals(_commonfunction.SelStudyKind(ValueManager.getInstance.hashValue["study_kind"].ToString())))
		{
			transform.Find("TimeGauageObj").transform.Find("btnItem").gameObject.SetActive(false);
			ButtonGameMode.transform.parent.transform.gameObject.SetActive(false);
		}

		if("LI".Equals(_commonfunction.SelStudyKind(ValueManager.getInstance.hashValue["study_kind"].ToString())))
		{
			ButtonGameMode.transform.parent.transform.gameObject.SetActive(false);
		}

		if(!ValueManager.getInstance.hashValue["mission_seq"].ToString().Equals("0"))
		{
			transform.Find("TimeGauageObj").transform.Find("btnItem").gameObject.SetActive(false);
			ButtonGameMode.transform.parent.transform.gameObject.SetActive(false);
		}
	}
		
	/// <summary>
	/// Full reset of hearts, clock, run-time counters and ItemManager.iUseItemAmount. It neither
	/// stops nor starts the timer coroutine.
	/// </summary>
	private void ReStartTimeGauage()
	{
		isJustDecline = false;

		Life01.GetComponent<UISprite>().spriteName = "icon_heart_on";
		Life02.GetComponent<UISprite>().spriteName = "icon_heart_on";
		Life03.GetComponent<UISprite>().spriteName = "icon_heart_on";

		fNowTime = 0;
		fTotalRunTime = 0;
		NewTotalRunTime = 0;

		ItemManager.iUseItemAmount = 0;
		iLifeCount = 3;
		TimeGauage.GetComponent<UISprite>().fillAmount = 1;
	}

	/// <summary>
	/// Resets only the current question's clock. Setting isJustDecline makes the next expiry stop
	/// instead of costing a heart.
	/// </summary>
	private void TimeGauageInit()
	{
		isJustDecline = true;

		fNowTime = 0;
		TimeGauage.GetComponent<UISprite>().fillAmount = 1;
	}

	/// <summary>
	/// Unlike the Plus and Minus methods, this does not stop running coroutines before starting
	/// TimeStart.
	/// </summary>
	private void StartTimeGauage()
	{
		isJustDecline = false;

		StartCoroutine(TimeStart());
	}

	private void PauseTimeGauage()
	{
		// StopAllCoroutines also halts any menu slide or fever loop started from this component.
		// fNowTime is kept, so a later TimeStart resumes from the same point.
		StopCoroutine("TimeStart");
		StopAllCoroutines();
	}
		
	private void PlusTimeGauage(float fPlusTime)
	{
		// Adds time by lowering elapsed time, floored at 0. With fNowTime 7, adding 3 gives 4 and
		// adding 10 gives 0.
		fNowTime -= fPlusTime;
		if(fNowTime < 0)
			fNowTime = 0;

		StopAllCoroutines();
		StartCoroutine(TimeStart());
	}

	private void MinusTimeGauage(float fMinusTime)
	{
		// The penalty counts toward NewTotalRunTime but not fTotalRunTime. If the clamp reaches
		// fTotalTime, the restarted TimeStart skips its loop and handles expiry at once.
		NewTotalRunTime += fMinusTime;
		fNowTime += fMinusTime;

		if(fNowTime > fTotalTime)
			fNowTime = fTotalTime;

		StopAllCoroutines();
		StartCoroutine(TimeStart());
	}

	// Score에 따라서 추가되는 생명을 삭제한다
	private void MinusLifeTimeGauage()
	{
		// No lower bound here. If this reaches 0, the restarted TimeStart takes its game-over
		// branch and fires TimeGauageOver.
		iLifeCount--;
		LifeSpriteChange(iLifeCount);

		if("speak".Equals(_commonfunction.SelStudyKind(ValueManager.getInstance.hashValue["study_kind"].ToString()))) {
			MinuseLifeEffect();
		}

		StopAllCoroutines();
		StartCoroutine(TimeStart());
	}

	// 아이템이 없을 때 생명이 깎이는 메소드
	private void LoseLifeTimeGauage()
	{
		// With two or more hearts, one is lost and the clock restarts. With one or fewer,
		// everything is reset to 3 full hearts, TryAgain is shown, and TimeGauageOver fires
		// without restarting the clock.
		if(iLifeCount >= 2)
        {
			iLifeCount--;
			LifeSpriteChange(iLifeCount);

			StopAllCoroutines();
			StartCoroutine(TimeStart());
		}
        else
        {
			StopAllCoroutines();

			Life01.GetComponent<UISprite>().spriteName = "icon_heart_on";
			Life02.GetComponent<UISprite>().spriteName = "icon_heart_on";
			Life03.GetComponent<UISprite>().spriteName = "icon_heart_on";

			fNowTime = 0;

			iLifeCount = 3;
			TimeGauage.GetComponent<UISprite>().fillAmount = 1;

			TryAgain.SetActive(true);

			if(TimeGauageOver != null)
				TimeGauageOver(this, null);		// 메인 화면의 프리팹 화면을 넘기는 이벤트 핸들러
		}
	}

	// 일단 멈춰 읽기 재도전 문제로 구현
	private void JustLostLifeTimeGauage(string point)
	{
		// Same as LoseLifeTimeGauage, except the lose-one branch does not restart the clock.
		if(iLifeCount >= 2)
		{
			iLifeCount--;
			LifeSpriteChange(iLifeCount);
		}
		else
		{
			StopAllCoroutines();

			Life01.GetComponent<UISprite>().spriteName = "icon_heart_on";
			Life02.GetComponent<UISprite>().spriteName = "icon_heart_on";
			Life03.GetComponent<UISprite>().spriteName = "icon_heart_on";

			fNowTime = 0;

			iLifeCount = 3;
			TimeGauage.GetComponent<UISprite>().fillAmount = 1;

			TryAgain.SetActive(true);
			// int.Parse("12345") formatted with "#,##0" shows "12,345". A non-numeric point throws
			// before TimeGauageOver fires.
			TryAgain.GetComponent<Study_TryAgain_Manager>().label.text = int.Parse(point).ToString("#,##0");			// 천단위마다 , 붙이기

			if(TimeGauageOver != null)
				TimeGauageOver(this, null);		// 메인 화면의 프리팹 화면을 넘기는 이벤트 핸들러
		}
	}

	// 시간차가 생겨서 게임이 끝났을 때 시간 경과를 초기화 하는 메소드
	private void JustDeclineTimeGauage()
	{
		// Starts the clock in stop-on-expiry mode without stopping coroutines already running.
		isJustDecline = true;

		StartCoroutine(TimeStart());
	}

	IEnumerator TimeStart()
	{
		// Runs on every (re)start, so the overflow display and the TimeGauageLifeCount event track
		// the current count. That event passes the count itself as sender.
		OverLifeSetting();

		if(TimeGauageLifeCount != null)
			TimeGauageLifeCount(iLifeCount, null);

		if(iLifeCount > 0)
		{
			while(fNowTime < fTotalTime)
			{
				runLifeTime = (int)(fNowTime * 1000);

				// Fill is computed before this frame's delta is added. With fTotalTime 10 and
				// fNowTime 2.5, Lerp(1, 0, 0.25) gives 0.75.
				fill = Mathf.Lerp(1, 0, fNowTime/fTotalTime);

				fNowTime += Time.deltaTime;
				fTotalRunTime += Time.deltaTime;			// 최종 시간을 찾기름 충전 시간을 제외하지 않는 변수
				NewTotalRunTime += Time.deltaTime;

				TimeGauage.GetComponent<UISprite>().fillAmount = fill;


				// On the last heart with under 10% left, the pause button collider is disabled. It
				// is re-enabled only when the loop runs to the end, or by PauseBtnEnable or
				// ItemAndPauseEnable.
				if(fill < 0.1f && iLifeCount == 1)
				{
					PauseBtnDisable();
				}
				yield return null;
			}
			PauseBtnEnable();

			fNowTime = fTotalTime;

			if(!isJustDecline)			// 그냥 life가 줄어드는 메소드 일 때
			{
				// Starts a new TimeStart and lets this one finish, so the loop keeps one runner.
				// If the count is now 0, the new run goes straight to the game-over branch.
				iLifeCount--;
				LifeSpriteChange(iLifeCount);

				fNowTime = 0;
				MinuseLifeEffect ();
				StartCoroutine(TimeStart());

			}
			else if(isJustDecline)	// 시간 차로 인해 끝나야 하는 경우
			{
				// Called from inside the coroutine, this also ends the current run.
				StopAllCoroutines();	// 모든 코루틴 끝내기
				fNowTime = 0;
			}

		}	// 생명이 0 이상일 때
		else
		{
			// Game over when no hearts are left: full reset and TimeGauageOver. Unlike
			// LoseLifeTimeGauage, it does not show TryAgain.
			StopAllCoroutines();

			Life01.GetComponent<UISprite>().spriteName = "icon_heart_on";
			Life02.GetComponent<UISprite>().spriteName = "icon_heart_on";
			Life03.GetComponent<UISprite>().spriteName = "icon_heart_on";

			fNowTime = 0;

			iLifeCount = 3;
			TimeGauage.GetComponent<UISprite>().fillAmount = 1;

			if(TimeGauageOver != null)
				TimeGauageOver(this, null);		// 메인 화면의 프리팹 화면을 넘기는 이벤트 핸들러
		}
	}

	/// <summary>
	/// Hearts go out from Life01 toward Life03. Counts above 3 or below 0 show all three lit.
	/// </summary>
	private void LifeSpriteChange(int iNumber)
	{
		if(iNumber == 3)
		{
			Life01.GetComponent<UISprite>().spriteName = "icon_heart_on";
			Life02.GetComponent<UISprite>().spriteName = "icon_heart_on";
			Life03.GetComponent<UISprite>().spriteName = "icon_heart_on";
		}
		else if(iNumber == 2)
		{
			Life01.GetComponent<UISprite>().spriteName = "icon_heart_off";
			Life02.GetComponent<UISprite>().spriteName = "icon_heart_on";
			Life03.GetComponent<UISprite>().spriteName = "icon_heart_on";
		}
		else if(iNumber == 1)
		{
			Life01.GetComponent<UISprite>().spriteName = "icon_heart_off";
			Life02.GetComponent<UISprite>().spriteName = "icon_heart_off";
			Life03.GetComponent<UISprite>().spriteName = "icon_heart_on";
		}
		else if(iNumber == 0)
		{
			Life01.GetComponent<UISprite>().spriteName = "icon_heart_off";
			Life02.GetComponent<UISprite>().spriteName = "icon_heart_off";
			Life03.GetComponent<UISprite>().spriteName = "icon_heart_off";
		}
		else
		{
			Life01.GetComponent<UISprite>().spriteName = "icon_heart_on";
			Life02.GetComponent<UISprite>().spriteName = "icon_heart_on";
			Life03.GetComponent<UISprite>().spriteName = "icon_heart_on";
		}
	}

	private void PauseBtnEnable()
	{
		ButtonPause.GetComponent<BoxCollider>().enabled = true;
	}

	private void PauseBtnDisable()
	{
		ButtonPause.GetComponent<BoxCollider>().enabled = false;
	}

	private void ItemAndPauseEnable()
	{
		ButtonPause.GetComponent<BoxCollider>().enabled = true;

		btnItem.transform.parent.gameObject.GetComponent<BoxCollider>().enabled = true;
	}

	/// <summary>
	/// Also blocks the item button through the collider on its parent.
	/// </summary>
	private void ItemAndPauseDisable()
	{
		ButtonPause.GetComponent<BoxCollider>().enabled = false;

		btnItem.transform.parent.gameObject.GetComponent<BoxCollider>().enabled = false;
	}

	/// <summary>
	/// Freezes game time, hides the item carrier, and copies the codes the error report will send.
	/// </summary>
	private void TimegauagePause()
	{
		isitemOnOff = false;
		Time.timeScale = 0;
		ItemCarrier.SendMessage("MoveDownEvent");

		strErrChapterCode = ExtensionMethods.getObject(ht_label_setting,"chapter_code","").ToString ();
		strErrChapterServiceType = ExtensionMethods.getObject (ht_label_setting, "chap_serv_type", "").ToString();
		strErrGoodsCode = ExtensionMethods.getObject(ht_label_setting,"goods_code","").ToString();
		strErrSentenceCode = ExtensionMethods.getObject(ht_label_setting,"chap_sent_cd","").ToString();
		LabelGameName.GetComponent<UILabel>().text = ht_label_setting["GameName"].ToString();
		LabelChapterNumber.GetComponent<UILabel>().text = ht_label_setting["NowChapterNumber"].ToString() + " / " +ht_label_setting["TotalChapterNumber"].ToString();
		LabelChapterName.GetComponent<UILabel>().text = ht_label_setting["ChapterName"].ToString();
		// GameMode defaults to BASIC. "BASIC" and "Basic" show the basic toggle sprite; any other
		// value shows expert.
		if(("BASIC").Equals(ExtensionMethods.getObject(ht_label_setting,"GameMode","BASIC")) || ("Basic").Equals(ExtensionMethods.getObject(ht_label_setting,"GameMode","BASIC")))
		{
			ButtonGameMode.transform.parent.GetComponent<UIButton>().normalSprite = "toggle_btn_basic";
			ButtonGameMode.GetComponent<UISprite>().spriteName = "toggle_btn_basic";
			Debug.Log(ExtensionMethods.getObject(ht_label_setting,"GameMode","BASIC"));
		}
		else
		{
			ButtonGameMode.transform.parent.GetComponent<UIButton>().normalSprite = "toggle_btn_expert";
			ButtonGameMode.GetComponent<UISprite>().spriteName = "toggle_btn_expert";
			Debug.Log(ExtensionMethods.getObject(ht_label_setting,"GameMode","BASIC"));
		}
		Debug.Log("상품::::::" + strErrGoodsCode);
		PauseMenu.SetActive(true);
		Graylayer.SetActive(true);
		ButtonExit.SetActive(true);

		StartCoroutine(MoveRightPauseMenu());
	}

	/// <summary>
	/// Each resume path sets timeScale back to 1 first, then slides the pause menu and error panel
	/// away and fires its event.
	/// </summary>
	private void TimegauageReplay()
	{
		Time.timeScale = 1;

		StartCoroutine(MoveLeftPauseMenu());
		StartCoroutine(ErrReportMoveRight());

		if(OnClickReplay != null)
			OnClickReplay(this, null);
	}

	private void TimegauageList()
	{
		Time.timeScale = 1;

		StartCoroutine(MoveLeftPauseMenu());
		StartCoroutine(ErrReportMoveRight());

		if(OnClickList != null)
			OnClickList(this, null);
	}

	private void TimegauageHome()
	{
		Time.timeScale = 1;

		StartCoroutine(MoveLeftPauseMenu());
		StartCoroutine(ErrReportMoveRight());

		if(OnClickHome != null)
		{
			OnClickHome(this, null);
			// The main scene loads only when OnClickHome has a subscriber.
			if(SceneManager.getInstance () != null)
				SceneManager.getInstance().LoadScene(ExtensionMethods.Attribute(Scene.SC_MAIN), true);
		}
	}

	private void TimegauageReport()
	{
		ErrorReport.SetActive(true);

		StartCoroutine(ErrReportMoveLeft());
	}

	private void TimegauageTutorial()
	{
		showPopupTutorial(Localization.Get("STUDY_TUTO_DEF_TUTORIAL"));
	}

	private void OKPressedTutorial()
	{
		Time.timeScale = 1;

		// Coroutines are stopped before the slide coroutines start, so the slides survive. The
		// question clock is reset to 0.
		StopAllCoroutines();
		fNowTime = 0;

		StartCoroutine(MoveLeftPauseMenu());
		StartCoroutine(ErrReportMoveRight());

		if(OnClickTutorial != null)
			OnClickTutorial(this, null);
	}

	private void TimegauageMode()
	{
		showPopupGameMode(Localization.Localize("STUDY_MODE_DEF_CHANGE_MODE"));	// 게임모드 변경하시겠습니까?
	}

	private void OKPressedGameMode()
	{
		Time.timeScale = 1;

		StartCoroutine(MoveLeftPauseMenu());
		StartCoroutine(ErrReportMoveRight());

		if(OnClickMode != null)
			OnClickMode(this, null);
	}

	/// <summary>
	/// Toggles the item carrier up or down. OnClickItem fires on both opening and closing.
	/// </summary>
	private void TimegauageItem()
	{
		if(isItemState)
		{
			if(isitemOnOff)
			{
				isitemOnOff = false;
				ItemCarrier.SendMessage("MoveDownEvent");
			}
			else
			{
				isitemOnOff = true;
				ItemCarrier.SendMessage("MoveUpEvent");
			}
			if(OnClickItem != null)
				OnClickItem(this, null);
		}
	}

	private void TimegauagePauseExit()
	{
		Time.timeScale = 1;

		StartCoroutine(MoveLeftPauseMenu());
		StartCoroutine(ErrReportMoveRight());

		if(OnClickPauseExit != null)
		{
			IsPauseState = false;
			OnClickPauseExit(this, null);
		}
	}

	// 오류신고 확인버튼 클릭시 서버로 바로 전송하는 메소드
	private void TimagauageErrReportOK()
	{
		// The report needs a category other than "Select" and non-empty text in the input before
		// sending starts.
		ErrReportText = ErrorReport.transform.Find("TextInput").GetComponent<UIInput>();
		UILabel errLabel = ErrPopUpList.transform.Find("Label").GetComponent<UILabel>();
		if(ErrPopUpList.GetComponent<UIPopupList>().selection.ToString() == ("Select"))
		{
			showPopup("STUDY_ERROR_DEF_CHOOSE_CATEGORY");
			return;
		}
		if(errLabel.text == null)
		{
			showPopup("STUDY_ERROR_DEF_INPUT_MESSAGE");
			return;
		}
		if(ErrReportText.text == "")
		{
			showPopup("STUDY_ERROR_DEF_INPUT_MESSAGE");
			return;
		}
		StartCoroutine ("initErrorReportSend");
	}

	// 오류신고 취소버튼
	private void CancelPressed()
	{
	}

	/// <summary>
	/// Spawns the minus-life effect under the object tagged Study_TimeGauageAndPause, which must
	/// exist. For WR, LI, VO and SVO it sits 100 in from the right edge and 350 below the top; with
	/// size 1 and a 1024x768 screen that is (412, 34, 0). Other kinds keep the prefab's local
	/// position.
	/// </summary>
	private void MinuseLifeEffect()
	{
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Study_Time_Gauage_Minus_Life")) as GameObject;
		GameObject parent = GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause");
		go.transform.parent = parent.transform;
		go.layer = parent.layer;
		go.transform.localRotation = parent.transform.localRotation;
		go.transform.localScale = Vector3.one;


		if("WR".Equals(_commonfunction.SelStudyKind(ValueManager.getInstance.hashValue["study_kind"].ToString()))){
			go.transform.localPosition = new Vector3(cameraOthSize.orthographicSize * Screen.width/2f - 100f, cameraOthSize.orthographicSize * Screen.height /2f-350f, 0);
		}
		else if("LI".Equals(_commonfunction.SelStudyKind(ValueManager.getInstance.hashValue["study_kind"].ToString()))){
			go.transform.localPosition = new Vector3(cameraOthSize.orthographicSize * Screen.width/2f - 100f, cameraOthSize.orthographicSize * Screen.height /2f-350f, 0);
		}
		else if("VO".Equals(_commonfunction.SelStudyKind(ValueManager.getInstance.hashValue["study_kind"].ToString()))){
			go.transform.localPosition = new Vector3(cameraOthSize.orthographicSize * Screen.width/2f - 100f, cameraOthSize.orthographicSize * Screen.height /2f-350f, 0);
		}
		else if("SVO".Equals(_commonfunction.SelStudyKind(ValueManager.getInstance.hashValue["study_kind"].ToString()))){
			go.transform.localPosition = new Vector3(cameraOthSize.orthographicSize * Screen.width/2f - 100f, cameraOthSize.orthographicSize * Screen.height /2f-350f, 0);
	}
	}

	// 일시정지 메뉴 우측에서 중앙으로 나타남
	IEnumerator MoveRightPauseMenu()
	{
		// The Graylayer scale-up to 2048 covers the screen behind the menu. If the loading
		// indicator is active, the pause is exited at once.
		TweenPosition.Begin(PauseMenu, 0.5f, new Vector3(cameraOthSize.orthographicSize * -Screen.width * 0.5f + 142f, 0, -2)).method = UITweener.Method.EaseOut;
		TweenScale.Begin(Graylayer, 0.2f, new Vector3(2048f, 2048f, 1f));
		if(OnClickPause != null){
			GameObject temp = GameObject.Find("LoadingIndicatorController");
			if(temp != null && temp.GetComponent<LoadingIndicatorController>().IsIndicatorActive == true)
			{
				TimegauagePauseExit();
			}
			IsPauseState = true;
			OnClickPause(this, null);
		}
		yield return new WaitForSeconds(0.5f);
	}

	// 일시정지 메뉴 중앙에서 좌측으로 넘어감
	IEnumerator MoveLeftPauseMenu()
	{
		ButtonExit.SetActive(false);

		// Callers restore Time.timeScale to 1 before starting this, since WaitForSeconds counts
		// scaled time and would not finish at 0. The objects are deactivated only after the 0.5 s
		// slide.
		TweenPosition.Begin(PauseMenu, 0.5f, new Vector3(cameraOthSize.orthographicSize * -Screen.width * 0.5f - 142f, 0, -2)).method = UITweener.Method.EaseOut;
		TweenScale.Begin(Graylayer, 0.2f, new Vector3(0f, 0f, 1f));

		yield return new WaitForSeconds(0.5f);

		PauseMenu.SetActive(false);
		Graylayer.SetActive(false);
	}

	// 오류신고 패널 중앙에서 우측으로
	IEnumerator ErrReportMoveRight()
	{
		// Target X is the right edge plus half the panel width, fully off screen; with 512 and 740
		// that is 882. After 0.5 s the category label is cleared and the panel deactivated.
		UITweener tw = TweenPosition.Begin(ErrorReport, 0.5f, new Vector3(cameraOthSize.orthographicSize * Screen.width * 0.5f +  ErrorReport.transform.Find("BG").GetComponent<UISprite>().width / 2, 0, 0));
		tw.eventReceiver = this.gameObject;
		tw.callWhenFinished = "twMVrightFinished";
		tw.method = UITweener.Method.EaseOut;

		yield return new WaitForSeconds(0.5f);

		Time.timeScale = 1;

		ErrPopUpList.transform.Find("Label").GetComponent<UILabel>().text = "";
		ErrorReport.SetActive(false);
	}

	void twMVrightFinished()
	{
		// Runs when the slide-out tween ends.
		selectRoot.layer = ErrorReport.gameObject.layer;
		foreach(Transform t in selectRoot.GetComponentsInChildren<Transform>())
			t.gameObject.layer = ErrorReport.gameObject.layer;
	}

	void twMVleftFinished()
	{
		// Runs when the slide-in tween ends. It puts selectRoot on SelectCamera's layer while the
		// panel is in view.
		selectRoot.layer = SelectCamera.gameObject.layer;
		foreach(Transform t in selectRoot.GetComponentsInChildren<Transform>())
			t.gameObject.layer = SelectCamera.gameObject.layer;
	}
	// 오류신고 패널 우측에서 중앙으로
	IEnumerator ErrReportMoveLeft()
	{
		// Target X is the right edge minus half the panel width, so the panel's right side lines
		// up with the screen edge; with 512 and 740 that is 142.
		UITweener tw = TweenPosition.Begin(ErrorReport, 0.5f, new Vector3(cameraOthSize.orthographicSize * Screen.width*0.5f - ErrorReport.transform.Find("BG").GetComponent<UISprite>().width/2, 0, 0));
		tw.eventReceiver = this.gameObject;
		tw.callWhenFinished = "twMVleftFinished";
		tw.method = UITweener.Method.EaseOut;

		yield return new WaitForSeconds(0.5f);
	}

	private void Item4LifePlusOne()
	{
		// No upper bound. Above 3 the hearts stay all lit and OverLifeSetting shows the extra
		// count.
		iLifeCount++;

		if(iLifeCount == 3)
		{
			Life01.GetComponent<UISprite>().spriteName = "icon_heart_on";
			Life02.GetComponent<UISprite>().spriteName = "icon_heart_on";
			Life03.GetComponent<UISprite>().spriteName = "icon_heart_on";
		}
		else if(iLifeCount == 2)
		{
			Life01.GetComponent<UISprite>().spriteName = "icon_heart_off";
			Life02.GetComponent<UISprite>().spriteName = "icon_heart_on";
			Life03.GetComponent<UISprite>().spriteName = "icon_heart_on";
		}
		else if(iLifeCount == 1)
		{
			Life01.GetComponent<UISprite>().spriteName = "icon_heart_off";
			Life02.GetComponent<UISprite>().spriteName = "icon_heart_off";
			Life03.GetComponent<UISprite>().spriteName = "icon_heart_on";
		}

		OverLifeSetting();		// 라이프 100% 이상 셋팅
	}

	private void OverLifeSetting()
	{
		if(iLifeCount > 3)
		{
			overLifeCount.SetActive(true);

			// For example, 5 lives gives overNum 2 and sprite "icon_educombo_num2".
			int overNum = iLifeCount - 3;
			string overLifeText = "icon_educombo_num" + overNum;
			overLifeCount.transform.Find("Sprite_Num").GetComponent<UISprite>().spriteName = overLifeText;
		}
		else
			overLifeCount.SetActive(false);
	}

	private void Item4TimeHold()
	{
		// Holds the clock by stopping TimeStart. fNowTime is untouched, so the question resumes
		// where it stopped after 3 s of scaled time.
		StopAllCoroutines();
		StartCoroutine("Item4TimeHoldUse");
	}

	IEnumerator Item4TimeHoldUse()
	{
		yield return new WaitForSeconds(3f);

		StartCoroutine(TimeStart());
	}

	private void showPopup(string msg)
	{
		// Callers in this class pass a localization key here. The tutorial and mode popups are
		// passed already-localized text.
		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController",
			"Sprite_OK", "COMMON_00_SD/btn_greenh106_bg",
			"Sprite_BG", "Bg_01_SD/img_popup_type03",
			"Set_Label", msg)
		);
	}

	private void showPopupTutorial(string msg)
	{
		// OK goes to OKPressedTutorial. Cancel goes to CancelPressed, which does nothing and
		// leaves the game paused.
		PopupManager.SelectWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/SelectWindowController",
			"Event_OK_Target", this.gameObject,
			"Event_OK_Message", "OKPressedTutorial",
			"Event_Cancel_Target", this.gameObject,
			"Event_Cancel_Message", "CancelPressed",
			"Set_Label", msg)
		);
	}

	private void showPopupGameMode(string msg)
	{
		PopupManager.SelectWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/SelectWindowController",
			"Event_OK_Target", this.gameObject,
			"Event_OK_Message", "OKPressedGameMode",
			"Event_Cancel_Target", this.gameObject,
			"Event_Cancel_Message", "CancelPressed",
			"Set_Label", msg)
);
	}

	// 오류신고 전송
	IEnumerator initErrorReportSend(){
		// 오류코드 = 단어뜻(M),발음(S),이미지(I),문장(G),기타(E)
		// 반환값이 없음..
		string sErrCode = "E";
		// Read from the input set in TimagauageErrReportOK.
		string sContent = ErrReportText.value;
		ArrayList nTemp = new ArrayList();
		nTemp.Add(Localization.Get("STUDY_SELECT_DEF_MISSPELLING"));
		nTemp.Add(Localization.Get("STUDY_SELECT_DEF_MISTRANSLATION"));
		nTemp.Add(Localization.Get("STUDY_SELECT_DEF_SOUND"));
		nTemp.Add(Localization.Get("STUDY_SELECT_DEF_IMAGE"));
		nTemp.Add(Localization.Get("STUDY_SELECT_DEF_ETC"));

		// Option 1 sends M, 2 sends I, 3 sends S, 4 sends G and 5 sends E. Any unmatched selection
		// sends M.
		if (("1. " + nTemp[0]).Equals(ErrPopUpList.GetComponent<UIPopupList>().selection.ToString())){
			sErrCode = "M";
		}else if (("2. " + nTemp[1]).Equals(ErrPopUpList.GetComponent<UIPopupList>().selection.ToString())){
			sErrCode = "I";
		}else if (("3. " + nTemp[2]).Equals(ErrPopUpList.GetComponent<UIPopupList>().selection.ToString())){
			sErrCode = "S";
		}else if (("4. " + nTemp[3]).Equals(ErrPopUpList.GetComponent<UIPopupList>().selection.ToString())){
			sErrCode = "G";
		}else if (("5. " + nTemp[4]).Equals(ErrPopUpList.GetComponent<UIPopupList>().selection.ToString())){
			sErrCode = "E";
		}else{
			sErrCode = "M";
		}

		// 오류보고중 로딩중 IndicatorSytart
		StartCoroutine ("StartIndicator");

		Hashtable request = new Hashtable ();
		request.Add("goods_code", strErrGoodsCode);
		request.Add("chapter_code", strErrChapterCode);
		request.Add("chap_serv_type", strErrChapterServiceType);
		request.Add("chap_sent_cd", strErrSentenceCode);
		request.Add("division", sErrCode);
		request.Add("report_content", sContent);
		WWW www = WWWFactory.create ("tp4030", request);
		WWWRetry retry = new WWWRetry (www, "tp4030", request);
		yield return StartCoroutine (WWWFactory.isResult (retry));
		www = retry.WWW;


		// On error the indicator is asked to stop and the exception ends the coroutine. The pause
		// menu and panel stay open.
		if (!string.IsNullOrEmpty(www.error)) {
			StartCoroutine ("StopIndicator");
			throw new Exception(www.error);
		}

		var responseMap = JSonUtils.JSONStringToHashtable(www.text);

		StartCoroutine ("StopIndicator");


		// After a successful send the input is cleared, time resumes, both panels slide away, and
		// the exit event fires as in TimegauagePauseExit.
		ErrReportText.text = "";

		Time.timeScale = 1;

		// 오류신고 끝나면 오른쪽으로 사라짐
		StartCoroutine(MoveLeftPauseMenu());
		StartCoroutine(ErrReportMoveRight());

		if(OnClickPauseExit != null)
		{
			IsPauseState = false;
			OnClickPauseExit(this, null);
		}
	}

	void StartIndicator(){
		LoadingManager.IndicatorStart(LoadingManager.Hash(
			"Controller_Name", "Prefabs/LoadingIndicatorController")
		);
	}

	void StopIndicator(){
		LoadingManager.IndicatorStop();
	}


	/// <summary>
	/// Started by name, so the fever loop runs until FeverFinished clears the flag.
	/// </summary>
	void FeverStart(object sender, EventArgs e)
	{
		isFeverMode = true;
		StartCoroutine("FeverMode");
	}

	void FeverFinished(object sender, EventArgs e)
	{
		isFeverMode = false;
		// Restores the gauge background sprite. The fever loop notices the cleared flag within 0.4
		// s and fades the background back to white.
		transform.Find("TimeGauageObj").transform.Find("BG").gameObject.GetComponent<UISprite>().spriteName = "img_prograssbar_off";
	}

	/// <summary>
	/// Each 0.4 s cycle tints the gauge background red then white and punches the gauge and each
	/// lit heart.
	/// </summary>
	IEnumerator FeverMode()
	{
		GameObject GauageBG = transform.Find("TimeGauageObj").transform.Find("BG").gameObject;

		while(isFeverMode)
		{
			TweenColor.Begin(GauageBG, 0.2f, Color.red);
			iTween.PunchScale(TimeGauage, iTween.Hash("x", 0.2, "y", 0.2, "time", 0.5f));

			if(Life01.GetComponent<UISprite>().spriteName == "icon_heart_on")
				iTween.PunchScale(Life01, iTween.Hash("x", 0.1, "y", 0.1, "time", 0.5f));
			if(Life02.GetComponent<UISprite>().spriteName == "icon_heart_on")
				iTween.PunchScale(Life02, iTween.Hash("x", 0.1, "y", 0.1, "time", 0.5f));
			if(Life03.GetComponent<UISprite>().spriteName == "icon_heart_on")
				iTween.PunchScale(Life03, iTween.Hash("x", 0.1, "y", 0.1, "time", 0.5f));

			yield return new WaitForSeconds(0.2f);
			TweenColor.Begin(GauageBG, 0.2f, Color.white);
			yield return new WaitForSeconds(0.2f);
		}

		TweenColor.Begin(GauageBG, 0.2f, Color.white);
	}

	void OnDestroy()
	{
		ComboManager.FeverStart -=  FeverStart;
		ComboManager.FeverFinished -=  FeverFinished;
	}
}
