using UnityEngine;
using System.Collections;
using System;
using ArabicSupport;

/// <summary>
/// Drives the login screen. Start prepares the screen unless IsPturnLoginState is set. initLogin
/// signs in with the stored email and token, and GuestLogin signs in as a guest. Both copy the
/// server reply into PlayerPrefs and ValueManager and then load the main scene. Popup buttons call
/// back into this component by method name, passed as strings such as "ShowLogin" or "cancel".
/// </summary>
public class Login : MonoBehaviour {

	/// <summary>
	/// Hidden by Start, together with showing ExitBtn, only when a NetworkCheck instance exists;
	/// otherwise both keep their scene state.
	/// </summary>
	public UISprite networkImage;
    public GameObject ExitBtn;
	/// <summary>
	/// When true, Start does no setup and initLogin neither starts nor stops the loading indicator.
	/// When the terms flag is "N", initLogin then loads the main scene instead of showing the
	/// ConditionSetting prefab.
	/// </summary>
	public bool IsPturnLoginState = false;

    void Awake()
    {
  
        
    }

	void Start () {
		Debug.Log("LOG11 : LOGIN start "+IsPturnLoginState.ToString());
		//Pturn으로 Login(login-->mainmenu의 경우) 경로를 타는 경우는 이미 존재하는 session에 join하는 경우이므로,
		//로그인 UI는 나타나지 않는다. 
		if(!IsPturnLoginState){
			//로그아웃시에는 stopLoopingSound만 진행되며 다시 login화면으로 돌아옴 여기서 main명령어를 작동시킨다. 
			SoundManager.StopLoopingSound();
			//하루에 한번 최근 일주일 랭킹 팝업이 나오도록 수정
			PlayerPrefs.SetString("MAIN_LAST_WEEK_RANKING","YES");
			// These four "YES" flags are written again on every normal entry, so the main menu's
			// popups are re-armed each time the login screen is shown.
			PlayerPrefs.SetString("MAIN_NOTICE","YES");
			PlayerPrefs.SetString("MAIN_MISSION","YES");
			//하루에 한번 이벤트 팝업이 나오도록 수정
			PlayerPrefs.SetString("MAIN_EVENT","YES");

			SoundManager.PlaySoundRandomly(true,new Sound[]{Sound.BGM_COM_BC, Sound.BGM_COM_LH});

			// Only this path enables the back key. Under IsPturnLoginState the field keeps its
			// default false, so Update ignores Escape.
			isBackkey = true;

			//로그인 버튼을 눌러 처음 진입한 경우 B2C 여부를 체크하여 로그인 성공시 이전 페이지 정보가 없게
			//세션 생성시 넘어온 컨펌창에서 로그인 버튼을 클릭시엔 해당 값에 Y를 넣어준다.
			//로그아웃후 N값이 들어가 있으면 새로운 세션이 생성된다.
			PlayerPrefs.SetString("LOGIN_BEFORE_AFTER", "N");

            // Without a NetworkCheck instance, the exit button and the network image keep whatever
            // state the scene gave them.
            if (NetworkCheck.getInstance != null)
            {
                ExitBtn.SetActive(true);
                networkImage.gameObject.SetActive(false);
            }

			// Starts as an empty list so the Count check below works when ValueManager has no
			// instance.
			System.Collections.ArrayList beforeEvent = new System.Collections.ArrayList();
			if(ValueManager.getInstance != null)
			{  
				beforeEvent = ValueManager.getInstance.beforeEvent;
			}
				
			// Each shown popup gets the next depth. Three entries with images get -10, -9 and -8.
			// An entry with an empty popup_image is skipped and uses up no depth.
			float depth = -10;
			if(beforeEvent.Count > 0)
			{
				
				foreach(System.Collections.Hashtable sHash in beforeEvent)
				{
						
					// Entries without popup_seq are sent as "0".
					string seq = sHash.getObject("popup_seq","0").ToString();
					string popup_image = sHash.getObject("popup_image", "").ToString();
					string popup_url = sHash.getObject("popup_url", "").ToString();
					if(!string.IsNullOrEmpty(popup_image))
					{
						// Event_Window_ID is today's date in yyyyMMdd form, so every popup opened
						// on the same day shares one ID.
						PopupManager.EventWindow( PopupManager.Hash("Controller_Name", "Prefabs/EventWindowController", "Event_Window_ID" , System.DateTime.Now.ToString("yyyyMMdd"),"depth",depth, "popup_seq", seq, "popup_image",popup_image, "popup_url",popup_url));	
						depth++;
					}
				} //foreach	

			}//if 조건문 닫음

		}//if	!IsPturnLoginState


	}



	/// <summary>
	/// Repeats Start's sound and PlayerPrefs setup but shows no event popups and leaves the back
	/// key off. It then hides the login UI and signs in with the stored credentials.
	/// </summary>
	public void OnPturnAutoLogin(){
		Debug.Log("LOG8 : public void OnPturnAutoLogin()");
		//로그아웃에서 돌아온 경우에는 stopLoopingSound만 진행되며 다시 login화면으로 돌아온다.
		SoundManager.StopLoopingSound();

		//하루에 한번 최근 일주일 랭킹 팝업이 나오도록 수정
		PlayerPrefs.SetString("MAIN_LAST_WEEK_RANKING","YES");
		PlayerPrefs.SetString("MAIN_NOTICE","YES");
		PlayerPrefs.SetString("MAIN_MISSION","YES");
		//하루에 한번 이벤트 팝업이 나오도록 수정
		PlayerPrefs.SetString("MAIN_EVENT","YES");

		SoundManager.PlaySoundRandomly(true,new Sound[]{Sound.BGM_COM_BC, Sound.BGM_COM_LH});

		//로그인 버튼을 눌러 처음 진입한 경우 B2C 여부를 체크하여 로그인 성공시 이전 페이지 정보가 없게
		//세션 생성시 넘어온 컨펌창에서 로그인 버튼을 클릭시엔 해당 값에 Y를 넣어준다.
		//로그아웃후 N값이 들어가 있으면 새로운 세션이 생성된다.
		PlayerPrefs.SetString("LOGIN_BEFORE_AFTER", "N");

		//로그인 창 비활성화
		transform.Find("UI Root (2D)").gameObject.SetActive(false);

		//자동 로그인 수행
		StartCoroutine(initLogin());

	}



	/// <summary>
	/// Sends LOGIN_EMAIL and LOGIN_TOKEN as request "tp1011" and waits for WWWFactory.isResult to
	/// finish the retry wrapper. Code "0000" stores the session and options and moves on. Any other
	/// code reloads the login scene when the current scene is SC_TODO_CHK. Otherwise it shows the
	/// server message, whose OK calls ShowLogin.
	/// </summary>
	IEnumerator initLogin()
    {

        if (!IsPturnLoginState)
        {
			StartIndicator();
        }

        Debug.Log("LOG9 : public void initLogin()");

        string email = PlayerPrefs.GetString("LOGIN_EMAIL");

        string token = PlayerPrefs.GetString("LOGIN_TOKEN");

        Hashtable request = new Hashtable();
        request.Add("member_email", email);
        request.Add("login_token", token);

        WWW www = WWWFactory.create("tp1011", request);
        WWWRetry retry = new WWWRetry(www, "tp1011", request);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        // The reply is read from retry.WWW rather than the www created above.
        www = retry.WWW;

        if (string.IsNullOrEmpty(www.error))
        {
            System.Collections.Hashtable data = JSonUtils.JSONStringToHashtable(www.text);

			string result_code = "";
			string result_message = "";

			if (data != null)
			{

				result_code = data.getObject("result_code","").ToString();   // 결과코드
				result_message = data.getObject("result_message","").ToString();   // 결과메세지

				if (result_code.Equals("0000"))
				{
						// company_option is cast directly, while a missing check_update_yn
						// defaults to "Y".
						PlayerPrefs.SetString("CHECK_UPDATE_YN", (data["company_option"] as Hashtable).getObject("check_update_yn", "Y").ToString());

						//공지사항
						ValueManager.getInstance.noticeValues = data.getObject("notice_list", new System.Collections.ArrayList()) as System.Collections.ArrayList;

						//미션
						ValueManager.getInstance.missionValues = data.getObject("mission_list", new System.Collections.ArrayList()) as System.Collections.ArrayList;

						//팝업 배너
						ValueManager.getInstance.afterEvent = data.getObject("image_list", new System.Collections.ArrayList()) as System.Collections.ArrayList;

						//sns message
						ValueManager.getInstance.SnsMessage = data.getObject("sns_message", new System.Collections.ArrayList()) as System.Collections.ArrayList;

						// The server issues a new login token, and storing it here means the next
						// auto-login sends the newest one.
						PlayerPrefs.SetString("LOGIN_TOKEN", data.getObject("login_token","").ToString());
						//다시 접속을 위한 발급 된 토큰 저장
						PlayerPrefs.SetString("SECURE_TOKEN", data.getObject("secure_token","").ToString());
						//다시 접속을 위한 서버 정보 저장
						PlayerPrefs.SetString("SESSION_SERVER", data.getObject("session_server_ep","").ToString());

						// The battle connection reads back the secure token and server endpoint
						// that were written just above.
						ValueManager.isLoggedIn = true;
						//battle 재접속을 위해 필요한 부분
						BattleSocketManager.Connect2BattleServer(PlayerPrefs.GetString("SECURE_TOKEN"),PlayerPrefs.GetString("SESSION_SERVER"));

                        PlayerPrefs.SetString("LOGIN_TYPE", data.getObject("login_type","").ToString());

                        PlayerPrefs.SetString("B2C_YN", data.getObject("b2c_yn", "N").ToString());
                        PlayerPrefs.SetString("B2C_HOMEPAGE_URL", "http://" + data.getObject("homepage_url", "").ToString());

						ValueManager.MySetting_Company_Phone = data.getObject("company_phone","").ToString();
						ValueManager.MySetting_Company_Email = data.getObject("company_email","").ToString();

						// Per-mode settings. A missing key defaults to "BASIC" mode or "N" for a
						// tutorial flag. This path stores four modes.
						Hashtable member_option = data["member_option"] as Hashtable;
						PlayerPrefs.SetString("SENTENCE_MODE", member_option.getObject("wr_game_type","BASIC").ToString());
						PlayerPrefs.SetString("SENTENCE_BASIC_TUTORIAL_PLAYED", member_option.getObject("tutorial_wr_basic_yn","N").ToString());
						PlayerPrefs.SetString("SENTENCE_TUTORIAL_PLAYED", member_option.getObject("tutorial_wr_expert_yn","N").ToString());
						PlayerPrefs.SetString("LISTENING_MODE", member_option.getObject("li_game_type","BASIC").ToString());
						PlayerPrefs.SetString("LISTENING_BASIC_TUTORIAL_PLAYED", member_option.getObject("tutorial_li_basic_yn","N").ToString());
						PlayerPrefs.SetString("VOCA_MODE", member_option.getObject("vo_game_type","BASIC").ToString());
						PlayerPrefs.SetString("VOCA_BASIC_TUTORIAL_PLAYED", member_option.getObject("tutorial_vo_basic_yn","N").ToString());
						PlayerPrefs.SetString("VOCA_TUTORIAL_PLAYED", member_option.getObject("tutorial_vo_expert_yn","N").ToString());
						PlayerPrefs.SetString("SPEAKING_MODE", member_option.getObject("sp_game_type","BASIC").ToString());
						PlayerPrefs.SetString("SPEAKING_BASIC_TUTORIAL_PLAYED", member_option.getObject("tutorial_sp_basic_yn","N").ToString());
						PlayerPrefs.SetString("SPEAKING_TUTORIAL_PLAYED", member_option.getObject("tutorial_sp_expert_yn","N").ToString());

						ValueManager.getInstance.OnBattleInvationOption = member_option.getObject("battle_invite_yn","Y").ToString();
						ValueManager.getInstance.MemberNo = data.get("login_member_no","");
						ValueManager.getInstance.OnAppType = data.getObject("app_type","").ToString();
						ValueManager.getInstance.OnCountryCode = data.getObject("country_code","").ToString();
						ValueManager.getInstance.OnCompanyOption = data["company_option"] as Hashtable;

						// Stops the indicator before a scene load or the ConditionSetting prefab,
						// so it is not left over them.
						if(!IsPturnLoginState){
							StopIndicator();
						}

						// Only an explicit "N" takes this branch. Any other value, including a
						// missing key read as "", goes straight to the main scene.
						if("N".Equals(data.getObject("stipul_used_yn", "").ToString()))
						{
							if(!IsPturnLoginState){
								// The scale and position are reset after Instantiate so the prefab
								// appears at its authored size at the parent origin.
								GameObject target = GameObject.Instantiate(Resources.Load("Prefabs/ConditionSetting")) as GameObject;
								target.transform.localScale = Vector3.one;
								target.transform.localPosition = Vector3.zero;
							}
							else{
								if(SceneManager.getInstance() != null)
								{
									SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(),true);
								}
							}//else
						}//if
						else
						{
						
							if(SceneManager.getInstance() != null)
							{
								SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(),true);
							}//if 
                        
						}//else

				
				}
				else if(Application.loadedLevelName.Equals(Scene.SC_TODO_CHK.Attribute()))
				{
					if(SceneManager.getInstance() != null)
					{
						SceneManager.getInstance().LoadScene(Scene.SC_LOGIN.Attribute(), false);
					} //if
				}//else-if
				else
				{
				
					// "\\r" is a backslash followed by r, so this strips that two-character text
					// from the message, not real carriage returns.
					string msg =  result_message.Replace("\\r","");
					showAlert(msg, "ShowLogin");
					
					
					
				}//else
				// Reached after any parsed reply, success or not.
				if(!IsPturnLoginState){
						//login씬에서는 indecator가 누적될 수 없는 구조
					StopIndicator();
				}
			}//if
			
			
			
		}//if
		else
		{
			// A network error shows an alert without an OK callback, so the user stays on the
			// current screen.
			showAlert("COM_NET_NOT_CONNECT");
		}
		// Runs on every path, including network errors and replies that do not parse, so the
		// indicator is always stopped here when it was started.
		if(!IsPturnLoginState){
			StopIndicator();
		}
	}//IEnumerator

	/// <summary>
	/// Logs out the battle session and clears SECURE_TOKEN before the request. With no stored guest
	/// secure token it creates a guest with "tp1010". Otherwise it reuses the stored guest email
	/// and token with "tp1011". Success stores the guest tokens and options and loads the main
	/// scene.
	/// </summary>
	IEnumerator GuestLogin()
	{
		StartIndicator();
		BattleSocketManager.BattleSessionLogout();
		PlayerPrefs.SetString("SECURE_TOKEN", "");

		Hashtable request = new Hashtable();
		string protocol = "";
		string guestToken = PlayerPrefs.GetString("GUEST_LOGIN_TOKEN");
		string guestSecureToken = PlayerPrefs.GetString("GUEST_SECURE_TOKEN");
		string guestEmail = PlayerPrefs.GetString("GUEST_LOGIN_EMAIL");

		// GetString returns "" for a missing key, so a first-time guest takes this branch.
		if(guestSecureToken.Equals(""))
		{
			request.Add("member_email", "guest");
			request.Add("member_pwd", "12345");
			request.Add("token_yn", "N");
			// The fixed guest credentials go with token_yn "N" on this request.
			protocol = "tp1010";
		}
		else
		{
			request.Add("member_email", guestEmail);
			request.Add("login_token", guestToken);
			protocol = "tp1011";
		}

		WWW www = WWWFactory.create(protocol, request);
		WWWRetry retry = new WWWRetry(www, protocol, request);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;

		if (string.IsNullOrEmpty(www.error))
		{
			System.Collections.Hashtable data = JSonUtils.JSONStringToHashtable(www.text);

			string result_code = "";
			string result_message = "";

			if (data != null)
			{
				result_code = data.getObject("result_code","").ToString();   // 결과코드
				result_message = data.getObject("result_message","").ToString();   // 결과메세지

				if (result_code.Equals("0000"))
				{
					// Guest tokens go under GUEST_ keys, so the member's LOGIN_EMAIL and
					// LOGIN_TOKEN are left untouched. This path neither sets
					// ValueManager.isLoggedIn nor connects to the battle server.
					PlayerPrefs.SetString("GUEST_LOGIN_TOKEN", data.getObject("login_token","").ToString());
					PlayerPrefs.SetString("GUEST_SECURE_TOKEN", data.getObject("secure_token","").ToString());
					PlayerPrefs.SetString("GUEST_LOGIN_EMAIL", data.getObject("login_member_email","").ToString());
					PlayerPrefs.SetString("LOGIN_TYPE", data.getObject("login_type","").ToString());

					ValueManager.MySetting_Company_Phone = data.getObject("company_phone","").ToString();
					ValueManager.MySetting_Company_Email = data.getObject("company_email","").ToString();

					PlayerPrefs.SetString("CHECK_UPDATE_YN", (data["company_option"] as Hashtable).getObject("check_update_yn", "Y").ToString());

					Hashtable member_option = data["member_option"] as Hashtable;
					PlayerPrefs.SetString("SENTENCE_MODE", member_option.getObject("wr_game_type","BASIC").ToString());
					PlayerPrefs.SetString("SENTENCE_BASIC_TUTORIAL_PLAYED", member_option.getObject("tutorial_wr_basic_yn","N").ToString());
					PlayerPrefs.SetString("SENTENCE_TUTORIAL_PLAYED", member_option.getObject("tutorial_wr_expert_yn","N").ToString());
					PlayerPrefs.SetString("LISTENING_MODE", member_option.getObject("li_game_type","BASIC").ToString());
					PlayerPrefs.SetString("LISTENING_BASIC_TUTORIAL_PLAYED", member_option.getObject("tutorial_li_basic_yn","N").ToString());
					PlayerPrefs.SetString("VOCA_MODE", member_option.getObject("vo_game_type","BASIC").ToString());
					PlayerPrefs.SetString("VOCA_BASIC_TUTORIAL_PLAYED", member_option.getObject("tutorial_vo_basic_yn","N").ToString());
					PlayerPrefs.SetString("VOCA_TUTORIAL_PLAYED", member_option.getObject("tutorial_vo_expert_yn","N").ToString());
					PlayerPrefs.SetString("SPEAKING_MODE", member_option.getObject("sp_game_type","BASIC").ToString());
					PlayerPrefs.SetString("SPEAKING_BASIC_TUTORIAL_PLAYED", member_option.getObject("tutorial_sp_basic_yn","N").ToString());
					PlayerPrefs.SetString("SPEAKING_TUTORIAL_PLAYED", member_option.getObject("tutorial_sp_expert_yn","N").ToString());
					// Unlike initLogin, the guest path also stores the dictation and speed-voca
					// modes and their tutorial flags.
					PlayerPrefs.SetString("DICTATION_MODE", member_option.getObject("di_game_type","BASIC").ToString());
					PlayerPrefs.SetString("DICTATION_BASIC_TUTORIAL_PLAYED", member_option.getObject("tutorial_di_basic_yn","N").ToString());
					PlayerPrefs.SetString("DICTATION_TUTORIAL_PLAYED", member_option.getObject("tutorial_di_expert_yn","N").ToString());
					PlayerPrefs.SetString("SPEEDVOCA_MODE", member_option.getObject("svo_game_type","BASIC").ToString());
					PlayerPrefs.SetString("SPEEDVOCA_BASIC_TUTORIAL_PLAYED", member_option.getObject("tutorial_svo_basic_yn","N").ToString());
					PlayerPrefs.SetString("SPEEDVOCA_TUTORIAL_PLAYED", member_option.getObject("tutorial_svo_expert_yn","N").ToString());

					if(SceneManager.getInstance() != null)
					{
						SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(),true);
					}
				}
				else if(result_code.Equals("1008"))
				{
					// Code "1008" asks the user to choose. OK opens the registration popup, and
					// Cancel calls the empty CancelPressed, so the popup just closes.
					OnOkCanclePopup(result_message);
				}
				else if(result_code.Equals("1001"))
				{
					// Code "1001" shows a fixed message key instead of server text, and OK opens
					// registration through ShowJoin.
					showAlert("MAIN_EXCEP_MSG_GUEST_USE_EXPIRE", "ShowJoin");
				}
				else
				{
					// Any other code shows the code and the message on separate lines, for example
					// "1234\nmessage".
					showAlert(result_code + "\n" + result_message.Replace("\\r",""));
				}
			}
		}
		else
		{
			showAlert("COM_NET_NOT_CONNECT");
		}
		// Called without a condition, matching the StartIndicator call at the top of this
		// coroutine.
		StopIndicator();
	}

	private void showAlert(string msg)  {
		PopupManager.AlertWindow( PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController", "Set_Label" , msg) );	
	}

	/// <summary>
	/// event_ok names a method of this component, such as "ShowLogin" or "ShowJoin", and is passed
	/// with this gameObject as the OK target.
	/// </summary>
	private void showAlert(string msg, string event_ok)  {
		PopupManager.AlertWindow( PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController", "Event_OK_Target", gameObject, "Event_OK_Message", event_ok, "Set_Label" , msg) );	
	}

	void OnOkCanclePopup(string msg)
	{
		PopupManager.SelectWindow( PopupManager.Hash("Controller_Name", "Prefabs/SelectWindowController", 
		                                             "Event_OK_Target", gameObject, "Event_OK_Message", "OKPressedJoin", 
		                                             "Event_Cancel_Target", gameObject, "Event_Cancel_Message", "CancelPressed", "Set_Label" , msg ));
	}

	void OKPressedJoin()
	{
		Instantiate(Resources.Load("Prefabs/PopupRegist"));
	}

	void CancelPressed()
	{

	}

	/// <summary>
	/// Clears the stored email and token so a rejected token is not sent again by the next
	/// initLogin, then opens the login popup.
	/// </summary>
	void ShowLogin()
	{ 
		PlayerPrefs.SetString("LOGIN_EMAIL","");
		PlayerPrefs.SetString("LOGIN_TOKEN","");
		
		Instantiate(Resources.Load("Prefabs/PopupLogin"));
	}

	/// <summary>
	/// Loads the main scene, where SceneManager has an instance, when named as a popup OK message.
	/// </summary>
	void OK(){
		
		if(SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(),true);
		}
			
	}

	void ShowJoin()
	{
		Instantiate(Resources.Load("Prefabs/PopupRegist"));
	}

	void StartIndicator()
	{
		LoadingManager.IndicatorStart( LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController" ) );	
	}

	void StopIndicator()
	{
		LoadingManager.IndicatorStop();
	}



	/// <summary>
	/// Guards against stacking exit dialogs. Escape clears it before opening the dialog, and only
	/// cancel sets it back to true.
	/// </summary>
	bool isBackkey;
	
	void Update ()
	{

		// On Android, Escape opens an exit dialog that quits through exit. On Windows, ConfirmExit
		// opens one that kills the process through GoExit. Other platforms ignore Escape.
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyDown(KeyCode.Escape) && isBackkey)
			{

                isBackkey = false;
				ShowSelectWindow(Localization.Get("COM_MSG_PROGRAM_EXIT", true), "exit", "cancel");
                    return;

			}
		}
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (Input.GetKeyDown(KeyCode.Escape) && isBackkey)
            {

                isBackkey = false;

                ConfirmExit();
                return;
            }
        }

	}


	/// <summary>
	/// The OK target of the Android exit dialog.
	/// </summary>
	void exit(){
		Application.Quit(); 
	}

	void cancel(){
		isBackkey = true;			
	}

    void ConfirmExit()
    {
        //프로그램 종료
        isBackkey = false;
		ShowSelectWindow(Localization.Get("COM_MSG_PROGRAM_EXIT", true), "GoExit", "cancel");
    }

    
    /// <summary>
    /// Ends the process at once rather than going through Application.Quit.
    /// </summary>
    void GoExit(){
		System.Diagnostics.Process.GetCurrentProcess().Kill();
    }



	/// <summary>
	/// okMsg and cancelMsg are method names on this component, invoked on OK and Cancel. For
	/// example, "exit" and "cancel" for the Android dialog.
	/// </summary>
	void ShowSelectWindow(string msg, string okMsg, string cancelMsg) {
		PopupManager.SelectWindow( PopupManager.Hash("Controller_Name", "Prefabs/SelectWindowController", 
		                                             "Event_OK_Target", gameObject, "Event_OK_Message", okMsg, 
		                                             "Event_Cancel_Target", gameObject, "Event_Cancel_Message", cancelMsg, "Set_Label" , msg ));
	}	

}
