/*
 * Plays the click sound. Then, by the inspector-set targetName, it tells the scene object named
 * FriendSendMessageWindowController either to send the message or to close.
 */
using UnityEngine;

public class FriendSendClickEventReceiver : MonoBehaviour {

	#region Variable
	public string targetName;
	#endregion
	
	#region OnClick
	void OnClick()
	{
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);		
		
		// Any other targetName only plays the sound, and a missing controller is skipped silently.
		if(targetName.Equals("SEND_OK_BTN"))
		{
			GameObject controller = GameObject.Find("FriendSendMessageWindowController");
			if(controller != null)
			{
				controller.SendMessage("SendToMessage");
			}			
		}
		else if(targetName.Equals("SEND_CANCEL_BTN"))
		{
			GameObject controller = GameObject.Find("FriendSendMessageWindowController");
			if(controller != null)
			{
				controller.SendMessage("Close");
			}			
		}
		
	}
	#endregion	
}
