/*
 * Drives a login form. It restores the saved email and checkbox choice, tracks Caps Lock, Tab and
 * Enter, validates the input and sends a login request. OnClick or Enter calls ValidationLogin,
 * which cleans and checks the fields and the password's characters, then starts the initSceneData
 * coroutine. That coroutine shows the loading indicator and posts the credentials. On result code
 * "0000" it copies server values into PlayerPrefs and ValueManager, connects the battle socket and
 * opens either the terms popup or the main scene. Any other code shows the server's message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Newtonsoft.Json.Linq;

public class LoginButton : MonoBehaviour {

	
	public GameObject goEmailInput;	/// <summary> Email 인풋. </summary>
	public GameObject goPasswordInput; /// <summary> Password 인풋. </summary>
	public GameObject checkboxState; //저장하기
	public GameObject goPopupExit;
	public GameObject CapsLockLabel;
	public UIInput pwdInput;// 엔터키 입력
	/// <summary>
	/// Set once in Start, then flipped on each Caps Lock press that Update sees.
	/// </summary>
	private bool isCapsLockOn = false;
	/// <summary>
	/// Guards Enter in Update; ValidationLogin sets it back to true when it finishes.
	/// </summary>
	private bool isEnterKey = true;
	/// <summary>
	/// _email and _pw hold the cleaned values that initSceneData sends.
	/// </summary>
	private string _email = "";
	private string _pw = "";

	
	/// <summary>
	/// Native Windows call; Start reaches it only on Windows players or the Windows editor, through
	/// &amp;&amp; short-circuiting.
	/// </summary>
	[DllImport("user32.dll")]
	public static extern short GetKeyState(int keyCode);
	
	void Start() {
		// Reads the key's toggle state once at start (user32 exists on Windows only); Update then flips it on each key press.
		isCapsLockOn = (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor) && ((ushort)GetKeyState(0x14) & 0xffff) != 0;
		
		if(isCapsLockOn) CapsLockLabel.GetComponent<UILabel>().text = "CapsLock";
		else CapsLockLabel.GetComponent<UILabel>().text = "";

	// Fills the email field with the saved login email.
	if(PlayerPrefs.GetString("LOGIN_EMAIL")!=""||PlayerPrefs.GetString("LOGIN_EMAIL")!=null){
			goEmailInput.GetComponent<UIInput>().value = PlayerPrefs.GetString("LOGIN_EMAIL");
		}

		// When no checkbox choice is saved yet, the current toggle value is stored as "Y" or "N";
		// a saved "N" unticks the box.
		if(PlayerPrefs.GetString("LOGIN_PW_SAVE_CHECK")==""||PlayerPrefs.GetString("LOGIN_PW_SAVE_CHECK")==null){
				if (checkboxState.GetComponent<UIToggle>().value){
					PlayerPrefs.SetString("LOGIN_PW_SAVE_CHECK", "Y");
				}else{
					PlayerPrefs.SetString("LOGIN_PW_SAVE_CHECK", "N");
				}
		}
		else{
			if(PlayerPrefs.GetString("LOGIN_PW_SAVE_CHECK").ToString() == "N"){
				checkboxState.GetComponent<UIToggle>().value = false;
			}
		}
	}

	/// <summary>
	/// The indicator starts before the request and is stopped on both the error path and the
	/// success path.
	/// </summary>
	IEnumerator initSceneData() {
	StartCoroutine("StartIndicator");		
		Hashtable param = new Hashtable();
		param.Add("member_email",_email);
		param.Add("member_pwd",_pw);
		if(checkboxState.GetComponent<UIToggle>().value){
		param.Add("token_yn","Y");}
		else{
		param.Add("token_yn","N");
        // With the box unticked, the request asks for no token and the saved token is overwritten.
        PlayerPrefs.SetString ("LOGIN_TOKEN", null);}

		WWW www = WWWFactory.create("tp1010", param);
		WWWRetry wwwRetry = new WWWRetry(www, "tp1010", param);
		
		// The request is read back from the retry wrapper rather than taken from the local
		// variable created above.
		yield return StartCoroutine(WWWFactory.isResult(wwwRetry));
		www = wwwRetry.WWW;
		if(!string.IsNullOrEmpty(www.error))
		{
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE","NetworkOKPressed", this.gameObject);
			StartCoroutine("StopIndicator");		
			// After the popup is shown and the indicator is stopped, the exception ends the
			// coroutine, so none of the result handling runs.
			throw new System.Exception(www.error);
		}
		
		Hashtable result = JSonUtils.JSONStringToHashtable(www.text);
		StartCoroutine("StopIndicator");	


		// Only result code "0000" counts as success; every other code, including a missing one,
		// goes to the message branch.
		if (ExtensionMethods.getObject(result,"result_code","").ToString().Equals ("0000")) {
			string check_update_yn = ExtensionMethods.getObject(result["company_option"] as Hashtable,"check_update_yn","Y").ToString ();
			PlayerPrefs.SetString ("CHECK_UPDATE_YN",check_update_yn);

				ValueManager.getInstance.noticeValues = ExtensionMethods.getObject(result,"notice_list",new ArrayList()) as ArrayList;

				ValueManager.getInstance.missionValues = ExtensionMethods.getObject(result,"mission_list",new ArrayList()) as ArrayList;

				ValueManager.getInstance.afterEvent = ExtensionMethods.getObject(result,"image_list", new ArrayList()) as ArrayList;

			PlayerPrefs.SetString("LOGIN_EMAIL",_email);
			
			ValueManager.getInstance.MemberNo = ExtensionMethods.get(result,"login_member_no","");

			ValueManager.getInstance.SnsMessage = ExtensionMethods.getObject(result,"sns_message", new ArrayList()) as ArrayList;
			
			// The token is saved only when the response carries one; otherwise the stored token is
			// reset.
			if(result["login_token"] != null)
				PlayerPrefs.SetString ("LOGIN_TOKEN", ExtensionMethods.getObject(result,"login_token","").ToString());
			else PlayerPrefs.SetString ("LOGIN_TOKEN", null);
				
			PlayerPrefs.SetString ("SECURE_TOKEN", ExtensionMethods.getObject(result,"secure_token","").ToString());
			PlayerPrefs.SetString ("SESSION_SERVER", ExtensionMethods.getObject(result,"session_server_ep","").ToString());
			ValueManager.isLoggedIn = true;
			// The battle connection reads both values back from PlayerPrefs, so the two writes
			// above must come first.
			BattleSocketManager.Connect2BattleServer ( PlayerPrefs.GetString("SECURE_TOKEN"), PlayerPrefs.GetString("SESSION_SERVER") );
			
			if (checkboxState.GetComponent<UIToggle>().value){
				PlayerPrefs.SetString("LOGIN_PW_SAVE_CHECK", "Y");
			}else{
				PlayerPrefs.SetString("LOGIN_PW_SAVE_CHECK", "N");
			}
			
			PlayerPrefs.SetString("LOGIN_TYPE", ExtensionMethods.getObject(result,"login_type","").ToString());
			
			PlayerPrefs.SetString("B2C_YN", ExtensionMethods.getObject(result,"b2c_yn","N").ToString());
			PlayerPrefs.SetString("B2C_HOMEPAGE_URL", "http://"+ExtensionMethods.getObject(result,"homepage_url","").ToString());

			ValueManager.MySetting_Company_Phone = ExtensionMethods.getObject(result,"company_phone","").ToString();	
			ValueManager.MySetting_Company_Email = ExtensionMethods.getObject(result,"company_email","").ToString();
			
			// Every mode and tutorial preference below comes from the member_option table, each
			// under its own key.
			Hashtable optionHashTable = result["member_option"] as Hashtable;			
			PlayerPrefs.SetString("SENTENCE_MODE", ExtensionMethods.getObject(optionHashTable,"wr_game_type","BASIC").ToString());
			PlayerPrefs.SetString("SENTENCE_BASIC_TUTORIAL_PLAYED", ExtensionMethods.getObject(optionHashTable,"tutorial_wr_basic_yn","N").ToString());
			PlayerPrefs.SetString("SENTENCE_TUTORIAL_PLAYED", ExtensionMethods.getObject(optionHashTable,"tutorial_wr_expert_yn","N").ToString());
			
			PlayerPrefs.SetString("LISTENING_MODE", ExtensionMethods.getObject(optionHashTable,"li_game_type","BASIC").ToString());
			PlayerPrefs.SetString("LISTENING_BASIC_TUTORIAL_PLAYED", ExtensionMethods.getObject(optionHashTable,"tutorial_li_basic_yn","N").ToString());
			
			PlayerPrefs.SetString("VOCA_MODE", ExtensionMethods.getObject(optionHashTable,"vo_game_type","BASIC").ToString());
			PlayerPrefs.SetString("VOCA_BASIC_TUTORIAL_PLAYED", ExtensionMethods.getObject(optionHashTable,"tutorial_vo_basic_yn","N").ToString());
			PlayerPrefs.SetString("VOCA_TUTORIAL_PLAYED", ExtensionMethods.getObject(optionHashTable,"tutorial_vo_expert_yn","N").ToString());
			
			PlayerPrefs.SetString("SPEAKING_MODE", ExtensionMethods.getObject(optionHashTable,"sp_game_type","BASIC").ToString());
			PlayerPrefs.SetString("SPEAKING_BASIC_TUTORIAL_PLAYED", ExtensionMethods.getObject(optionHashTable,"tutorial_sp_basic_yn","N").ToString());
			PlayerPrefs.SetString("SPEAKING_TUTORIAL_PLAYED", ExtensionMethods.getObject(optionHashTable,"tutorial_sp_expert_yn","N").ToString());
			
			PlayerPrefs.SetString("DICTATION_MODE", ExtensionMethods.getObject(optionHashTable,"di_game_type","BASIC").ToString());
			PlayerPrefs.SetString("DICTATION_BASIC_TUTORIAL_PLAYED", ExtensionMethods.getObject(optionHashTable,"tutorial_di_basic_yn","N").ToString());
			PlayerPrefs.SetString("DICTATION_TUTORIAL_PLAYED", ExtensionMethods.getObject(optionHashTable,"tutorial_di_expert_yn","N").ToString());
			
			PlayerPrefs.SetString("SPEEDVOCA_MODE", ExtensionMethods.getObject(optionHashTable,"svo_game_type","BASIC").ToString());
			PlayerPrefs.SetString("SPEEDVOCA_BASIC_TUTORIAL_PLAYED", ExtensionMethods.getObject(optionHashTable,"tutorial_svo_basic_yn","N").ToString());
			PlayerPrefs.SetString("SPEEDVOCA_TUTORIAL_PLAYED", ExtensionMethods.getObject(optionHashTable,"tutorial_svo_expert_yn","N").ToString());

			ValueManager.getInstance.OnBattleInvationOption = ExtensionMethods.getObject(optionHashTable,"battle_invite_yn","Y").ToString(); 
			// int.Parse throws a FormatException if expire_days is not an integer string.
			int intExpireDays = int.Parse(ExtensionMethods.getObject(result,"expire_days","0").ToString());
			
			ValueManager.getInstance.OnAppType = ExtensionMethods.getObject(result,"app_type","").ToString();
			ValueManager.getInstance.OnCountryCode = ExtensionMethods.getObject(result,"country_code","").ToString();
			ValueManager.getInstance.OnCompanyOption = result["company_option"] as Hashtable;
			
			// "N" for stipul_used_yn shows the ConditionSetting popup instead of the main scene.
			// Any other value loads the main scene, but only when a SceneManager instance exists.
			if("N".Equals(ExtensionMethods.getObject(result,"stipul_used_yn","").ToString())) {
				GameObject goStipulPopup = Instantiate(Resources.Load("Prefabs/ConditionSetting")) as GameObject;
				goStipulPopup.transform.localScale = Vector3.one;
				goStipulPopup.transform.localPosition = Vector3.zero;
			} else if(SceneManager.getInstance() !=null)
				SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(),true);

		}else{
			string msg_str= ExtensionMethods.getObject(result,"result_message","").ToString();	
			// Literal backslash-r sequences in the server message become real line breaks for the
			// popup.
			msg_str=msg_str.Replace("\\r","\n");
			showPopup(msg_str);

			

		}	

		yield break;
	}
	
	/// <summary>
	/// Named as the callback of the network failure popup; it does nothing.
	/// </summary>
	void NetworkOKPressed () {
	}
	
	void OnDownloadFinished(object sender, System.EventArgs e)
	{
		//돌아올 필요 없음.		
	}
	
	void OnUploadFinished(object sender, System.EventArgs e)
	{
		//돌아올 필요 없음.		
	}
	
	private void StartIndicator()
	{	
		LoadingManager.IndicatorStart(LoadingManager.Hash(
													"Controller_Name", "Prefabs/LoadingIndicatorController"));
	}
	
	private void StopIndicator()
	{
		LoadingManager.IndicatorStop();
	}

   
	private void OnClick()
	{
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);

		ValidationLogin();
	}
	
	private void ValidationLogin()
	{
		// The email is read through goEmailInput's UIInput and the password from pwdInput;
		// goPasswordInput is used only to clear the field.
		_email = goEmailInput.GetComponent<UIInput>().value;
		_pw = pwdInput.value;
		// The character check runs on the password with newlines removed.
		char[] thisPW = _pw.Replace("\n","").ToCharArray();

		// Tabs are stripped and whitespace trimmed before the empty check, so an email made only
		// of spaces counts as empty.
		_email = _email.Replace("\t", "").Trim();
		_pw = _pw.Replace("\n","");

		if(string.IsNullOrEmpty(_email))
		{
			goEmailInput.GetComponent<UIInput>().value = "";
			showPopup("MAIN_BTN_LOGIN_ENTER_EMAIL");
		}
		else if(string.IsNullOrEmpty(_pw))
		{		
	        goPasswordInput.GetComponent<UIInput>().value = "";
			showPopup("MAIN_BTN_LOGIN_ENTER_PWD");
	    }
        else
        {
			int invalid_keyboard_type_Cnt = 0;
			
			for (int i=0;i<thisPW.Length; i++) {
				// A character passes if it is a digit, an upper or lower case letter, a Unicode
				// symbol, or ASCII punctuation in the ranges ! to /, : to @, [ to ` and { to ~.
				// Example: "ab1!" passes. A space or a Hangul syllable is counted as invalid,
				// because neither has case nor falls in those ranges.
				if (!char.IsDigit(thisPW[i])&&!char.IsLower(thisPW[i])&&!char.IsSymbol(thisPW[i])&&!char.IsUpper(thisPW[i])) {
					if ((thisPW[i]>='!'&&thisPW[i]<='/')||
						(thisPW[i]>=':'&&thisPW[i]<='@')||
						(thisPW[i]>='['&&thisPW[i]<='`')||
						(thisPW[i]>='{'&&thisPW[i]<='~')) {
					} else {
						invalid_keyboard_type_Cnt++;
					}
				}
			}
			
			if (invalid_keyboard_type_Cnt>0) {
				showPopup("MAIN_BTN_LOGIN_KEYBOARD_TYPE_ERROR");
			} else {
			StartCoroutine("initSceneData");
				
			}
		}
		// Deselecting the password field stops Update from firing again on a held Enter, which is
		// why isEnterKey can be re-armed at once.
		pwdInput.isSelected = false;
		isEnterKey = true;
	}
	void showPopup(string msg)
	{
		// The message text is passed as Set_Label; this overload registers no OK callback.
		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController",
			"Set_Label", msg));
	}
	/// <summary>
	/// Also routes the popup's OK button, by method name, to this object.
	/// </summary>
	void showPopup(string msg,string event_ok)
	{
		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController",
			"Event_OK_Target", gameObject,
			"Event_OK_Message", event_ok,
			"Set_Label", msg));
	}
	/// <summary>
	/// Loads the main scene, but only when a SceneManager instance exists.
	/// </summary>
	void OK(){
		if (SceneManager.getInstance() !=null) {
					SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(),true);
		}
	}

	void Update() {
		if (Input.GetKeyDown (KeyCode.CapsLock)) {
			isCapsLockOn = !isCapsLockOn;
			if(isCapsLockOn) CapsLockLabel.GetComponent<UILabel>().text = "CapsLock";
			else CapsLockLabel.GetComponent<UILabel>().text = "";
		}
		
		// Holding Tab while the email field is selected moves focus to the password field; GetKey
		// is true on every frame the key is down.
		if (goEmailInput.GetComponent<UIInput>().isSelected && Input.GetKey(KeyCode.Tab)) {
			pwdInput.isSelected = true;
		}

		if(pwdInput.isSelected) {
			// Either Enter key starts validation, but only while the password field has focus.
			if(Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter)) {
				if(isEnterKey) {
					isEnterKey = false;
					ValidationLogin();
				}
			}
		}
	}
}
