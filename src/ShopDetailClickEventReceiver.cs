/*
 * Dispatches a click on a shop screen button by its targetName. Most names send one message to the
 * "ShopDetail" object, either with no argument or carrying this GameObject, while the close button
 * loads the main scene through SceneManager. Two cases check first: the item tab works only for
 * the "normal" login type, and the my-item button does nothing while a sibling "Lock" object is
 * active. A click sound plays before any of this, even for names that match no case, and messages
 * are skipped when "ShopDetail" is missing.
 */
using UnityEngine;
using NAudio.Wave;
using System;

public class ShopDetailClickEventReceiver : MonoBehaviour
{

    /// <summary>
    /// Button identifiers compared against targetName; each one selects one branch of OnClick.
    /// </summary>
    private static string CARD_TOP_BTN = "CARD_TOP_BTN";
    private static string ITEM_TOP_BTN = "ITEM_TOP_BTN";
    private static string MY_CARD_BTN = "MY_CARD_BTN";
    private static string CARD_SHOP_BTN = "CARD_SHOP_BTN";
    private static string COLLECTION_BTN = "COLLECTION_BTN";
    private static string SHOP_CARD_BTN = "SHOP_CARD_BTN";
    private static string ITEM_MY_BTN = "ITEM_MY_BTN";
    private static string CLOSE_BTN = "CLOSE_BTN";
    private static string ITEM_SELECT_BTN = "ITEM_SELECT_BTN";
    private static string ITEM_SELECT_HIDE_BTN = "ITEM_SELECT_HIDE_BTN";


	public string targetName;

	void OnClick ()
	{	
		SoundManager.PlaySound (Sound.EFF_BTN_CLK);

        // Read once per click, but only ITEM_TOP_BTN uses it. PlayerPrefs.GetString returns an
        // empty string when the key is unset, which does not count as "normal".
        string loginType = PlayerPrefs.GetString("LOGIN_TYPE");
        if(CARD_TOP_BTN.Equals(targetName)){
            var go = GameObject.Find("ShopDetail");
            if (go != null) {
                go.SendMessage ("LoadCard");
            }
        }else if(ITEM_TOP_BTN.Equals(targetName)){
			if(loginType.Equals("normal")){
				var go = GameObject.Find("ShopDetail");
				if (go != null) {
					go.SendMessage ("LoadItem");
				}
			} else {
				// Other login types get the payment selection window instead of the item list, and
				// the handler returns.
				PopupManager.SelectWindowWithPayment(true);
            	return;
			}
            
        }else if(MY_CARD_BTN.Equals(targetName)){
            var go = GameObject.Find("ShopDetail");
            if (go != null) {
                go.SendMessage ("ShowMyCard");
            }
        }else if(CARD_SHOP_BTN.Equals(targetName)){
            var go = GameObject.Find("ShopDetail");
            if (go != null) {
                go.SendMessage ("ShowCardShop");
            }
        }else if(COLLECTION_BTN.Equals(targetName)){
            var go = GameObject.Find("ShopDetail");
            if (go != null) {
                go.SendMessage ("OpenCollection");
            }
        }else if(SHOP_CARD_BTN.Equals(targetName)){
            var go = GameObject.Find("ShopDetail");
            if (go != null) {
                // The clicked button itself is the argument; when the cell comes from
                // ShopCardUIGridInitialization, its name is the cell's grid index.
                go.SendMessage ("CheckPointToBuy",this.gameObject);
            }
        }else if(ITEM_MY_BTN.Equals(targetName)){
            // Looks up "Lock" as a sibling under this button's parent; while it is active, the
            // click is ignored.
            var locked = this.gameObject.transform.parent.Find("Lock").gameObject;
            if(locked != null){ if(locked.activeSelf) return; }
            // The detail window is created and named "ItemDetail" before the message is sent, so
            // it already exists in the scene when ShopDetail handles sendItemIndexToItemDetail.
            var ins = (GameObject)Instantiate (Resources.Load ("Prefabs/ItemDetail"));
            ins.name = "ItemDetail";
            var go = GameObject.Find("ShopDetail");
            if (go != null) {
                go.SendMessage ("sendItemIndexToItemDetail",this.gameObject);
            }
        }else if(CLOSE_BTN.Equals(targetName)){
            // The scene change is skipped when no SceneManager instance exists.
            if (SceneManager.getInstance () != null) {
                SceneManager.getInstance ().LoadScene (Scene.SC_MAIN.Attribute (), true);
            }
            
        }else if(ITEM_SELECT_BTN.Equals(targetName)){
            var go = GameObject.Find("ShopDetail");
            if (go != null) {
                go.SendMessage ("ShowMenu");
            }
        }else if(ITEM_SELECT_HIDE_BTN.Equals(targetName)){
            var go = GameObject.Find("ShopDetail");
            if (go != null) {
                go.SendMessage ("HideMenu");
            }
        }

	}
}
