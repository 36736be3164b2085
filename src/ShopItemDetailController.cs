/*
 * Shows one shop item's detail and buys it. `Start` takes the item hash from
 * `ValueManager.shopHashValues`. `setData` fills the name and count labels and broadcasts the hash
 * to the number, texture and grid children. A buy tap arrives as `CheckPointToBuyItem`, which
 * checks the member's points and opens a confirm window whose OK message calls `OK`. `OK` starts
 * `BuyItem`, which posts "tp1112" with the item's `item_seq`. On result "0000` it raises the local
 * count and asks "ShopDetail" to reload user info.
 */
using UnityEngine;
using System.Collections;

public class ShopItemDetailController : MonoBehaviour {
	public UILabel itemName;
	public UILabel item_count_label;
	public GameObject number;
	public UITexture itemTexture;
	public GameObject countBG;

	private UIGrid _grid;
	private Hashtable ht;
	private string memberPoints;
	/// <summary>
	/// Holds the owned count parsed in `setData`. After a successful purchase it is raised locally
	/// so the badge updates without reloading the item.
	/// </summary>
	private int item_count;

	void Start () {
		_grid = GameObject.Find("DetailGrid").GetComponent<UIGrid>();
		if(ValueManager.getInstance != null)
		{
			ht = ValueManager.getInstance.shopHashValues;
		}

		if(ht != null) {
			setData(ht);
		}
	}

	void setData(Hashtable hash) {
		// The saved "Language" preference is compared with the enum name. For Arabic, the name
		// goes through `ConvertToArabic` before display.
		if(Language.Arabic.ToString().Equals(PlayerPrefs.GetString("Language"))) {
			itemName.text = ExtensionMethods.getObject(hash, "item_name", "").ToString().ConvertToArabic();
		} else {
			itemName.text = ExtensionMethods.getObject(hash, "item_name", "").ToString();
		}

		// A missing "item_count" falls back to "0".
		item_count = int.Parse(ExtensionMethods.getObject(hash, "item_count", "0").ToString());
		
		// The badge is only switched on here. For a count of zero it keeps whatever state the
		// prefab gave it.
		if(item_count > 0) {
			countBG.SetActive (true);
			item_count_label.text = item_count.ToString();
		}
		
		number.BroadcastMessage("LoadNumberWithComma", hash);

		itemTexture.BroadcastMessage("LoadTextureFromFileOrWWW", hash);
		
		// On "DetailGrid", `ShopItemDetailUIGridInitialization.SetDataForItems` receives this
		// message and builds the checklist rows.
		_grid.SendMessage("SetDataForItems", hash);
	}

	private void CheckPointToBuyItem () {
		if(ValueManager.getInstance != null)
		{
			memberPoints = ValueManager.getInstance.memberPointValues;
		}
		// Null or empty points become 0. For example "250" parses to 250 and leads to the confirm
		// window.
		int iMemberPoints = string.IsNullOrEmpty(memberPoints) ? 0 : int.Parse(memberPoints);
		string buf = "";
		// When `memberPoints` is null, neither popup appears. An empty value or 0 shows the
		// not-enough-points alert. Any positive value shows the confirm window with "OK" as its OK
		// message. A negative value shows nothing.
		if(memberPoints != null){
			if(memberPoints.Equals("") || iMemberPoints == 0) {
				SoundManager.PlaySound( Sound.EFF_ERR );
				buf = Localization.Localize("SHOP_POPUP_DEF_NOT_ENOUGH_POINTS");
				showAlert(buf);
			}

			if(iMemberPoints > 0) {
				showSelectWindow(Localization.Localize("SHOP_POPUP_DEF_BUY_ITEM"), "OK");
			}
		}
	}

	private IEnumerator BuyItem() {
		StartIndicator ();
		string result_message = "";
		string result_code = "";
		// Reads `item_seq` from the field `ht` filled in `Start`, so that field must be set before
		// a purchase.
		string item_seq = ExtensionMethods.getObject(ht, "item_seq", "").ToString();
		Hashtable sendHash = new Hashtable ();
		sendHash.Add ("item_seq", item_seq);
		
		WWW www = WWWFactory.create("tp1112", sendHash);

		WWWRetry retry = new WWWRetry(www, "tp1112", sendHash);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        // `www` is reread from the retry wrapper because the request that finished may not be the
        // one created above.
        www = retry.WWW;
        
		if(string.IsNullOrEmpty(www.error)) {
			// This local `ht` shadows the field, so the field still holds the item hash
			// afterwards.
			Hashtable ht = JSonUtils.JSONStringToHashtable(www.text);
			result_message = ExtensionMethods.getObject(ht, "result_message", "").ToString();
			result_code = ExtensionMethods.getObject(ht, "result_code", "").ToString();
			// The indicator stops after `DismissIndicator`'s half-second wait, before any sound or
			// alert.
			yield return StartCoroutine ("DismissIndicator");
			
			if (result_code.Equals ("0000")) {
				SoundManager.PlaySound (Sound.EFF_SHP_CASH);
				item_count ++;
				if(item_count > 0) {
					countBG.SetActive(true);
					item_count_label.text = item_count.ToString();
				}
				GameObject detailGO = GameObject.Find("ShopDetail");
				if(detailGO != null) {
					// Asks "ShopDetail" to refresh the user's info with request "tp1090", if that
					// object exists.
					detailGO.SendMessage("LoadUserInfo", "tp1090");
				}									
			} else {
				SoundManager.PlaySound( Sound.EFF_ERR );
				showAlert(result_message);
			}
			
		} else {
			yield return StartCoroutine ("DismissIndicator");
			showAlert ("COM_MSG_SYSTEM_FAILURE");
		}	
	}

	/// <summary>
	/// Called by name from the select window, because `showSelectWindow` passes "OK" as the OK
	/// message.
	/// </summary>
	private void OK () {
		StartCoroutine ("BuyItem");
	}

	/// <summary>
	/// Target of the window's "cancel" message. It does nothing.
	/// </summary>
	private void cancel () {
		return;
	}

	private void StartIndicator() {
		LoadingManager.IndicatorStart(
			LoadingManager.Hash(
				"Controller_Name", "Prefabs/LoadingIndicatorController"
			)
		);
	}

	
	IEnumerator DismissIndicator () {
		// Keeps the indicator on screen at least half a second before stopping it.
		yield return new WaitForSeconds(.5f);
		LoadingManager.IndicatorStop();
	}
	#region === Pop-up ===
	void showAlert (string msg) {
		PopupManager.AlertWindow(
			PopupManager.Hash(
				"Controller_Name", "Prefabs/AlertWindowController",
				"Set_Label", msg
			)
		);
	}

	private void showSelectWindow (string msg, string delegateMsg) {
		PopupManager.SelectWindow(
			PopupManager.Hash(
				"Controller_Name", "Prefabs/SelectWindowController",
				"Event_OK_Target", gameObject,
				"Event_OK_Message", delegateMsg,
				"Event_Cancel_Target", gameObject,
				"Event_Cancel_Message", "cancel",
				"Set_Label", msg
			)
		);
	}

	/// <summary>
	/// Same as `showSelectWindow`, but also passes `replaceMsg` as "Replace_Label".
	/// </summary>
	private void showLocalizeSelectWindow (string msg, string delegateMsg, string replaceMsg) {
		PopupManager.SelectWindow(
			PopupManager.Hash(
				"Controller_Name", "Prefabs/SelectWindowController",
				"Event_OK_Target", gameObject,
				"Event_OK_Message", delegateMsg,
				"Event_Cancel_Target", gameObject,
				"Event_Cancel_Message", "cancel",
				"Replace_Label", replaceMsg,
				"Set_Label", msg
			)
		);
	}
	#endregion

	/// <summary>
	/// Reached through the "DestroyRoot" message sent by the close button.
	/// </summary>
	void DestroyRoot() {
		Destroy(gameObject);
	}
}
