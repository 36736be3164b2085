/*
 * Handles level-up popup clicks: every click plays the sound, and OK also sends destroyRoot to the
 * object tagged LevelUp, if one exists.
 */
using UnityEngine;

public class LevelupClickEventReceiver : MonoBehaviour
{
	public string targetName;

	void OnClick()
	{
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);

		if(targetName.Equals("OK_BTN")) 
		{
			GameObject root = GameObject.FindGameObjectWithTag("LevelUp");
			if(root != null) {
				root.SendMessage("destroyRoot");
			}
		} else if(targetName.Equals("FACEBOOK_BTN")) 
		{

		} else if(targetName.Equals("TWITTER_BTN")) {

		}
	}
}
