/*
 * Plays a click sound and opens AcademySelectButton's stored homepage address.
 */
using UnityEngine;

public class btnHomepageLink : MonoBehaviour {


	void OnClick () {

		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		Application.OpenURL(AcademySelectButton.strHomePageVal);
    }
	}
