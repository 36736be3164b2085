/*
 * Handles taps on the shop gateway buttons. Each tap plays the click sound and compares
 * `targetName` with five fixed button names. The card buttons and the item buttons store "card" or
 * "item" in `ValueManager.strValues` and then load the shop main scene. The close button loads the
 * main scene instead. A `targetName` that matches none of the five only plays the sound.
 */
using UnityEngine;

public class ShopGatewayClickEventReceiver : MonoBehaviour {

	private static string CARD_TOP_BTN = "CARD_TOP_BTN";
	private static string ITEM_TOP_BTN = "ITEM_TOP_BTN";
	private static string CARD_BTN = "CARD_BTN";
	private static string ITEM_BTN = "ITEM_BTN";
	private static string CLOSE_BTN = "CLOSE_BTN";
	public string targetName;

	void OnClick()
	{
		SoundManager.PlaySound( Sound.EFF_BTN_CLK );
		// `PlayerPrefs.GetString` returns an empty string when the key is missing, so `loginType`
		// is never null here and the `Equals("free")` checks cannot throw.
		string  loginType = PlayerPrefs.GetString("LOGIN_TYPE");

		if(CARD_TOP_BTN.Equals(targetName)) {
			if(ValueManager.getInstance != null)
			{
				// The shop mode is written before `LoadScene` so the value is already set when the
				// next scene starts.
				ValueManager.getInstance.strValues = "card";
			}

			if(SceneManager.getInstance() != null) {
				SceneManager.getInstance().LoadScene(Scene.SC_SHOP_MAIN.Attribute(), true);
			}
		} else if(ITEM_TOP_BTN.Equals(targetName)) {
			// A "free" login gets the payment selection popup instead. It neither changes
			// `strValues` nor switches scene.
			if(loginType.Equals("free")) {
				PopupManager.SelectWindowWithPayment(true);
			} else {
				if(ValueManager.getInstance != null)
				{
					ValueManager.getInstance.strValues = "item";
				}

				if(SceneManager.getInstance() != null) {
					SceneManager.getInstance().LoadScene(Scene.SC_SHOP_MAIN.Attribute(), true);
				}
			}
		} else if(CARD_BTN.Equals(targetName)) {
			if(ValueManager.getInstance != null)
			{
				ValueManager.getInstance.strValues = "card";
			}
			if(SceneManager.getInstance() != null) {
				SceneManager.getInstance().LoadScene(Scene.SC_SHOP_MAIN.Attribute(), true);
			}
		} else if(ITEM_BTN.Equals(targetName)) {
			if(loginType.Equals("free")) {
				PopupManager.SelectWindowWithPayment(true);
			} else {
				if(ValueManager.getInstance != null)
				{
					ValueManager.getInstance.strValues = "item";
				}

				if(SceneManager.getInstance() != null) {
					SceneManager.getInstance().LoadScene(Scene.SC_SHOP_MAIN.Attribute(), true);
				}
			}

		} else if(CLOSE_BTN.Equals(targetName)) {
			if(SceneManager.getInstance() != null) {
				// Closing skips `ValueManager` entirely and returns to the main scene.
				SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
			}
		}
	}
}
