/*
 * Fills the shop item grid from a list of item hashes. Each hash gets one prefab instance that
 * loads its texture, number and text through broadcasts. An item whose "item_level" is above
 * `ShopDetailController.member_level` shows its lock. Otherwise the count badge, the New mark and
 * the name label appear as the hash allows. Both the item and its Button child are named by list
 * index before the grid repositions.
 */
using UnityEngine;
using System.Collections;

public class ShopItemUIGridInitialization : MonoBehaviour {
	public GameObject itemPrefabs;
		
	void SetDataForItems (IList list) {
		int i = 0;
		int item_count = 0;

		// Each element is cast to `Hashtable`. An empty list just repositions the existing
		// children.
		foreach(Hashtable ht in list) {
			GameObject item = GameObject.Instantiate(itemPrefabs) as GameObject;
			item.BroadcastMessage("LoadTextureFromFileOrWWW", ht);
			item_count = int.Parse(ExtensionMethods.getObject(ht, "item_count", "0").ToString());
			item.BroadcastMessage("LoadNumberWithComma", ht);
			
			item.transform.parent = this.transform;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = new Vector3(0, 0, -1);

			// For example, item_level 5 with member_level 3 shows the lock and text but no count,
			// New mark or name.
			if(int.Parse(ExtensionMethods.getObject(ht, "item_level", "0").ToString()) > ShopDetailController.member_level) {
				item.transform.Find("Lock").gameObject.SetActive(true);
				item.BroadcastMessage("LoadText", ht);
			} else {
				if(item_count > 0) {
					item.transform.Find("Button").Find("Count").gameObject.SetActive(true);
				}

				if(ExtensionMethods.getObject(ht, "new_yn", "N").ToString().Equals("Y") ) {
					item.transform.Find("New").gameObject.SetActive(true);
				}
				item.BroadcastMessage("LoadText", ht);

				// For Arabic, the name goes through `ConvertToArabic`.
				if(Language.Arabic.ToString().Equals(PlayerPrefs.GetString("Language"))) {
					item.transform.Find("Descript").Find ("Label").GetComponent<UILabel>().text= ExtensionMethods.getObject(ht, "item_name", "").ToString().ConvertToArabic();
				} else {
					item.transform.Find("Descript").Find ("Label").GetComponent<UILabel>().text= ExtensionMethods.getObject(ht, "item_name", "").ToString();
				}
			}

			// The Button child gets the same index name as its item, for example "2" for the third
			// hash.
			item.transform.Find("Button").name= i.ToString();
			
			item.name = i.ToString();
			i++;
			
			Destroy(item.GetComponent<UIPanel>());
		}
		
		GetComponent<UIGrid>().Reposition();
	}
}
