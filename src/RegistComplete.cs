using UnityEngine;

public class RegistComplete : MonoBehaviour {

	public GameObject popupClose; // 팝업창 닫기 버튼

	// 가입완료 버튼에 대한 작업
	// 비회원 가입: 로그인 화면으로 이동
	// 그 외: 팝업창 닫기
	void OnClick() {

		//★★[클릭 효과음]★★
		SoundManager.PlaySound (Sound.EFF_BTN_CLK);

		//비회원가입해서 로그인바로되는 회원가입
		if ("guest".Equals(PlayerPrefs.GetString("LOGIN_TYPE"))) {

			if (SceneManager.getInstance() != null)
				SceneManager.getInstance().LoadScene(Scene.SC_LOGIN.Attribute(), true);
		}
		//일반적인 회원가입
		else{
			Destroy(popupClose);
		}
	}
}
