/*
 * Routes NGUI button clicks by the targetName set in the inspector. Every click plays the button
 * sound first. The matching branch then finds a popup or list controller by tag or by object name
 * and sends it a message naming one of its methods. A name that matches no branch only plays the
 * sound, and a controller that is not found is skipped. OnActivate handles toggle changes for the
 * friend search type.
 */
using UnityEngine;

public class ClickEventReceiver : MonoBehaviour {
	public string targetName;
	void OnClick() {
		SoundManager.PlaySound (Sound.EFF_BTN_CLK);

		if("AlertWindow_OK_Button".Equals(targetName)) {
			GameObject aw = GameObject.FindGameObjectWithTag("alert_window_controller");
			// The OK event fires before the window is checked, so it runs even when no tagged
			// alert window exists.
			PopupManager.AlertWindowOKEvent();
			
			if(aw != null) {
 				aw.SendMessage("DismissAlertWindow");
				return;
			}
		} else {
			if("SelectWindow_OK_Button".Equals(targetName)) {
				GameObject aw = GameObject.FindGameObjectWithTag("select_window_controller");
				if(aw != null) {
					// The argument tells the select window which button closed it, and the
					// PopupManager forward below runs whether or not the window was found.
					aw.SendMessage("DismissSelectWindow", "OK");
				}
				PopupManager.ForwardOKEvent();
				return;
			} else if ("SelectWindow_Cancel_Button".Equals(targetName)) {
				GameObject aw = GameObject.FindGameObjectWithTag("select_window_controller");
				if(aw != null) {
					aw.SendMessage("DismissSelectWindow", "Cancel");
				}
				PopupManager.ForwardCancelEvent();
				return;
			} else if ("EventWindow_Close_Button".Equals(targetName)) {
				GameObject eventCon = GameObject.Find("EventWindowController");
				
				if(eventCon != null) {
					eventCon.SendMessage ("DestroyRoot");
				}
			} else if ("EventWindow_CheckBox".Equals(targetName)){
				GameObject eventCon = GameObject.FindGameObjectWithTag("event_window_controller");
				
				if(eventCon != null) {
					eventCon.SendMessage ("SaveEventWindowID");
				}
			} else if ("RatingWindow_OK_Button".Equals(targetName)) {
				GameObject aw = GameObject.FindGameObjectWithTag("rating_window_controller");
				
				if(aw != null) {
					aw.SendMessage("DismissRatingWindow");
					return;
				}
			} else if ("FRIEND_SEARCH_BTN".Equals(targetName)) {
				GameObject aw = GameObject.FindGameObjectWithTag("search_window_controller");
				
				if(aw != null) {
					aw.SendMessage("Search_Friend");
					return;
				}
			} else if ("SEARCH_CLOSE_BTN".Equals(targetName)) {
				// Closing search destroys its window and then asks the MyFriend object to refresh
				// its list; each step is skipped on its own if its object is missing.
				GameObject sw = GameObject.FindGameObjectWithTag("search_window_controller");
				if (sw != null) {
					sw.SendMessage("DestroyRoot");
				}

				GameObject mf = GameObject.Find("MyFriend");
				if (mf != null) {
					mf.SendMessage("RefreshList");
				}

			} else if ("MORE_BTN".Equals(targetName)) {
				GameObject sw = GameObject.FindGameObjectWithTag("search_window_controller");
				
				if(sw != null) {
					sw.SendMessage("MORE");
					return;
				}
			} else if ("PLUS_BTN".Equals(targetName)) {
				GameObject sw = GameObject.FindGameObjectWithTag("search_window_controller");
				
				if (sw != null) {
					// Passes the text of this button's child object named Label as the action, so
					// the button's caption decides what SetAction receives.
					sw.SendMessage("SetAction", gameObject.transform.Find("Label").GetComponent<UILabel>().text);
				}
				return;
			} else if("ProfileWindow_VS_Button".Equals(targetName)) {
				GameObject pw = GameObject.FindGameObjectWithTag("profile_window_controller");
				if (pw != null) {
					pw.SendMessage("SendToVSMessage");
				}
				return;
			}else if("ProfileWindow_Message_Button".Equals(targetName)) {
				GameObject pw = GameObject.FindGameObjectWithTag("profile_window_controller");
				if (pw != null) {
					pw.SendMessage("SendToMessage");
				}
				return;
			}else if("ProfileWindow_Add_Button".Equals(targetName)) {
				GameObject pw = GameObject.FindGameObjectWithTag("profile_window_controller");
				if (pw != null) {
					pw.SendMessage("AddFriend");
				}
				return;
			} else if("ProfileWindow_Close_Button".Equals(targetName)) {
				
				GameObject pw = GameObject.FindGameObjectWithTag("profile_window_controller");
				if (pw != null) {
					pw.SendMessage("DestroyRoot");
				}
				return;
			} else if ("Notice_Close_Btn".Equals(targetName)) {			
				// Notice and mission buttons find their controllers by object name rather than by
				// tag, so the window object must keep that exact name.
				GameObject noticeCon = GameObject.Find("NoticeWindowController");				
				if(noticeCon != null) {
					noticeCon.SendMessage ("DestroyRoot");
				}
			} else if ("Notice_Reject_Btn".Equals(targetName)) {			
				GameObject noticeCon = GameObject.Find("NoticeWindowController");				
				if(noticeCon != null) {
					noticeCon.SendMessage ("RejectNotice");
				}
			} else if ("Event_Popup".Equals(targetName)) {			
				GameObject eventCon = GameObject.Find("EventWindowController");				
				if(eventCon != null) {
					eventCon.SendMessage ("showWebUrl");
				}
			}  else if ("Mission_Close_Btn".Equals(targetName)) {			
				GameObject missionCon = GameObject.Find("MissionWindowController");				
				if(missionCon != null) {
					missionCon.SendMessage ("DestroyMissionRoot");
				}
			} else if ("Mission_Reject_Btn".Equals(targetName)) {			
				GameObject missionCon = GameObject.Find("MissionWindowController");				
				if(missionCon != null) {
					missionCon.SendMessage ("RejectMission");
				}
			} 
		}
	}
	
	/// <summary>
	/// Receives the toggle's state change. Only a checked toggle writes the static search type,
	/// taken from its child label named search_type, so unchecking leaves the last value in place.
	/// </summary>
	public void OnActivate(bool isChecked) {
		if (isChecked) {
			SearchWindowController._search_type = gameObject.GetComponent<UIToggle>().transform.Find("search_type").GetComponent<UILabel>().text;
		}
	}
}
