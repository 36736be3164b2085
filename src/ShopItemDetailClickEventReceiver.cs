/*
 * Plays the click sound and forwards a close or buy tap as a `SendMessage` to the object named
 * "ItemDetail". `ShopItemDetailController`'s `DestroyRoot` and `CheckPointToBuyItem` handle these
 * when that component sits on the object.
 */
using UnityEngine;

public class ShopItemDetailClickEventReceiver : MonoBehaviour {

	private static string ITEM_CLOSE_BTN = "ITEM_CLOSE_BTN";
	private static string ITEM_BUY_BTN = "ITEM_BUY_BTN";
	
	public string targetName;
	
	void OnClick () {
		SoundManager.PlaySound( Sound.EFF_BTN_CLK);
		if (ITEM_CLOSE_BTN.Equals(targetName)) {
			// If no object has that name, the tap only plays the sound.
			GameObject itemDetailGO = GameObject.Find("ItemDetail");
			if(itemDetailGO != null) {
				itemDetailGO.SendMessage("DestroyRoot");
			}
		} else if (ITEM_BUY_BTN.Equals(targetName)) {
			GameObject itemDetailGO = GameObject.Find("ItemDetail");
			if(itemDetailGO != null) {
				itemDetailGO.SendMessage("CheckPointToBuyItem");
			}
		}
	}
}
