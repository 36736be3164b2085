/*
 * Adds one pref instance whose sprite is named sprite_name plus the whole Hashtable value, so a
 * value of "2" selects sprite_name + "2". No position is set.
 */
using UnityEngine;
using System.Collections;

public class SettingNumberTop3 : MonoBehaviour
{
    public GameObject pref;

    public string key_name;
    public string sprite_name;
    
    
    private void LoadNumberTop3(Hashtable hashtable)
    {
        if (hashtable[key_name] != null)
        {
            string str = hashtable[key_name].ToString();
            GameObject go = NGUITools.AddChild(gameObject, pref);
            UISprite sp = go.GetComponentInChildren<UISprite>();
            sp.spriteName = sprite_name + str;
            sp.MakePixelPerfect();
        }
    }
}
