/*
 * Advances the registration view from step 1 to step 2 when clicked. It plays the click sound,
 * looks up the step objects and labels by name, fills the labels with placeholder text, refits the
 * label colliders to that text and slides the shared container by the distance between the two
 * steps.
 */
using UnityEngine;

public class NormalMemberSelectButton : MonoBehaviour {


	public GameObject FirstStep;
	public GameObject SecondStep;
	public GameObject LabelTermCondit;
	public GameObject LabelPrivacy;



	void OnClick(){

		//클릭 효과음
		SoundManager.PlaySound (Sound.EFF_BTN_CLK);

		// GameObject.Find only returns active objects, so these names must be active in the scene
		// at click time; the results replace any values set in the inspector.
		GameObject step1to3Object = GameObject.Find ("registStep01to03");		//이동할 컴포넌트

		FirstStep = GameObject.Find ("registStep01");							//스텝1의 위치
		SecondStep = GameObject.Find ("registStep02");							//스텝2의 위치
		
		LabelTermCondit = GameObject.Find ("Label_PrivateAndPolicy");						//이용약관,개인정보취급방침라벨

		LabelPrivacy = GameObject.Find ("Label_TermAndConditions");

#region 테스트용 이용약관, 개인정보취급방침

		string TermsAndConditions = "test";

		string PrivateAndPolicy = "test";


        // Turns each literal backslash-r pair in the text into a newline.
        TermsAndConditions = TermsAndConditions.Replace("\\r", "\n");
		PrivateAndPolicy = PrivateAndPolicy.Replace("\\r", "\n");
		
		SecondStep.transform.Find("LabelAcademyName").GetComponent<UILabel>().text = "test";						//받는 api_tp1001의 회사명 테스트

		SecondStep.transform.Find("LabelHomepage").GetComponent<UILabel>().text = "test";							//받는 api_tp1001의 회사URL 테스트	


		LabelTermCondit.GetComponent<UILabel>().text = TermsAndConditions;							//GETDATA부분[이용약관]

		LabelPrivacy.GetComponent<UILabel>().text = PrivateAndPolicy;							//GETDATA부분[개인정보취급방침]
#endregion

		
		int depth = NGUITools.CalculateNextDepth(LabelTermCondit);
		
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(LabelTermCondit.transform);
		
		LabelTermCondit.GetComponent<BoxCollider>().center = (Vector3)bounds.center + Vector3.back * (depth * 0.25f);
		
		LabelTermCondit.GetComponent<BoxCollider>().size = new Vector3(bounds.size.x, bounds.size.y, 0);
		
		
		//★**개인정보취급방침 라벨 콜라이더설정..★**//
		int Privacydepth = NGUITools.CalculateNextDepth(LabelTermCondit);
		
		Bounds Privacybounds = NGUIMath.CalculateRelativeWidgetBounds(LabelPrivacy.transform);
		
		LabelPrivacy.GetComponent<BoxCollider>().center = (Vector3)Privacybounds.center + Vector3.back * (Privacydepth * 0.25f);
		
		LabelPrivacy.GetComponent<BoxCollider>().size = new Vector3(Privacybounds.size.x, Privacybounds.size.y, 0);



#region 학교 찾기. 회원가입의 스텝/멤버타입선택/2단계 실행.

		SecondStep = GameObject.Find ("registStep02");							//스텝2의 위치
		FirstStep = GameObject.Find ("registStep01");							//스텝1의 위치
				
		// Distance between the step panels; e.g. step 1 at x 0 and step 2 at x 1200 tweens the
		// container to x -1200 over 0.5 seconds, putting step 2 where step 1 was.
		float ChangedPosition = SecondStep.transform.localPosition.x - FirstStep.transform.localPosition.x;//이동값
				
		TweenPosition step1to3 = TweenPosition.Begin(step1to3Object, 0.5f, new Vector3(-ChangedPosition, 0f, 0f));
				
		step1to3.method = UITweener.Method.EaseInOut;
	
#endregion


	}
}
