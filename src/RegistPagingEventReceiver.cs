/*
 * Forwards a click to the btnAcademySearch object as PrevPaging or NextPaging, chosen by
 * strButtonKey; any other key does nothing.
 */
using UnityEngine;

public class RegistPagingEventReceiver : MonoBehaviour {
	
	public string strButtonKey;

	void OnClick () {
		GameObject scrollViewObj = GameObject.Find("btnAcademySearch");	//btnAcademySearch
		
		if("btn_prev".Equals(strButtonKey)){
			scrollViewObj.SendMessage("PrevPaging");
		}else if("btn_next".Equals(strButtonKey)){
			scrollViewObj.SendMessage("NextPaging");
		}
	}
}
