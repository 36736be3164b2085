/*
 * Handles clicks for title and main screen buttons: each button carries this component, and
 * targetName chooses the action. Start greys out the battle button while the battle socket channel
 * is closed. OnClick plays a click sound and reads the stored login values. It then opens a popup,
 * loads a scene, or finds the "Login" or "Main" GameObject by name and sends it a message such as
 * BattleBookCheck or ConfirmExit. Guests get a join prompt instead of members-only screens.
 */
using UnityEngine;

/*
스크립트 기능 - 해당 화면에 필요한 아리어이네 적용되는 클릭 이벤트 정의
- 타이틀 - 로그인, 회원가입, 방문하기
- 메인 - 배틀, 스터디, 메시지, 친구, 랭킹, 미션, 스킨, 환경설정, 종료
- 학습하기 - 건너뛰기
 */
public class MainClickEventReceiver : MonoBehaviour {
	
	/// <summary>
	/// Matched by exact, case-sensitive string; a value matching no branch makes a click only play
	/// the sound.
	/// </summary>
	public string targetName;
    // Use this for initialization
    void Start () {
        if ("BattleBtn".Equals(targetName))
        {
            UIButton targetBtn = this.GetComponent<UIButton>();
            // Checked once in Start, so the button's look does not follow later connection
            // changes.
            if (BattleSocketManager.IsChannelOpened)
            {
                targetBtn.EnableButtonSprite();
            }
            else
            {
                targetBtn.DisableButtonSprite();
            }
        }

    }
	
	void OnClick() {

        SoundManager.PlaySound(Sound.EFF_BTN_CLK);

		string login_type = PlayerPrefs.GetString("LOGIN_TYPE");
		string loginToken = PlayerPrefs.GetString("LOGIN_TOKEN");
		string loginEmail = PlayerPrefs.GetString("LOGIN_EMAIL");
		string loginPwSave = PlayerPrefs.GetString("LOGIN_PW_SAVE_CHECK");

		if(targetName.Equals("LoginBtn")){
			// 로그인
			if(!loginToken.Equals("") && !loginEmail.Equals("")){
				// 자동 로그인
				if(loginPwSave.Equals("Y")){
					GameObject loginObj = GameObject.Find("Login");
					if(loginObj != null){
						loginObj.SendMessage("initLogin");
					}

				}else{
					// 로그인창
					UnityEngine.Object.Instantiate(Resources.Load("Prefabs/PopupLogin"));
					PlayerPrefs.SetString("LOGIN_TOKEN", "");
				}
			}else{
				// 로그인창
				if(loginToken.Equals("") && !loginEmail.Equals("")){
					UnityEngine.Object.Instantiate(Resources.Load("Prefabs/PopupLogin"));
				}else{
					// 로그인창
					UnityEngine.Object.Instantiate(Resources.Load("Prefabs/PopupLogin"));
					PlayerPrefs.SetString("LOGIN_EMAIL", "");
					PlayerPrefs.SetString("LOGIN_TOKEN", "");
				}
			}
		}else if(targetName.Equals("JoinBtn")){
			UnityEngine.Object.Instantiate(Resources.Load("Prefabs/PopupRegist"));

		}else if(targetName.Equals("GuestBtn")){
			GameObject loginObj = GameObject.Find("Login");
			if(loginObj != null){
				loginObj.SendMessage("GuestLogin");
			}

		}else if(targetName.Equals("BattleBtn")){
			// 메인
			if(login_type.Equals("guest")){
				PopupManager.SelectWindowWithJoin("MAIN_GUEST_MSG_JOING_NOW_YN");
			}else{
				GameObject mainObj = GameObject.Find("Main");
				if(mainObj != null){
	    			mainObj.SendMessage("BattleBookCheck");

				}
			}
		}else if(targetName.Equals("StudyBtn")){

            // Study has no guest check; it clears Consts.bDetailView before loading the library
            // scene.
            Consts.bDetailView = false;

            if (SceneManager.getInstance() != null) {
				SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute(), true);
			}
		}else if(targetName.Equals("MessageBtn")){
			if(login_type.Equals("guest")){
				PopupManager.SelectWindowWithJoin("MAIN_GUEST_MSG_JOING_NOW_YN");
			}else{
				if(SceneManager.getInstance() != null) {
					SceneManager.getInstance().LoadScene(Scene.SC_MSG.Attribute(), true);
				}
			}
		}else if(targetName.Equals("FriendBtn")){
			if(login_type.Equals("guest")){
				PopupManager.SelectWindowWithJoin("MAIN_GUEST_MSG_JOING_NOW_YN");
			}else{
				if(SceneManager.getInstance() != null) {
					SceneManager.getInstance().LoadScene(Scene.SC_FRIEND.Attribute(), true);
				}
			}
		}else if(targetName.Equals("RankingBtn")){
			if(login_type.Equals("guest")){
				PopupManager.SelectWindowWithJoin("MAIN_GUEST_MSG_JOING_NOW_YN");
			}else{
				if(SceneManager.getInstance() != null) {
					SceneManager.getInstance().LoadScene(Scene.SC_RANKING.Attribute(), true);
				}
			}
		}else if(targetName.Equals("MissionBtn")){
			if(login_type.Equals("guest")){
				PopupManager.SelectWindowWithJoin("MAIN_GUEST_MSG_JOING_NOW_YN");
			}else{
				if(SceneManager.getInstance() != null) {
					SceneManager.getInstance().LoadScene(Scene.SC_MISSION.Attribute(), true);
				}
			}
		}else if(targetName.Equals("ShopBtn")){
			if(login_type.Equals("guest")){
				PopupManager.SelectWindowWithJoin("MAIN_GUEST_MSG_JOING_NOW_YN");
			}else{
				if(SceneManager.getInstance() != null) {
					SceneManager.getInstance().LoadScene(Scene.SC_SHOP_GATE.Attribute(), true);
				}
			}
		}else if(targetName.Equals("OptionBtn")){
			// Option, LoginOption and Profile open the same scene; "MAIN_PROFILE_BTN" records "NO"
			// from the option button and "YES" from the profile area, and LoginOptionBtn leaves it
			// as it is.
			PlayerPrefs.SetString("MAIN_PROFILE_BTN", "NO");
			if(SceneManager.getInstance() != null) {
				SceneManager.getInstance().LoadScene(Scene.SC_MY_OPT.Attribute(), true);
			}
		}else if(targetName.Equals("LoginOptionBtn")){
			if(SceneManager.getInstance() != null) {
				SceneManager.getInstance().LoadScene(Scene.SC_MY_OPT.Attribute(), true);
			}
		}else if(targetName.Equals("ProfileArea")){
			PlayerPrefs.SetString("MAIN_PROFILE_BTN", "YES");
			if(SceneManager.getInstance() != null) {
				SceneManager.getInstance().LoadScene(Scene.SC_MY_OPT.Attribute(), true);
			}
		}else if(targetName.Equals("ExitBtn")){
			// Sends ConfirmExit to "Main"; LoginExitBtn sends it to "Login" instead.
			GameObject loginObj = GameObject.Find("Main");
			if(loginObj != null){
				loginObj.SendMessage("ConfirmExit");
			}
		}else if(targetName.Equals("LoginExitBtn")){
			GameObject loginObj = GameObject.Find("Login");
			if(loginObj != null){
				loginObj.SendMessage("ConfirmExit");
			}
		}
	}
	

}
