/*
 * Builds the checklist rows on the item detail grid from one item hash. There are six category
 * flags, and each one equal to "Y" adds a prefab row with a fixed English label. `SetItemType`
 * sets each row's check and X sprites from "item_type". A description label from "contents" is
 * then created under the grid's parent, and its height is chosen from the number of rows made.
 * Last, `UIGrid.Reposition` lays the rows out.
 */
using UnityEngine;
using System.Collections;

public class ShopItemDetailUIGridInitialization : MonoBehaviour {
	public GameObject itemPrefabs;
	public GameObject itemLabelPrefabs;
	/// <summary>
	/// Kept so that `SetItemType`, which takes only the row, can read "item_type". It is assigned
	/// before any row is created.
	/// </summary>
	private Hashtable mHash;

	void SetDataForItems (Hashtable ht) {
		mHash = ht;
		// Counts the rows created, from 0 to 6. Each row is named by its index ("0", "1", …), and
		// the final value picks the label position.
		int i = 0;
		
		if(ht != null) {	
			// A missing flag defaults to "N". Only an exact "Y" adds a row.
			if(ExtensionMethods.getObject(ht, "voca_yn", "N").ToString().Equals("Y")) {
				GameObject item = GameObject.Instantiate(itemPrefabs) as GameObject;
				item.transform.Find("Label").GetComponent<UILabel>().text= "Vocabulary";
				SetItemType(item);
				// Setting `parent` keeps the world transform, so local scale and position are
				// reset afterwards.
				item.transform.parent = this.transform;
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = new Vector3(0, 0, -1);
				item.name = i.ToString();
				i++;
				// Each row loses its own `UIPanel`, so the grid's panel draws it.
				Destroy(item.GetComponent<UIPanel>());
			}
			
			if(ExtensionMethods.getObject(ht, "svoca_yn", "N").ToString().Equals("Y")) {
				GameObject item = GameObject.Instantiate(itemPrefabs) as GameObject;
				item.transform.Find("Label").GetComponent<UILabel>().text= "Speed Vocabulary";
				SetItemType(item);
				item.transform.parent = this.transform;
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = new Vector3(0, 0, -1);
				item.name = i.ToString();
				i++;
				Destroy(item.GetComponent<UIPanel>());
			}
			
			if(ExtensionMethods.getObject(ht, "gram_yn", "N").ToString().Equals("Y")) {
				GameObject item = GameObject.Instantiate(itemPrefabs) as GameObject;
				item.transform.Find("Label").GetComponent<UILabel>().text= "Sentence Making";
				SetItemType(item);
				item.transform.parent = this.transform;
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = new Vector3(0, 0, -1);
				item.name = i.ToString();
				i++;
				Destroy(item.GetComponent<UIPanel>());
			}
			
			if(ExtensionMethods.getObject(ht, "lc_yn", "N").ToString().Equals("Y")) {
				GameObject item = GameObject.Instantiate(itemPrefabs) as GameObject;
				item.transform.Find("Label").GetComponent<UILabel>().text= "Listening";
				SetItemType(item);
				item.transform.parent = this.transform;
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = new Vector3(0, 0, -1);
				item.name = i.ToString();
				i++;
				Destroy(item.GetComponent<UIPanel>());
			}

			if(ExtensionMethods.getObject(ht, "speak_yn", "N").ToString().Equals("Y")) {
				GameObject item = GameObject.Instantiate(itemPrefabs) as GameObject;
				item.transform.Find("Label").GetComponent<UILabel>().text= "Speaking";
				SetItemType(item);
				item.transform.parent = this.transform;
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = new Vector3(0, 0, -1);
				item.name = i.ToString();
				i++;
				Destroy(item.GetComponent<UIPanel>());
			}
			
			if(ExtensionMethods.getObject(ht, "dic_yn", "N").ToString().Equals("Y")) {
				GameObject item = GameObject.Instantiate(itemPrefabs) as GameObject;
				item.transform.Find("Label").GetComponent<UILabel>().text= "Dictation";
				SetItemType(item);
				item.transform.parent = this.transform;
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = new Vector3(0, 0, -1);
				item.name = i.ToString();
				i++;
				Destroy(item.GetComponent<UIPanel>());
			}
			
			GameObject itemLabel = GameObject.Instantiate(itemLabelPrefabs) as GameObject;
			itemLabel.GetComponent<UILabel>().text= ExtensionMethods.getObject(ht, "contents", "").ToString();
			// The label goes under the grid's parent and not the grid itself, so `Reposition` does
			// not move it.
			itemLabel.transform.parent = transform.parent;
			itemLabel.transform.localScale = new Vector3(1, 1, 1);
			
			// The label's y depends on the row count. There are 55 units from 0 rows to 1, then 60
			// per extra row; for example 3 rows give y 30. With six flags, `i` cannot exceed 6.
			if(i == 0) {
				itemLabel.transform.localPosition = new Vector3(-170, 205, -1);
			} else if (i == 1) {
				itemLabel.transform.localPosition = new Vector3(-170, 150, -1);
			} else if (i == 2) {
				itemLabel.transform.localPosition = new Vector3(-170, 90, -1);
			} else if (i == 3) {
				itemLabel.transform.localPosition = new Vector3(-170, 30, -1);
			} else if (i == 4) {
				itemLabel.transform.localPosition = new Vector3(-170, -30, -1);
			} else if (i == 5) {
				itemLabel.transform.localPosition = new Vector3(-170, -90, -1);
			} else if (i == 6) {
				itemLabel.transform.localPosition = new Vector3(-170, -150, -1);
			}	
			 
		}

		// Runs even when `ht` is null, arranging whatever children the grid already has.
		GetComponent<UIGrid>().Reposition();
	}

	/// <summary>
	/// An "item_type" of "1", which is also the default, checks `_CheckImg` and blanks `_Ximg`. A
	/// value of "2" does the reverse. Any value containing a comma, such as "1,2", checks both. Any
	/// other value leaves both sprites untouched and skips `MakePixelPerfect`.
	/// </summary>
	void SetItemType(GameObject item) {
		UISprite CheckImg = null;
		UISprite Ximg = null;
		string str = ExtensionMethods.getObject(mHash, "item_type", "1").ToString();
		if(str.Equals("1")) {
			CheckImg = item.transform.Find("_CheckImg").GetComponent<UISprite>();
			CheckImg.spriteName = "view_detail_check";
			Ximg = item.transform.Find("_Ximg").GetComponent<UISprite>();
			Ximg.spriteName = "view_detail_check_none";
		} else if(str.Equals("2")) {
			CheckImg = item.transform.Find("_CheckImg").GetComponent<UISprite>();
			CheckImg.spriteName = "view_detail_check_none";
			Ximg = item.transform.Find("_Ximg").GetComponent<UISprite>();
			Ximg.spriteName = "view_detail_check";
		} else if(str.IndexOf(",") != -1){
			CheckImg = item.transform.Find("_CheckImg").GetComponent<UISprite>();
			CheckImg.spriteName = "view_detail_check";
			Ximg = item.transform.Find("_Ximg").GetComponent<UISprite>();
			Ximg.spriteName = "view_detail_check";
		}
		if(CheckImg != null){
			// Resizes the sprite to the dimensions of the sprite just assigned.
			CheckImg.MakePixelPerfect();
		}

		if(Ximg != null){
		Ximg.MakePixelPerfect();
		}
	}
}
