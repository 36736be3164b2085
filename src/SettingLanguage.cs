/*
 * On wake, applies the saved "Language" preference to Localization, defaulting to Korean when
 * nothing is stored, but only if Localization has a loadFunction set.
 */
using UnityEngine;

public class SettingLanguage : MonoBehaviour
{
	void Awake()
	{
		string _language = PlayerPrefs.GetString("Language");
		if(_language == string.Empty)
			_language = "Korean";
		if(Localization.loadFunction != null)
			Localization.language = _language;
	}
}
