/*
 * Fills a Hashtable with sample user fields in Awake. When its IMGUI button is pressed, it opens a
 * profile window through ProfilePopupManager with that table, the controller prefab path and the
 * close-button and background sprite paths.
 */
using UnityEngine;
using System.Collections;

public class ProfileDebugManager : MonoBehaviour
{
	public bool debug = true ;
    private Hashtable userInfo = new Hashtable();

    void Awake()
    {
       //원격 이미지 테스트 예제
        userInfo.Add("userName", "HongGilDong");

	    userInfo.Add("userNation", "korea") ;
	    userInfo.Add("userAcademy", "Duckso Highest") ;
	    userInfo.Add("userType", "T.") ;
		userInfo.Add("userId", "Hong") ;

	    // Level and ranking are stored as ints, while the other fields are strings, so readers
	    // must cast each value by its key.
	    userInfo.Add("userLevel", 30) ;
	    userInfo.Add("userMessage", "Good Morning!") ;

	    userInfo.Add("userRanking", 254) ;
	    userInfo.Add("userBattleScore", "5 Win(323)") ;
	    userInfo.Add("userPhotoUrl", "");
    }

	void OnGUI () {
		if (GUI.Button (new Rect (50,50,100,50), "Profile Window"))
		{
			ProfilePopupManager.AlertWindow(ProfilePopupManager.Hash ("Controller_Name", "Prefabs/ProfileWindowController"
					, "UserInfo", userInfo
					, "Sprite_Cancle", "Profile/btn_popup_close"
		            , "Sprite_BG", "Profile/img_popup_type05")) ;
		}
	}
	
	private void OKPressed(){
	}
	
	private void CancelPressed(){
	}
}
