/*
 * Shows the hashtable value under key_name in its label as a percentage in parentheses. An empty
 * value shows as (0%), and a missing key leaves the label unchanged.
 */
using UnityEngine;
using System.Collections;

public class SettingTextForRanking : MonoBehaviour
{

	public string key_name;
	
	void LoadText(Hashtable hashtable) {

		if(hashtable[key_name] != null) {
				
			UILabel label = GetComponent<UILabel>();	

			string txt = hashtable[key_name].ToString();
			if(txt.Equals("")) {
				txt = "0";
			}

			label.text = "(" + txt + "%)";
				
		}

	}

}
