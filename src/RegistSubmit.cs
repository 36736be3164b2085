/*
 * Validates the sign-up form on click, then runs two chained requests: tp1040 checks whether the
 * email can be used and, when can_yn is "Y", tp1041 submits the member. OnClick copies the
 * validated values into the static ht_inputData and the private strSend fields, which the requests
 * later read, so OnClick must run before the chain starts. On success the fourth step is told
 * whether email authentication is needed and shown the email. It is then slid into view, and
 * particles start when the slide ends. Every failure ends in an alert popup, and transport errors
 * also throw to end the coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System;

public class RegistSubmit : MonoBehaviour {
    
    public GameObject firstStep;
    public GameObject SecondStep;
    public GameObject ForthStep;
	public GameObject academySearchList;
    public GameObject memberCheckBox;
    public GameObject Name;
    public GameObject Email;
    public GameObject Password;
    public GameObject Nation;
    public GameObject OfficeNumber;

	//particle
	public GameObject particle;

    //세팅값은 static변수에저장합니다.
    public static Hashtable ht_inputData = new Hashtable();

	/// <summary>
	/// Static so other steps can read the chosen role: 1 student, 2 parent, 4 teacher, 0 when none
	/// of the toggles is on; OnClick resets it on every click.
	/// </summary>
	public static int iMemberType = 0;	
	
	/// <summary>
	/// Values captured by OnClick for the tp1041 request body.
	/// </summary>
	private string strSendCompCode;
	private string strSendMemberType;
	private string strSendName;
	private string strSendPwd;
	private string strSendEmail;
	private string strSendCountryCode;
	private string strSendCompNum;
	
    //회원가입 요청
    IEnumerator initSceneDataSubmit()
    {
        StartCoroutine("StartIndicator");

        Hashtable requestDataHashtable = new Hashtable();
        requestDataHashtable.Add("company_code", strSendCompCode);
        requestDataHashtable.Add("member_type", strSendMemberType);
        requestDataHashtable.Add("member_name", strSendName);
        requestDataHashtable.Add("member_email", strSendEmail);
        requestDataHashtable.Add("member_pwd", strSendPwd);
        requestDataHashtable.Add("country_code", "KR");
        requestDataHashtable.Add("com_emp_no", strSendCompNum);
        requestDataHashtable.Add("ralvoria_mship_yn", "N");
        requestDataHashtable.Add("ralvoria_mship_nm", "");
        requestDataHashtable.Add("ralvoria_recomm_info", "");

        WWW web = WWWFactory.create("tp1041", requestDataHashtable);
		WWWRetry retry = new WWWRetry(web, "tp1041", requestDataHashtable);
        yield return StartCoroutine(WWWFactory.isResult(retry));
		web = retry.WWW;
		if (!string.IsNullOrEmpty(web.error))
        {

            // The indicator is stopped on a transport error before
            // throwing.
            StartCoroutine("StopIndicator");
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
			// Throwing ends the coroutine, so no later step of the chain runs.
			throw new Exception (web.error);
        }

        Hashtable responseHashTable = JSonUtils.JSONStringToHashtable(web.text);

        StartCoroutine("StopIndicator");
		
        if (responseHashTable["result_code"].ToString() == "0000")
        {
            //성공하였을 경우 email 인증 가입 다음 스텝으로 이동
            ForthStep.SendMessage("NeedEmailAuth", responseHashTable["need_email_auth_yn"]);
            // The email label comes from ht_inputData, which OnClick filled from the same input as
            // strSendEmail.
            ForthStep.transform.Find("step1").transform.Find("label_step1_email").GetComponent<UILabel>().text = ht_inputData ["member_email"].ToString ();

            GameObject step1to4Object = GameObject.Find("registStep01to03");		//이동할 컴포넌트
            // Slide distance from step 1 to step 4; e.g. step 4 at x 3600 and step 1 at 0 moves
            // the container to x -3600 in 0.5 seconds.
            float ChangedPosition = ForthStep.transform.localPosition.x - firstStep.transform.localPosition.x;//이동값
            
                TweenPosition step1to4 = TweenPosition.Begin(step1to4Object, 0.5f, new Vector3(-ChangedPosition, 0f, 0f));
                //step2,to,step3 TweenType 변경.
                step1to4.method = UITweener.Method.EaseInOut ;
                
                // When the tween finishes it calls RunParticles on this object by name.
                step1to4.eventReceiver = this.gameObject;
                step1to4.callWhenFinished = "RunParticles";
            //성공하면 가입 성공 페이지로 넘어간다.
        }
        else
        {
            //"result_code":"4400","result_message":"정상적인접근이아닙니다.(코드불일치)",
            //실패인 경우 - 이메일 중복또는 회사코드 불일치인 경우
            //실패할 경우 popup을 보여준다. 팝업에 들어갈 텍스트는 "result_message"에 있다.

            showPopup(responseHashTable.getObject("result_message", "ERROR").ToString());
        }
    }

	void NetworkOKPressed(){
	}

	/// <summary>
	/// Activates the particle object if one is assigned; called at the end of the step 4 slide.
	/// </summary>
	void RunParticles(){

		if(particle != null)
			particle.SetActive(true);

	}





    //email 사용자 체크
    IEnumerator initSceneData()
    {
        StartCoroutine("StartIndicator");
        Hashtable requestDataHashtable = new Hashtable();
		// Reads the email OnClick stored, so this coroutine must only start after OnClick has
		// filled ht_inputData.
		requestDataHashtable.Add("email", ht_inputData["member_email"].ToString());


        WWW web = WWWFactory.create("tp1040", requestDataHashtable);
		WWWRetry retry = new WWWRetry(web, "tp1040", requestDataHashtable);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		web = retry.WWW;
		if (!string.IsNullOrEmpty(web.error))
        {
			StartCoroutine("StopIndicator");
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
			throw new Exception (web.error);
        }
        
        Hashtable responseHashTable = JSonUtils.JSONStringToHashtable(web.text);

        StartCoroutine("StopIndicator");

        // Only "Y" continues to the submit request and "N" shows the duplicate-email popup; any
        // other value does nothing after the indicator is hidden.
        string authInfo = responseHashTable["can_yn"].ToString();
        if (authInfo == "Y")//가입할 수 있음.
        {
            StartCoroutine("initSceneDataSubmit");
        }
        else if (authInfo == "N")//이메일 존재.
        {
			showPopup (Localization.Get ("MAIN_POPUP_MSG_ALREADY_EMAIL"));
		}
    }


    //[로딩 인디케이터]
    void StartIndicator()
    {
        LoadingManager.IndicatorStart(LoadingManager.Hash(
            "Controller_Name", "Prefabs/LoadingIndicatorController"

            ));
    }

    void StopIndicator()
    {
        LoadingManager.IndicatorStop();
    }

    void OnClick()
    {

		//★★[클릭 효과음]★★
		SoundManager.PlaySound (Sound.EFF_BTN_CLK);

        //[회원 타입]
        bool isStudent = memberCheckBox.transform.Find("Checkbox_student").GetComponent<UIToggle> ().value;		//학생
		bool isParent = memberCheckBox.transform.Find("Checkbox_parent").GetComponent<UIToggle>().value;		//학부모
		bool isTeacher = memberCheckBox.transform.Find("Checkbox_teacher").GetComponent<UIToggle>().value;		//선생님
		// Toggles are checked in student, parent, teacher order, so if several are on the first
		// one wins; e.g. parent and teacher both on gives 2.
		iMemberType = 0;
		if (isStudent) {
			iMemberType = 1;
		} else if (isParent) {
			iMemberType = 2;
		} else if (isTeacher) {
			iMemberType = 4;
		}

        //[이름]
		string strMemberName = Name.GetComponent<UIInput>().value;
        
        //[이메일]
		string strMemberEmail = Email.GetComponent<UIInput>().value;

        //[비밀번호]
		string strMemberPwd = Password.GetComponent<UIInput>().value;

        //[사번]
        string strMemberOfficeNumber = "";
        if (OfficeNumber.GetComponent<UIInput>().value != null)
            strMemberOfficeNumber = OfficeNumber.GetComponent<UIInput>().value;


        char[] spe_code = strMemberPwd.ToCharArray();
        //[이름체크]
        if (strMemberName == "" || strMemberName == " " || strMemberName == null)
        {
            showPopup(Localization.Get("MAIN_POPUP_MSG_ENTER_NAME"));
            return;
        }

        // Names must be 2 to 8 characters; e.g. "A" (1) or a 9-character name is rejected.
        if (strMemberName.Length < 2 || 8 < strMemberName.Length)
        {
            showPopup(Localization.Get("MAIN_POPUP_MSG_NAME_LENGTH"));
            return;
        }

        //[이메일 체크]
        if (strMemberEmail == "" || strMemberEmail == " " || strMemberEmail == null)
        {
            showPopup(Localization.Get("MAIN_POPUP_MSG_ENTER_EMAIL"));
            return;
        }
	
        // Only an exactly empty or single-space value counts as blank here; two spaces pass on to
        // the length check.
        if (strMemberPwd == "" || strMemberPwd == " " || strMemberPwd == null)
        {
            showPopup(Localization.Get("MAIN_POPUP_MSG_ENTER_PWD"));
            return;
        }

        // Passwords need at least 6 characters; there is no upper bound.
        if (strMemberPwd.Length < 6)
        {
            showPopup(Localization.Get("MAIN_POPUP_MSG_PWD_LENGTH"));
            return;
        }


        // The employee number is required only while its field's object is active.
        if (OfficeNumber.activeSelf)
        {
            if (strMemberOfficeNumber == "" || strMemberOfficeNumber == " " || strMemberOfficeNumber == null)
            {
                showPopup(Localization.Get("MAIN_POPUP_MSG_EMPLOYEE_NUMBER"));
                return;
            }
        }

        // Counts password characters that are not digits, cased letters, Unicode symbols or ASCII
        // punctuation in the ranges 33-47, 58-64, 91-96 and 123-126. E.g. "abc 12!" counts the
        // space (32) once, and caseless letters such as Hangul also count.
        int iNameAlert = 0;
        foreach (char a in spe_code)
        {
            if (!(char.IsDigit(a) || char.IsLower(a) || char.IsUpper(a) || char.IsSymbol(a)))
            {
                if ((33 <= a && 47 >= a) || (58 <= a && 64 >= a) || (91 <= a && 96 >= a) || (123 <= a && 126 >= a))
                {
                }
                else
                {
                    iNameAlert++;
                }
            }

        }

        // Any counted character stops submission with the keyboard-type popup; otherwise the form
        // is stored and the email format is checked.
        if (iNameAlert == 0)
        {
            // Each checked toggle overwrites the code, so with several on, the last in KR, CN, TH,
            // JP order wins.
            if (Nation.transform.Find("KR").GetComponent<UIToggle>().value)
            {
                strSendCountryCode = "KR";
            }
            if (Nation.transform.Find("CN").GetComponent<UIToggle>().value)
            {
                strSendCountryCode = "CN";
            }
            if (Nation.transform.Find("TH").GetComponent<UIToggle>().value)
            {
                strSendCountryCode = "TH";
            }
            if (Nation.transform.Find("JP").GetComponent<UIToggle>().value)
            {
                strSendCountryCode = "JP";
            }
            // Stored before the email format check, so a rejected format still leaves these values
            // in the static table.
            ht_inputData["company_code"] = SecondStep.transform.Find("LabelCompanyCode").GetComponent<UILabel>().text;
            ht_inputData["member_type"] = iMemberType.ToString();
            ht_inputData["member_name"] = strMemberName;
            ht_inputData["member_email"] = strMemberEmail;
            ht_inputData["member_pwd"] = strMemberPwd;
            ht_inputData["country_code"] = "KR";
            ht_inputData["com_emp_no"] = strMemberOfficeNumber;
            ht_inputData["ralvoria_mship_yn"] = "N";
            ht_inputData["ralvoria_mship_nm"] = "";
            ht_inputData["ralvoria_recomm_info"] = "";

		strSendCompCode = SecondStep.transform.Find("LabelCompanyCode").GetComponent<UILabel>().text;
		strSendMemberType = iMemberType.ToString();
		strSendName = strMemberName;
		strSendEmail = strMemberEmail;
		strSendPwd = strMemberPwd;
		strSendCompNum = strMemberOfficeNumber;


			//이메일 형식 체크
			if(Regex.IsMatch(strMemberEmail, @"^[_A-Za-z0-9-]+(\.[_A-Za-z0-9-]+)*@[A-Za-z0-9-]+(\.[A-Za-z0-9]+)*(\.[A-Za-z]{2,})$")){
				StartCoroutine("initSceneData");
			}else{
				showPopup(Localization.Get("MAIN_POPUP_MSG_FORMAT_EMAIL"));
			}

        }
        else
        {
			showPopup ("MAIN_BTN_LOGIN_KEYBOARD_TYPE_ERROR");
        }
    }


	/// <summary>
	/// Shows msg as given in the alert controller's label; it is not looked up in Localization
	/// here.
	/// </summary>
	void showPopup(string msg){
		PopupManager.AlertWindow(PopupManager.Hash (
			"Controller_Name", "Prefabs/AlertWindowController"
			, "Set_Label", msg
			));
	}

}
