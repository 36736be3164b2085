/*
 * Pre-selects a nation toggle matching the current UI language. CheckBoxDefaultSelect looks the
 * language up in the Nations list (column 1) and takes that entry's code (column 6), falling back
 * to "KR". It then turns on every child toggle whose name equals the code, ignoring case and
 * surrounding spaces.
 */
using UnityEngine;
using System.Collections;

public class registStep03 : MonoBehaviour {

	public GameObject NationSelectCheckBoxs;

	// Use this for initialization
	void Start () {
	
	}

	void CheckBoxDefaultSelect (){
		string defaultNationCode = "KR";
		ArrayList NationLanguageNames = Nations.ArrNationLanguageList();

		int intLang = 0;
		for (int i = 0; i < NationLanguageNames.Count; i++) {
			string[] NationLanguageInfo = (string[])NationLanguageNames[i];
			if(Localization.language.ToString().ToUpper() == NationLanguageInfo[1].ToString().ToUpper()){
				defaultNationCode = NationLanguageInfo[6].ToString();
			}
		}
		
		UIToggle[] components = NationSelectCheckBoxs.GetComponentsInChildren<UIToggle>();

		for (int i = 0; i < components.Length; i++) {
			if(components [i].name.ToString ().ToUpper ().Trim () == defaultNationCode.ToUpper ().Trim()){
				components [i].value = true;
			}
		}
	}
}
