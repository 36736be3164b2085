/*
 * Handles clicks in the native-language menu: STUDY_LAN_BTN sends ShowMenuNative to the controller
 * cached in Awake, and a Check1 checkbox under RadioRoot2 becomes the only checked toggle, then
 * sends SetProgramLanguage, HideMenu and PutLabelLanguage in that order. Every click plays the
 * click sound first, even one that matches no branch.
 */
using UnityEngine;

public class OptionsNativeClickEventReceiver : MonoBehaviour 
{
	private static string CLOSE_BTN                 = "CLOSE_BTN";
	private static string STUDY_LAN_BTN             = "STUDY_LAN_BTN";
	private static string CHECK1 = "Check1";


    public string targetName;
    GameObject root;

    void Awake()
    {
       root = GameObject.FindGameObjectWithTag ("option_window_controller");
    }

    string trimBefore = "";

    void OnClick()
    {
		SoundManager.PlaySound (Sound.EFF_BTN_CLK);


		if(STUDY_LAN_BTN.Equals(targetName))
		{
			if(root != null)
			{
				root.SendMessage ("ShowMenuNative");
			}

		}
		else if(CHECK1.Equals(targetName))
		{
			UIToggle[] toggles = GameObject.Find("RadioRoot2").GetComponentsInChildren<UIToggle>();
			foreach (UIToggle toggle in toggles)
				toggle.isChecked = false;
			gameObject.GetComponent<UIToggle> ().isChecked = true;
		

			if(root != null)
			{
				string lang_str = (gameObject.name.Split ("_" [0])) [1] + "";
				string label = gameObject.transform.Find ("Label").GetComponent<UILabel> ().text;

					root.SendMessage ("SetProgramLanguage", lang_str); //(네비티브)
					root.SendMessage ("HideMenu");
					root.SendMessage ("PutLabelLanguage",label);
			}
		}




	}
}
