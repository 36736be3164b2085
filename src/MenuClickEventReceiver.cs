/*
 * Turns a click on a ranking filter entry into two messages for the WeekRankingController object.
 * HideMenu closes the filter menu, and a filter message follows that the controller maps to a
 * service code. For example, Check_SP sends LS, which requests type SP, and Check_V2 sends
 * SPEEDVOCA, which requests SVO.
 */
using UnityEngine;
public class MenuClickEventReceiver : MonoBehaviour{
	
	public string targetName;
		
	void OnClick(){
		// The click sound plays before any name check, so a targetName that matches no branch
		// still plays it and then does nothing else.
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);

		// Comparing from the literal keeps a null targetName from throwing. Each branch also skips
		// silently when the scene has no WeekRankingController object.
		if ("Check_ALL".Equals(targetName))
		{
			GameObject gameObj = GameObject.Find("WeekRankingController");
			if (gameObj != null) {
				gameObj.SendMessage("HideMenu");
				gameObj.SendMessage("ALL");
			}
		}else if ("Check_VO".Equals(targetName))
		{
			GameObject gameObj = GameObject.Find("WeekRankingController");
			if (gameObj != null) {
				gameObj.SendMessage("HideMenu");
				gameObj.SendMessage("VO");
			}
			
		}else if ("Check_WR".Equals(targetName))
		{
			GameObject gameObj = GameObject.Find("WeekRankingController");
			if (gameObj != null) {
				gameObj.SendMessage("HideMenu");
				gameObj.SendMessage("SENTENCE");
			}
		}else if ("Check_SP".Equals(targetName))
		{
			GameObject gameObj = GameObject.Find("WeekRankingController");
			if (gameObj != null) {
				gameObj.SendMessage("HideMenu");
				gameObj.SendMessage("LS");
			}
		}else if ("Check_LI".Equals(targetName))
		{
			GameObject gameObj = GameObject.Find("WeekRankingController");
			if (gameObj != null) {
				gameObj.SendMessage("HideMenu");
				gameObj.SendMessage("LISTEN");
			}
			
		}else if ("Check_DI".Equals(targetName))
		{
			GameObject gameObj = GameObject.Find("WeekRankingController");
			if (gameObj != null) {
				gameObj.SendMessage("HideMenu");
				gameObj.SendMessage("DICTATION");
			}
		}else if ("Check_V2".Equals(targetName))
		{
			GameObject gameObj = GameObject.Find("WeekRankingController");
			if (gameObj != null) {
				gameObj.SendMessage("HideMenu");
				gameObj.SendMessage("SPEEDVOCA");
			}
		}else if ("Check_WR2".Equals(targetName))
		{
			GameObject gameObj = GameObject.Find("WeekRankingController");
			if (gameObj != null) {
				gameObj.SendMessage("HideMenu");
				gameObj.SendMessage("SENTENCE_BATTLE");
			}
		}
	}
}
