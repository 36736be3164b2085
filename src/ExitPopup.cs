/*
 * Plays the click sound and destroys the assigned popup when clicked.
 */
using UnityEngine;

public class ExitPopup : MonoBehaviour 
{
	public GameObject goPopup;

	void OnClick()
	{
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		
		Destroy (goPopup);
	}
}
