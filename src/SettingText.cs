/*
 * Provides two LoadText receivers that copy a Hashtable field into this object's UILabel. The
 * second shows only the text before the first '@'.
 */
using UnityEngine;
using System.Collections;

public class SettingText : MonoBehaviour
{
    public string key_name;

    private void LoadText(Hashtable hashtable)
    {
        if (hashtable[key_name] != null)
        {
            GetComponent<UILabel>().text = hashtable[key_name].ToString();
        }
    }
}



public class SettingText4Email : MonoBehaviour {
    public string key_name;

    private void LoadText(Hashtable hashtable) {
        string kValue = "";
        string[] strClyBufName = null;

        if (hashtable[key_name] != null) {
		    UILabel label  = GetComponent<UILabel>();
            kValue = (hashtable[key_name]).ToString();
            // Element 0 of Split is the part before the first '@', so "abc@def" shows "abc" and
            // "@def" shows an empty label.
            if (kValue.Contains("@")) {
                strClyBufName = kValue.Split ('@');
            
                label.text = strClyBufName[0];
            }else{
		        label.text = kValue;
            }
        }
    }
}
