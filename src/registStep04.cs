/*
 * Configures the final registration step when it receives NeedEmailAuth, which RegistSubmit sends
 * with the server's need_email_auth_yn value. The flag shows or hides the email-authentication
 * panel. The static AcademySelectButton.strBZ then picks which of the two follow-up panels is
 * active and which localization keys its labels use. RegistSubmit.iMemberType switches that text
 * for parents (2) and teachers (4).
 */
using UnityEngine;

public class registStep04 : MonoBehaviour {
	
	public GameObject step1;		//이메일 인증 스텝
	public GameObject step2_B2BC_B2C;	//학생은 홈페이지 바로가기...학부모는 이메일 인증 기다리던지 아이디 입력하라는 스텝
	public GameObject step2_B2C_FC;		//학생, 학부모에 대한 스텝과 선생님, 관리자에 대한 스텝
	
	// Use this for initialization
	void Start () {
	}
	
	
	
	void NeedEmailAuth(string strEmailAuthState){//이메일 인증을 해야하는 경우 step1을 보여준다.
		
		// Only "Y" and "N" change step1; any other value leaves it as it was.
		if(strEmailAuthState == "Y"){
			step1.SetActive(true);
		}else if(strEmailAuthState == "N"){
			step1.SetActive(false);
		}
		
		
		// strBZ values outside 1 to 6 leave both panels untouched.
		if(AcademySelectButton.strBZ == "1"
		   || AcademySelectButton.strBZ == "3"
		   || AcademySelectButton.strBZ == "5"){
			
			step2_B2C_FC.SetActive(true);
			step2_B2BC_B2C.SetActive(false);
			
			UILocalize localizeInfo = step2_B2C_FC.transform.Find("Label_FC_1").GetComponent<UILocalize>();
			localizeInfo.key = "MAIN_MSG_JOIN_ASSIGN_CLASS";
			localizeInfo.value = Localization.Get(localizeInfo.key);
			// This sets Label_FC_2's key and refreshes Label_FC_2's value from it.
			UILocalize localizeInfo2 = step2_B2C_FC.transform.Find("Label_FC_2").GetComponent<UILocalize>();
			localizeInfo2.key = "MAIN_MSG_JOIN_ASSIGN_CLASS_USE";
			localizeInfo2.value = Localization.Get (localizeInfo2.key);
			
			step2_B2C_FC.transform.Find("label_step2_homepage").GetComponent<UILabel>().text = AcademySelectButton.strHomePageVal;
			
			if(RegistSubmit.iMemberType == 2){
				// This finds the same UILocalize as localizeInfo, so refreshing localizeInfo.value
				// picks up the new key; e.g. strBZ "3" with iMemberType 2 shows
				// MAIN_MSG_JOIN_FAMILY_CONTRACT and an empty Label_FC_2.
				step2_B2C_FC.transform.Find("Label_FC_1").GetComponent<UILocalize>().key = "MAIN_MSG_JOIN_FAMILY_CONTRACT";
				localizeInfo.value = Localization.Get (localizeInfo.key);

				step2_B2C_FC.transform.Find("Label_FC_2").GetComponent<UILabel>().text = "";
				
			}
			
			if(RegistSubmit.iMemberType == 4){
				
				step2_B2C_FC.transform.Find("Label_FC_1").GetComponent<UILocalize>().key = "MAIN_MSG_JOIN_ADMIN_CERTIFICATION";
				localizeInfo.value = Localization.Get (localizeInfo.key);
				
				step2_B2C_FC.transform.Find("Label_FC_2").GetComponent<UILabel>().text = "";
				
			}
		}else if(AcademySelectButton.strBZ == "2"){
			// Code "2" uses the other panel with only the homepage label; the two text labels and
			// the check sprite are hidden.
			step2_B2BC_B2C.SetActive(true);
			step2_B2C_FC.SetActive(false);
			
			step2_B2BC_B2C.transform.Find("label_step2_homepage").GetComponent<UILabel>().text = AcademySelectButton.strHomePageVal;
			
			step2_B2BC_B2C.transform.Find("Label_B2BC_1").gameObject.SetActive(false);
			step2_B2BC_B2C.transform.Find("Label_B2BC_2").gameObject.SetActive(false);
			step2_B2BC_B2C.transform.Find("Sprite (in_check_type01on)").gameObject.SetActive(false);
			
		}
		else if(AcademySelectButton.strBZ == "4" || AcademySelectButton.strBZ == "6"){
			// Codes "4" and "6" default to the visit-homepage message with Label_FC_2 cleared;
			// parents and teachers get the same overrides as in the first branch.
			step2_B2C_FC.SetActive(true);
			step2_B2BC_B2C.SetActive(false);
			
			UILocalize localizeInfo = step2_B2C_FC.transform.Find("Label_FC_1").GetComponent<UILocalize>();
			localizeInfo.key = "MAIN_MSG_JOIN_VISIT_HOMEPAGE";
			localizeInfo.value = Localization.Get (localizeInfo.key);

			step2_B2C_FC.transform.Find("Label_FC_2").GetComponent<UILabel>().text = "";
			
			step2_B2C_FC.transform.Find("label_step2_homepage").GetComponent<UILabel>().text = AcademySelectButton.strHomePageVal;
			
			//선택의 역할이 학부모라면..
			if(RegistSubmit.iMemberType == 2){
				UILocalize localizeInfoFC = step2_B2C_FC.transform.Find("Label_FC_1").GetComponent<UILocalize>();
				localizeInfoFC.key = "MAIN_MSG_JOIN_FAMILY_CONTRACT";
				localizeInfoFC.value = Localization.Get (localizeInfoFC.key);

				step2_B2C_FC.transform.Find("Label_FC_2").GetComponent<UILabel>().text = "";
				
			}
			//선택의 역할이 관리자라면..
			if(RegistSubmit.iMemberType == 4){
				UILocalize localizeInfoFC = step2_B2C_FC.transform.Find("Label_FC_1").GetComponent<UILocalize>();
				localizeInfoFC.key = "MAIN_MSG_JOIN_ADMIN_CERTIFICATION";
				localizeInfoFC.value = Localization.Get (localizeInfoFC.key);
				step2_B2C_FC.transform.Find("Label_FC_2").GetComponent<UILabel>().text = "";
			}
		}
	}
}
