/*
 * Turns a click on a filter menu entry into two messages to the "ShopDetail" object: HideMenu
 * first, then the filter chosen by targetName. For example, "Check_GRAM" sends "SENTENCE" and
 * "Check_SP" sends "LS". A targetName that matches none of the seven entries only plays the click
 * sound, and nothing is sent when "ShopDetail" is not in the scene.
 */
using UnityEngine;

public class ItemMenuClickEventReceiver : MonoBehaviour
{ 
    

	public string targetName;

	void OnClick ()
	{	
		SoundManager.PlaySound (Sound.EFF_BTN_CLK);

		if ("Check_ALL".Equals (targetName)) {
			var go = GameObject.Find ("ShopDetail");
			if (go != null) {
				go.SendMessage ("HideMenu");
				go.SendMessage ("ALL");
			}
		} else if ("Check_VO".Equals (targetName)) {
			var go = GameObject.Find ("ShopDetail");
			if (go != null) {
				go.SendMessage ("HideMenu");
				go.SendMessage ("VO");
			}
		} else if ("Check_GRAM".Equals (targetName)) {
			var go = GameObject.Find ("ShopDetail");
			if (go != null) {
				go.SendMessage ("HideMenu");
				go.SendMessage ("SENTENCE");
			}
		} else if ("Check_SP".Equals (targetName)) {
			var go = GameObject.Find ("ShopDetail");
			if (go != null) {
				go.SendMessage ("HideMenu");
				go.SendMessage ("LS");
			}
		} else if ("Check_LI".Equals (targetName)) {
			var go = GameObject.Find ("ShopDetail");
			if (go != null) {
				go.SendMessage ("HideMenu");
				go.SendMessage ("LISTEN");
			}
		} else if ("Check_DIC".Equals (targetName)) {
			var go = GameObject.Find ("ShopDetail");
			if (go != null) {
				go.SendMessage ("HideMenu");
				go.SendMessage ("DICTATION");
			}
		} else if ("Check_V2".Equals (targetName)) {
			var go = GameObject.Find ("ShopDetail");
			if (go != null) {
				go.SendMessage ("HideMenu");
				go.SendMessage ("SPEEDVOCA");
			}
		}     
	}
}
