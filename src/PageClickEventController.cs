/*
 * Turns Prev and Next page clicks into PrevPage or NextPage messages for the list chosen by
 * ListType. Friend, message and ranking lists are found by object name, and last ranking and
 * friend search by tag. An unknown ListType or targetName, or a missing target, leaves only the
 * click sound.
 */
using System;
using UnityEngine;
public class PageClickEventController : MonoBehaviour {
	public string ListType;
	public string targetName;

	void OnClick() {
		// The click sound plays before ListType is checked, so even ignored clicks make it.
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		if(ListType.Equals("friend")) {
			if("PREV_BTN".Equals(targetName)) {
				GameObject mf = GameObject.Find("MyFriend");
				if(mf != null) {
					mf.SendMessage("PrevPage");
				}
			}else if("NEXT_BTN".Equals(targetName)) {
				GameObject mf = GameObject.Find("MyFriend");
				if(mf != null) {
					mf.SendMessage("NextPage");
				}
			}
		}else if(ListType.Equals("message")) {
			if("PREV_BTN".Equals(targetName)) {
				GameObject mw = GameObject.Find("MessageWindowController");
				if(mw != null) {
					mw.SendMessage("PrevPage");
				}
			}else if("NEXT_BTN".Equals(targetName)) {
				GameObject mw = GameObject.Find("MessageWindowController");
				if(mw != null) {
					mw.SendMessage("NextPage");
				}
			}
		}else if(ListType.Equals("ranking")) {
			if("PREV_BTN".Equals(targetName)) {
				GameObject mw = GameObject.Find("WeekRankingController");
				if(mw != null) {
					mw.SendMessage("PrevPage");
				}
			}else if("NEXT_BTN".Equals(targetName)) {
				GameObject mw = GameObject.Find("WeekRankingController");
				if(mw != null) {
					mw.SendMessage("NextPage");
				}
			}
		}else if(ListType.Equals("last_ranking")) {
			if("PREV_BTN".Equals(targetName)) {
				// The last ranking controller is found by tag, so its object needs the
				// last_ranking_controller tag rather than a fixed name.
				GameObject mw = GameObject.FindGameObjectWithTag("last_ranking_controller");
				if(mw != null) {
					mw.SendMessage("PrevPage");
				}
			}else if ("NEXT_BTN".Equals(targetName)) {
				GameObject mw = GameObject.FindGameObjectWithTag("last_ranking_controller");
				if(mw != null) {
					mw.SendMessage("NextPage");
				}
			} 
		} else if(ListType.Equals("search_friend")) {
			if ("PREV_BTN".Equals(targetName)) {
				GameObject mw = GameObject.FindGameObjectWithTag("search_window_controller");
				if(mw != null) {
					mw.SendMessage("PrevPage");
				}
			}else if ("NEXT_BTN".Equals(targetName)) {
				GameObject mw = GameObject.FindGameObjectWithTag("search_window_controller");
				if(mw != null) {
					mw.SendMessage("NextPage");
				}
			} 
		}
	}
}
