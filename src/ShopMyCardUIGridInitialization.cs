/*
 * Lays out one card per letter of the hash's "correct_word". Each letter is uppercased and matched
 * against "card_char" in the card list, and every matching entry drives that card's count badge,
 * text, lowercase alphabet and background. Cards shrink to 0.8 scale on screens of 4:3 or
 * narrower.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopMyCardUIGridInitialization : MonoBehaviour {
	public GameObject itemPrefabs;
	/// <summary>
	/// The card being built. `matchCardCount` reads this field, so it must be set before that call.
	/// </summary>
	GameObject item;
	IList _list;
		
	/// <summary>
	/// `param[0]` is the word hash and `param[1]` the card list. `_list` is stored first because
	/// `matchCardCount` iterates it.
	/// </summary>
	void SetDataForItems (object[] param) {
		int i = 0;
		Hashtable ht = (Hashtable)param[0];
		_list = (IList)param[1];
		string word = ExtensionMethods.getObject(ht, "correct_word", "").ToString();
		string str = "";
		if(word != null){
			for(int j=0; j<word.Length; j++) {
				item = GameObject.Instantiate(itemPrefabs) as GameObject;
				// For example "cat" gives three cards, for "C", "A" and "T".
				str = word[j].ToString().ToUpper();
				matchCardCount(str);
				item.BroadcastMessage("LoadNumberWithComma", ht);
				item.transform.parent = this.transform;

				// 1024×768 gives 1.3333, so the scale is 0.8. A 16:9 screen gives 1.78, so the
				// scale is 1.
				if((float)Screen.width / (float)Screen.height <= 1.3333334f) {
					item.transform.localScale = new Vector3(0.8f, 0.8f, 1);
				} else {
					item.transform.localScale = Vector3.one;	
				}
				item.transform.localPosition = new Vector3(0, 0, -1);
				
				item.name = i.ToString();
				i++;
				
				Destroy(item.GetComponent<UIPanel>());
			}
			GetComponent<UIGrid>().Reposition();
		}
	}
	
	private void matchCardCount(string mTarget) {
		string str = "";
		int cnt = 0;
		foreach(Hashtable ht in _list) {
			str = ExtensionMethods.getObject(ht, "card_char", "").ToString();
			cnt = int.Parse(ExtensionMethods.getObject(ht, "card_count", "0").ToString());
			if(mTarget.Equals(str) && (item != null)) {
				// The count badge and text appear only for a positive "card_count". The alphabet
				// and background load for any matching entry.
				if(cnt > 0) {
					item.transform.Find("Button").Find("Count").Find("CountBG").gameObject.SetActive(true);
					item.BroadcastMessage("LoadText", ht);
                }
                
                item.BroadcastMessage("LoadAlphabet", mTarget.ToLower());
                
                item.BroadcastMessage("LoadBackground", ht);
			}	
		}			
	}
}
