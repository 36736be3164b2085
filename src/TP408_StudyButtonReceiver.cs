/*
 * Plays the click sound and forwards a "left_btn" or "right_btn" click as a scroll message to the
 * education-clear root; other names, or a missing root, do nothing further.
 */
using UnityEngine;

public class TP408_StudyButtonReceiver : MonoBehaviour {

	public string targetName;

	void OnClick()
	{
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);
        if(targetName.Equals("left_btn")) {
			GameObject obj = GameObject.Find("UIRootEducationClear");
			if (obj != null) {
				obj.SendMessage( "leftStudyButton" );
            }
        }
		else if(targetName.Equals("right_btn")) {
			GameObject obj = GameObject.Find("UIRootEducationClear");
			if (obj != null) {
				obj.SendMessage( "rightStudyButton" );
            }
        }
	}
}
