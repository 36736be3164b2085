/*
 * Forwards an NGUI click by message to the object named VocaCube. Targets RE01 to RE04 send answer
 * numbers 1 to 4 to ValidationAnswer. The two answer buttons clear the keyboard-press flag and
 * send their child label's text to ValidationSpell. Any other target, or a missing VocaCube, does
 * nothing.
 */
using UnityEngine;

public class VocaClickEventReceiver : MonoBehaviour
{
	public string target;

	void OnClick()
	{
		if (target.Equals("RE01")) {
			GameObject vc = GameObject.Find ("VocaCube");
			if (vc != null)
				vc.SendMessage ("ValidationAnswer", "1");
		} else if (target.Equals("RE02")) {
			GameObject vc = GameObject.Find ("VocaCube");
			if (vc != null)
				vc.SendMessage ("ValidationAnswer", "2");
		} else if (target.Equals("RE03")) {
			GameObject vc = GameObject.Find ("VocaCube");
			if(vc != null)
				vc.SendMessage ("ValidationAnswer", "3");
		} else if (target.Equals("RE04")) {
			GameObject vc = GameObject.Find ("VocaCube");
			if(vc != null)
				vc.SendMessage ("ValidationAnswer", "4");
		} else if (target.Equals("Answer_BTN01")) {
			GameObject vc = GameObject.Find ("VocaCube");
			if(vc != null) {
				// The flag is cleared before the spelling is checked.
				vc.GetComponent<VocaWindowController>().IsKeyboardPress = false;
				vc.SendMessage ("ValidationSpell", gameObject.GetComponentInChildren<UILabel>().text);
			}
		} else if (target.Equals("Answer_BTN02")) {
			GameObject vc = GameObject.Find ("VocaCube");
			if(vc != null) {
				vc.GetComponent<VocaWindowController>().IsKeyboardPress = false;
				vc.SendMessage ("ValidationSpell", gameObject.GetComponentInChildren<UILabel>().text);
			}
		}
	}
}
