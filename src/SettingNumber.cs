/*
 * Builds a left-to-right row of digit sprites from a Hashtable value. It instantiates pref once
 * per character under this object and names each sprite sprite_name plus that character.
 */
using UnityEngine;
using System.Collections;

public class SettingNumber : MonoBehaviour
{
    public GameObject pref;

    public string key_name;
    public string sprite_name;
    
    
    private void LoadNumber(Hashtable hashtable)
    {
        if (hashtable[key_name] != null)
        {
            float xOff = 0;
            string str = hashtable[key_name].ToString();
            // Empty text or "0" adds a zero placeholder at x 0. For "0" the loop below also adds
            // sprite_name plus "0" at the same spot.
            if(string.IsNullOrEmpty(str) || str.Equals("0")) {
                GameObject go = NGUITools.AddChild(gameObject, pref);
                UISprite sp = go.GetComponentInChildren<UISprite>();
                sp.spriteName = "img_join_num0";
                sp.MakePixelPerfect();
                sp.transform.localPosition = new Vector3(xOff, 0, 0);
            }
            for (int i = 0; i < str.Length; i++)
            {
                GameObject go = NGUITools.AddChild(gameObject, pref);
                UISprite sp = go.GetComponentInChildren<UISprite>();
                sp.spriteName = sprite_name + str[i];
                sp.MakePixelPerfect();
                sp.transform.localPosition = new Vector3(xOff, 0, 0);
                // A '1' advances 13.5 and any other character 16.5, so "1203" puts its digits at
                // 0, 13.5, 30 and 46.5.
                if(str[i].ToString()=="1") {
                    xOff += 13.5f;
                }
                else {
                    xOff += 16.5f;
                }
            }
        }
    }
}
