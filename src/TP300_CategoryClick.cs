/*
 * Handles a tap on a category cell made by TP300_CategoryList. After the click sound, cells whose
 * label contains "(0)" are ignored. Otherwise the hidden group label and the cell's name, which
 * holds the category code, are sent to the UIRoot object's BookListSearchItem.
 */
using UnityEngine;
using System.Collections;

public class TP300_CategoryClick : MonoBehaviour {
	TP300_ClickEventReceiver clickEvent = new TP300_ClickEventReceiver();
	
	void OnClick(){
		SoundManager.PlaySound (Sound.EFF_BTN_CLK);

		if( transform.Find("category_item").GetComponent<UILabel>().text.IndexOf("(0)") > -1){
			return;
		}

		string category_group = transform.Find("txt_category_group").GetComponent<UILabel>().text;

		string category_code = this.name.ToString();

		Hashtable ht = new Hashtable ();
		ht.Add ("category_group", category_group);
		ht.Add ("category_code", category_code);

		GameObject.FindGameObjectWithTag("UIRoot").SendMessage ("BookListSearchItem", ht);
	}

}
