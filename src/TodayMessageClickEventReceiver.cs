/*
 * Sends a button click to the object tagged today_msg_controller as a SendMessage call, choosing
 * the call by the inspector-set targetName. The X button clears the message, OK submits it, and
 * the C and close buttons both close it. The click sound plays for every click, even when
 * targetName matches none of the four names.
 */
using UnityEngine;

public class TodayMessageClickEventReceiver : MonoBehaviour {

	private static string MSG_X_BTN = "MSG_X_BTN";
	private static string MSG_OK_BTN = "MSG_OK_BTN";
	private static string MSG_C_BTN = "MSG_C_BTN";
	private static string CLOSE_BTN = "CLOSE_BTN";
	public string targetName;

	void OnClick() {
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		if (MSG_X_BTN.Equals(targetName)) {
			GameObject today_message_control = GameObject.FindGameObjectWithTag("today_msg_controller");
			if (today_message_control != null) {
				today_message_control.SendMessage("deleteMessage");
			}
		} else if (MSG_OK_BTN.Equals(targetName)) {

			GameObject today_message_control = GameObject.FindGameObjectWithTag("today_msg_controller");
			if (today_message_control != null) {
				today_message_control.SendMessage("ok");
			}
		} else if (MSG_C_BTN.Equals(targetName)) {
			GameObject today_message_control = GameObject.FindGameObjectWithTag("today_msg_controller");
			if (today_message_control != null) {
				// The controller passes itself as the argument, so close deactivates that same
				// object before fading out.
				today_message_control.SendMessage("close", today_message_control);
			}
		} else if (CLOSE_BTN.Equals(targetName)) {
			GameObject todayMessageBox = GameObject.FindGameObjectWithTag("today_msg_controller");
			if (todayMessageBox != null) {
				todayMessageBox.SendMessage("close", todayMessageBox);
			}
		}
	}
}
