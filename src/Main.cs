/*
 * Drives the main screen after login. Start restores background music, applies the skin and raises
 * one-time popups flagged in PlayerPrefs: last week's ranking, events, and unread notices and
 * missions. By login type it also requests profile data and opens the battle connection. LoadData
 * fetches job "tp1140" and hands a successful result to setData, which fills the profile labels,
 * level gauge and blinking badges and broadcasts the profile to child components. Notice popups
 * walk main_array through the shared noticeIndex, one window per call. Update and the
 * select-window callbacks share isBackkey, and other objects reach methods such as BattleBookCheck
 * and ConfirmExit by SendMessage.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class Main : MonoBehaviour {

	public UITexture BackgroundTexture;
	public UnityEngine.Texture DefaultTexture;
	public UnityEngine.Texture ClassicTexture;
	public UISprite networkImage;
	public UITexture companyLogo;
	public GameObject mainLogo;
	public GameObject ExitBtn;
	public GameObject TopRight;
	public GameObject BottomLeft;
	public GameObject BottomRight;
	public UILabel nameLabel;
	public UILabel emailLabel;
	public GameObject noPhoto;
	public UISprite LevelGuage;
	public UISprite missionNewImage;
	public GameObject todayMission;
	public GameObject shopLevelup;
    public UISprite friendNewImage;
    public UISprite messageNewImage;
	public GameObject MissionBtn;
	public GameObject DevLabel;

	/// <summary>
	/// True while the back key may open an exit dialog; it is cleared when a dialog opens and set
	/// again by cancel, so repeated Escape presses do not stack dialogs.
	/// </summary>
	bool isBackkey;


	ArrayList notice_array;
	ArrayList mission_array;
	ArrayList main_array;

	/// <summary>
	/// Event popup entries, taken from ValueManager.afterEvent in Start.
	/// </summary>
	ArrayList image_list;

	/// <summary>
	/// Shared cursor into main_array for ShowNoticeWindow and ShowNextNoticeWindow, and into
	/// notice_array for ShowNextNotcie; it only ever increments, so each popup chain runs once per
	/// scene load.
	/// </summary>
	int noticeIndex = 0;
	int missionIndex = 0;

	/// <summary>
	/// Read from "LOGIN_TYPE" in Start; it selects the start-up branch and, in LoadData, whether
	/// the today-message popup may show.
	/// </summary>
	string isLoginType;




    private string[] WantedPermissions = new string[]
    {
        "android.permission.READ_EXTERNAL_STORAGE",
        "android.permission.RECORD_AUDIO",
    };
    private string[] WantedPermissions33 = new string[]
    {
        "android.permission.READ_MEDIA_IMAGES",
        "android.permission.READ_MEDIA_AUDIO",
        "android.permission.READ_MEDIA_VIDEO",
        "android.permission.RECORD_AUDIO",
    };
    //부분 거부된 권한 리스트 Variable
    private List<string> noPermissions = new List<string>();

    //델리게이트 함수들의 무시된 마지막 호출을 추적하기 위한 변수들
    bool isGrantchk = true;

    private void CallPermission()
    {
    }
    public int sdkVersion;

    //권한 확인
    public bool CheckPermissions(string a_permission)
    {
        {
            return true;
        }
    }

    //권한 질문 및 리시버
    public void OnGrantButtonPress()
    {
    }

    //권한 허락 리시버
    private void PermissionGranted(string permission)
    {
        Debug.Log("권한 승인됨: " + permission);
    }

    //권한 거부 리시버
    private void PermissionDenied(string permission)
    {
        Debug.Log("권한 거부됨: " + permission);

        //권한 거부됨에 따라 델리게이트 무시 처리를 위한 변수 'true-->false' 입니다.
        isGrantchk = false;

    }

    //권한 거부 및 다시 묻지 않음 선택 리시버
    //이것은 '권한 질문 다이얼로그'가 hide됨을 의미합니다. 다시 묻지 안게 됩니다.
    private void PermissionDeniedAndDontAskAgain(string permission)
    {
        Debug.Log("권한 거부됨 및 '다시 묻지 않음' 선택됨: " + permission);

        //권한 거부됨에 따라 델리게이트 무시 처리를 위한 변수 'true-->false' 입니다.
        isGrantchk = false;
    }

    //권한 거부 안내 팝업
    private void PressDeniedCanvasButton()
    {
        // The alert's OK button sends the message "OK" back to this GameObject.
        showAlert("PERMISSION_MSG_02", "OK");
    }

    // 시작시 로딩 처리.
    void Start()
    {
        
        DevLabel.SetActive(false);
        // Stays true when SoundManager has no AudioSource components; any looping source that is
        // stopped clears it, meaning the background music must be restarted below.
        bool allLoopSoundsPlaying = true;
        foreach (AudioSource source in SoundManager.Instance.GetComponents<AudioSource>())
        {
            // 루프 사운드이고, 재생되지 않으면
            if (source.loop && !source.isPlaying)
            {
                allLoopSoundsPlaying = false;
            }
        }
        // 메인 화면 진입 시, 험난했던 재도전에 대한 정보 초기화 -> 미션 화면으로 진입하면서 재도전 정보 로딩
        if(ValueManager.getInstance != null)
        {
            // Resets mission retry state on entering the main screen: mission_seq goes back to "0"
            // and the saved date to default(DateTime), which is DateTime.MinValue.
            ValueManager.getInstance.hashValue["mission_seq"] = "0";
            ValueManager.getInstance.OnMissionSaveCurrentDate = new DateTime();
        }
        // 모두 재생되지 않으면, (루프가 상단 탭으로부터 돌아오면서 ...
        if (!allLoopSoundsPlaying)
        {
			// Resumes the track named in "StoredSoundName" if one is stored; otherwise
			// PlaySoundRandomly is given the two common BGM tracks.
			if(!string.IsNullOrEmpty(PlayerPrefs.GetString("StoredSoundName")))
		    {
				AudioSource storedAudio = SoundManager.StoredAudioSource[PlayerPrefs.GetString("StoredSoundName")] as AudioSource;
				if(storedAudio != null)
				{
					storedAudio.Play();
				}
			}
			else
			{
				SoundManager.PlaySoundRandomly(true, Sound.BGM_COM_BC, Sound.BGM_COM_LH);
			}
		}

		isBackkey = true;

		// "skin_type" defaults to "DEFAULT" when missing; only "CLASSIC" selects ClassicTexture,
		// and any other value falls back to DefaultTexture.
		if (ValueManager.getInstance.OnCompanyOption.getObject("skin_type", "DEFAULT").ToString() == "DEFAULT"){
            BackgroundTexture.mainTexture = DefaultTexture;
        }else if (ValueManager.getInstance.OnCompanyOption.getObject("skin_type", "DEFAULT").ToString() == "CLASSIC"){
            BackgroundTexture.mainTexture = ClassicTexture;
        }else{
            BackgroundTexture.mainTexture = DefaultTexture;
        }

		PlayerPrefs.SetString("LOGIN_BEFORE_AFTER", "Y");

		// 단말 상태 체크
		if(NetworkCheck.getInstance != null){
			ExitBtn.SetActive(true);
			networkImage.gameObject.SetActive(false);
		}


		// Each "YES" flag marks a one-time popup; the normal branch sets the flag to "NO" after
		// handling it, so the popup shows once until the flag is set again.
		string last_week_ranking = PlayerPrefs.GetString("MAIN_LAST_WEEK_RANKING");
		string main_notice = PlayerPrefs.GetString("MAIN_NOTICE");
		string main_mission = PlayerPrefs.GetString("MAIN_MISSION");
		string main_event = PlayerPrefs.GetString("MAIN_EVENT");

		isLoginType = PlayerPrefs.GetString("LOGIN_TYPE");

		// "normal" runs every step, "guest" only loads data, and "free" loads data and connects to
		// the battle server; any other value does none of these.
		if(isLoginType.Equals("normal")){
			StartCoroutine("LoadData", "tp1140");

			if(last_week_ranking.Equals("YES")){
				string setTime = PlayerPrefs.GetString("IS_LAST_WEEK_RANKING");

				// "yyyyMMddHHmmss" strings are fixed-width digits, so CompareTo orders them like
				// the times; the ranking controller opens when no stamp is stored or the current
				// time is past it.
				if(setTime.Equals("")){
					UnityEngine.Object.Instantiate(Resources.Load("Prefabs/LastWeekRankingController"));
				}
				if(!"".Equals(setTime)){
					DateTime now=DateTime.Now;
					if( now.ToString("yyyyMMddHHmmss").CompareTo(setTime) > 0) {
						UnityEngine.Object.Instantiate(Resources.Load("Prefabs/LastWeekRankingController"));
					}
				}
			}
			PlayerPrefs.SetString("MAIN_LAST_WEEK_RANKING", "NO");

			//이벤트팝업생성
			if(main_event.Equals("YES")){
				if(ValueManager.getInstance != null) {
					image_list = ValueManager.getInstance.afterEvent;
					// Each event with an image gets the next depth (-10, -9, -8 and so on), so
					// later popups stack above earlier ones; entries without popup_image are
					// skipped and use up no depth.
					float depth = -10f;
					if(image_list.Count > 0){
						foreach(Hashtable data in image_list){
							string popup_seq = data.getObject("popup_seq", "").ToString();
							string popup_image = data.getObject("popup_image", "").ToString();
							string popup_url = data.getObject("popup_url", "").ToString();

							if(!string.IsNullOrEmpty(popup_image)){
								// Event_Window_ID is today's date as yyyyMMdd.
								PopupManager.EventWindow(PopupManager.Hash(
									"Controller_Name", "Prefabs/EventWindowController",
									"Event_Window_ID", System.DateTime.Now.ToString("yyyyMMdd"),
									"depth", depth,
									"popup_seq" , popup_seq,
									"popup_image" , popup_image,
									"popup_url" , popup_url
								));

								depth++;
							}
						}
					}
				}
			}
			PlayerPrefs.SetString("MAIN_EVENT", "NO");

			notice_array = new ArrayList();
			mission_array = new ArrayList();
			main_array = new ArrayList();


			string noticeArr = PlayerPrefs.GetString("MAIN_NOTICE_ARTICLE_SEQ");
			string missionArr = PlayerPrefs.GetString("MAIN_MISSION_ARTICLE_SEQ");
			string member_no  = ValueManager.getInstance.MemberNo;

			if(ValueManager.getInstance != null) {

				if(main_notice.Equals("YES")) {
					notice_array = ValueManager.getInstance.noticeValues;
					for(int i=0; i<notice_array.Count; i++) {
						// The key joins member number and sequence: member 7 and article 12 give
						// "7_12". A stored list "/7_3/7_12/" contains "/7_12/", so that notice is
						// skipped, and the surrounding slashes keep "7_1" from matching "7_12".
						string article_seq = member_no+"_"+((notice_array[i] as Hashtable).getObject("article_seq", "0")).ToString();
						if(noticeArr == string.Empty  | noticeArr.IndexOf("/" + article_seq + "/") == -1) {

							(notice_array[i] as Hashtable)["mod"] = "N";
							main_array.Add(notice_array[i]);
						}
					}
				}

				if(main_mission.Equals("YES")) {
					mission_array = ValueManager.getInstance.missionValues;
					for(int i=0; i<mission_array.Count; i++) {
						string mission_seq = member_no+"_"+((mission_array[i] as Hashtable).getObject("mission_seq", "0")).ToString();
						if(missionArr == string.Empty  | missionArr.IndexOf("/" + mission_seq + "/") == -1) {

							(mission_array[i] as Hashtable)["mod"] = "M";
							main_array.Add(mission_array[i]);
						}
					}
				}

				PlayerPrefs.SetString("MAIN_NOTICE", "NO");
				PlayerPrefs.SetString("MAIN_MISSION", "NO");


				// Only the first popup opens here; the rest follow through ShowNextNoticeWindow.
				if(main_array != null && main_array.Count > 0){
					ShowNoticeWindow();
				}
			}

			// Connects with the stored token and server only when no channel is open, so returning
			// to this scene does not open a second connection.
			if(!BattleSocketManager.IsChannelOpened){
				BattleSocketManager.Connect2BattleServer(PlayerPrefs.GetString("SECURE_TOKEN"), PlayerPrefs.GetString("SESSION_SERVER"));

			}
		}else if(isLoginType.Equals("guest")){
			StartCoroutine("LoadData", "tp1140");
		}else if(isLoginType.Equals("free")){
			StartCoroutine("LoadData", "tp1140");

			if(!BattleSocketManager.IsChannelOpened){
				BattleSocketManager.Connect2BattleServer(PlayerPrefs.GetString("SECURE_TOKEN"), PlayerPrefs.GetString("SESSION_SERVER"));
			}
		}
        ContentsHelper.DeleteProduct("SetupFile");
    }

	void ShowNoticeWindow(){
		Hashtable noticeInfo = new Hashtable();
		// Shows the entry at noticeIndex; callers must keep noticeIndex below main_array.Count.
		noticeInfo = main_array[noticeIndex] as Hashtable;
		PopupManager.MissionWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/NoticeWindowControllerNew",
			"data", noticeInfo
		));
	}

	void ShowNextNoticeWindow(){
		// Advances, then shows; once the index passes the last entry, nothing more opens.
		noticeIndex++;
		if(main_array.Count > noticeIndex){
			ShowNoticeWindow ();
		}
	}

	/// <summary>
	/// Walks notice_array, not main_array, with the same noticeIndex, and opens a window only when
	/// the next notice's key is absent from "MAIN_NOTICE_ARTICLE_SEQ"; a skipped notice opens
	/// nothing, and the next call moves on.
	/// </summary>
	void ShowNextNotcie(){
		noticeIndex++;
		string article_seq = "";
		string app_popup_contents = "";
		string noticeArr = PlayerPrefs.GetString("MAIN_NOTICE_ARTICLE_SEQ");
		if(notice_array.Count > noticeIndex){
			Hashtable noticeData = (Hashtable)notice_array[noticeIndex];
			article_seq = ValueManager.getInstance.MemberNo+"_"+noticeData.getObject("article_seq", "0").ToString();
			if(noticeArr == string.Empty  | noticeArr.IndexOf("/" + article_seq + "/") == -1) {
				app_popup_contents = noticeData.getObject("app_popup_contents", "").ToString();
				PopupManager.NoticeWindow(PopupManager.Hash(
					"Controller_Name", "Prefabs/NoticeWindowController",
					"app_popup_contents", app_popup_contents,
					"article_seq", article_seq
				));
			}

		}
	}

    /// <summary>
    /// 통신 Coroutine
    /// </summary>
    /// <param name="jobId">작업 ID</param>
    /// <returns></returns>
    IEnumerator LoadData(string jobId)
    {
        // WWW url에 WWW 정보를 넣어준다.
        WWW www = WWWFactory.create(jobId);
        // retry 처리
        WWWRetry retry = new WWWRetry(www , jobId, (Hashtable)null);
        // retry로 처리된 결과값을 처리한다.
        yield return StartCoroutine(WWWFactory.isResult(retry));
        // Reads the request back from the retry helper, since the result to use is the one the
        // helper ends with.
        www = retry.WWW;


        if (string.IsNullOrEmpty(www.error))
        {
            Hashtable ht = JSonUtils.JSONStringToHashtable(www.text);

            string code = "";
            string desc = "";

            if (ht != null)
            {
                code = ht.getObject("result_code", "").ToString();
                desc = ht.getObject("result_message", "").ToString();


                // "0000" is the only success code. Anything else shows the code and message, with
                // literal backslash-r pairs removed: the verbatim string @"\r" is two characters,
                // not a carriage return.
                if (code.Equals("0000"))
                {
                    setData(ht);

					//오늘 메세지 팝업 노출체크
					if(!isLoginType.Equals("guest") && ValueManager.getInstance.OnCompanyOption.get("use_message_yn", "Y").Equals("Y")) {
						if(ht.getObject("today_message_yn", "N").ToString().Equals("Y") && string.IsNullOrEmpty(PlayerPrefs.GetString("MAIN_TODAY_MESSAGE"))){
							UnityEngine.Object.Instantiate(Resources.Load("Prefabs/TodayMsgController"));
						}
					}

				}
                else
                {
                    showAlert(code + "\n" + desc.Replace(@"\r", ""));
                }

            }
        }
        else
        {
            // Any transport error gives the generic not-connected alert.
            showAlert("COM_NET_NOT_CONNECT");
        }

    }

    private bool isTodayMessage()
    {
        // Returns false only while the current time, as "yyyyMMddHH", sorts before the stored
        // "TODAY_MSG_DATE"; an empty stamp or one already reached gives true.
        string date = PlayerPrefs.GetString("TODAY_MSG_DATE");
		if(!"".Equals(date)){
			DateTime now=DateTime.Now;
			if( now.ToString("yyyyMMddHH").CompareTo(date) < 0) {
				return false;
			}
		}
		return true;
    }

	/// <summary>
	/// 서버에서 통신으로 받은 Hashtable 데이터 처리
	/// </summary>
	/// <param name="ht">통신 결과 데이터 컬럼이 Key, Value인 Hashtable</param>
	void setData(Hashtable ht)
	{

		if(ht.get("level_up_yn", "N").Equals("Y"))
		{
			shopLevelup.SetActive(true);

			StartCoroutine("EffectImg", shopLevelup);
		}

		// int.Parse throws on a non-numeric count; a missing key reads as "0", which keeps the
		// badge hidden.
		int missionCnt = int.Parse(ht.getObject("today_mission_chap_count", "0").ToString());
		if(missionCnt > 0)
		{
			todayMission.SetActive(true);
			todayMission.GetComponentInChildren<CommonNumberToSprite>().NumberToString(missionCnt.ToString(), "");
            // The mission button's collider becomes 220 high, keeping its x and z, while the badge
            // is shown.
            MissionBtn.GetComponent<BoxCollider>().size = new Vector3 (MissionBtn.GetComponent<BoxCollider>().size.x, 220, MissionBtn.GetComponent<BoxCollider>().size.z);

            // The count comes from the MissionCnt child, while the blinked sprites are taken in
            // order from all of todayMission's children.
            int _count = todayMission.transform.Find("MissionCnt").GetComponentsInChildren<UISprite>().Length;
			for(int i = 0; i < _count; i++)
			{
				StartCoroutine("EffectImgMission", todayMission.transform.GetComponentsInChildren<UISprite>()[i].gameObject);
			}
		}

        if (ht.getObject("message_new_yn", "N").ToString().Equals("Y"))
        {
			messageNewImage.gameObject.SetActive(true);
            StartCoroutine("EffectImg", messageNewImage.gameObject);
        }

        if (ht.getObject("friend_new_yn", "N").ToString().Equals("Y"))
        {
			friendNewImage.gameObject.SetActive(true);
            StartCoroutine("EffectImg", friendNewImage.gameObject);
        }

        // A missing "profile" yields an empty table, so both labels become empty strings.
        Hashtable profileHt = ht.get("profile", new Hashtable());
		nameLabel.text = profileHt.getObject("member_name", "").ToString();
		emailLabel.text = profileHt.getObject("member_email", "").ToString();

		int baseWidth = nameLabel.width;
		nameLabel.width = baseWidth;

		// Puts the email label 8 units past the name label's width from its x; a name at x -200
		// with width 120 puts the email at -72.
		float moveWidth = baseWidth + nameLabel.transform.localPosition.x + 8;

		emailLabel.transform.localPosition = new Vector3(moveWidth, emailLabel.transform.localPosition.y, emailLabel.transform.localPosition.z);

		PlayerPrefs.SetString("COMPANY_CODE", profileHt.getObject("company_code", "").ToString());

		// The gauge fills by cards owned over cards needed for the level: 30 of 120 gives 0.25.
		float card_count =  float.Parse(profileHt.getObject("card_count", "0").ToString());
		float card_level =  float.Parse(profileHt.getObject("level_card_count", "0").ToString());
		float list = (card_count / card_level);
		LevelGuage.fillAmount = list;

		// BroadcastMessage reaches components on this GameObject and its children;
		// MainSettingTexture answers LoadTextureFromFileOrWWW using its own key_name.
		BroadcastMessage("LoadNumber", profileHt);
		BroadcastMessage("LoadNumberWithComma", profileHt);
		BroadcastMessage("LoadTextureFromFileOrWWW", profileHt);

		companyLogo.BroadcastMessage("LoadTextureFromFileOrWWW", profileHt);

		string company_logo_image = profileHt.getObject("company_logo_image", "").ToString();

		// With no company logo, or with the one file name matched below, the company logo is
		// hidden and the main logo shown; otherwise only the main logo is hidden.
		if(company_logo_image.Equals(""))
		{
			companyLogo.gameObject.SetActive(false);
			mainLogo.SetActive(true);
		}
		else
		{
            if (company_logo_image.Contains("jIEq0vjNGw1381751291956.png"))
            {
                companyLogo.gameObject.SetActive(false);
                mainLogo.SetActive(true);
            }
            else
            {
                mainLogo.SetActive(false);
            }
		}

	}

	IEnumerator EffectImg(GameObject obj)
	{
		while(true)
		{
			// Fades to clear and back to white, about 1.4 s per cycle. Each 0.8 s tween starts
			// after only 0.7 s, so it begins before the previous fade ends. The loop runs until
			// the coroutine is stopped or the object is disabled or destroyed.
			TweenColor.Begin(obj, 0.8f, Color.clear);

			yield return new WaitForSeconds(0.7f);

			TweenColor.Begin(obj, 0.8f, Color.white);

			yield return new WaitForSeconds(0.7f);
		}
	}

	IEnumerator EffectImgMission(GameObject obj)
	{
		while(true)
		{
			TweenColor.Begin(obj, 0.8f, Color.clear);

			yield return new WaitForSeconds(0.7f);

			TweenColor.Begin(obj, 0.8f, Color.white);

			yield return new WaitForSeconds(0.7f);
		}
	}

	void showAlert(string msg){
		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController",
			"Set_Label", msg
		));
	}

	/// <summary>
	/// OK sends event_ok as a message name to this GameObject.
	/// </summary>
	void showAlert(string msg, string event_ok){
		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController",
			"Event_OK_Target", gameObject,
			"Event_OK_Message", event_ok,
			"Set_Label", msg
		));
	}

	void StartIndicator() {
		LoadingManager.IndicatorStart(LoadingManager.Hash(
			"Controller_Name", "Prefabs/LoadingIndicatorController"
		));
	}

	/// <summary>
	/// Stops the indicator after a half-second delay.
	/// </summary>
	IEnumerator DismissIndicator() {
		yield return new WaitForSeconds(0.5f);
		LoadingManager.IndicatorStop();
	}

	// Update is called once per frame
	void Update () {

		// On Android, Escape opens a dialog whose OK calls exit (Application.Quit) and whose
		// Cancel calls cancel. Windows player and editor go through ConfirmExit, whose OK kills
		// the process. Other platforms ignore Escape.
		if(Application.platform == RuntimePlatform.Android)
		{
			if(Input.GetKeyDown(KeyCode.Escape) && isBackkey)
			{
				isBackkey = false;

				ShowSelectWindow(Localization.Get("COM_MSG_PROGRAM_EXIT", true), "exit", "cancel");
			}
		}
		else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
		{

			if(Input.GetKeyDown(KeyCode.Escape) && isBackkey)
			{
				isBackkey = false;

				ConfirmExit();
			}
		}



    }

	void exit(){
		Application.Quit();
	}

	/// <summary>
	/// Re-enables the back key after the dialog is dismissed.
	/// </summary>
	void cancel(){
		isBackkey = true;
	}

	void ConfirmExit()
	{
        // Also reached from ExitBtn by SendMessage, so it clears isBackkey itself.
        isBackkey = false;

        ShowSelectWindow(Localization.Get("COM_MSG_PROGRAM_EXIT", true), "GoExit", "cancel");
	}

	void GoExit()
	{
		// Kill ends the process at once, bypassing Unity's normal quit path.
		System.Diagnostics.Process.GetCurrentProcess().Kill(); 
	}

	void ShowSelectWindow(string msg, string okMsg, string cancelMsg)
	{
		PopupManager.SelectWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/SelectWindowController",
			"Event_OK_Target", gameObject,
			"Event_OK_Message", okMsg,
			"Event_Cancel_Target", gameObject,
			"Event_Cancel_Message", cancelMsg,
			"Set_Label", msg
		)); 
	}

	void BattleBookCheck()
	{
		if(SceneManager.getInstance() != null) {
			// Reached by SendMessage from the battle button in MainClickEventReceiver, which
			// diverts guests first.
			SceneManager.getInstance().LoadScene(Scene.SC_BT_LOBBY.Attribute(), true);
		}

	}
}
