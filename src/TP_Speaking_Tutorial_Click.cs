/*
 * Plays a click sound, then forwards the press to the object tagged UIRootPanel as tutorialSkip or
 * SetMessage, chosen by the button's targetName. Any other name only plays the sound.
 */
using UnityEngine;

public class TP_Speaking_Tutorial_Click : MonoBehaviour {
	public string targetName;
	
	void OnClick()
	{
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);				
		
		if("Ment_Skip".Equals(targetName))
		{
			GameObject.FindGameObjectWithTag("UIRootPanel").SendMessage("tutorialSkip");
		}
		else if("MainMent_Next".Equals(targetName))
		{
			GameObject.FindGameObjectWithTag("UIRootPanel").SendMessage("SetMessage");
		}
		else if("Ment_Next".Equals(targetName))
		{
			GameObject.FindGameObjectWithTag("UIRootPanel").SendMessage("SetMessage");
		}
	}
	
}
