/*
 * Right-aligns a Hashtable value as digit sprites from the Label_01_ref atlas, with no separators.
 * The last character sits at x 0 and each earlier one 15 further left.
 */
using UnityEngine;
using System.Collections;

public class SettingNumberToBack : MonoBehaviour
{
    public GameObject pref;
    public UIAtlas Label_01_ref;

    public string key_name;
    public string sprite_name;
    
    
    private void LoadNumber(Hashtable hashtable)
    {
        if (hashtable[key_name] != null)
        {
            float xOff = 0f;

            string str = hashtable[key_name].ToString();

            // Empty text or "0" adds a zero sprite at x 0. For "0" the loop also adds sprite_name
            // plus "0" at that point.
            if (str.Equals("") || str.Equals("0")) {
                GameObject go = NGUITools.AddChild(gameObject, pref);
                UISprite sp = go.GetComponentInChildren<UISprite>();
                sp.atlas = Label_01_ref;
                sp.spriteName = "img_join_num0";
                sp.MakePixelPerfect();
                sp.transform.localPosition = new Vector3(xOff, 0, 0);
            }
            // "305" puts 5 at 0, 0 at -15 and 3 at -30.
            for (int i = str.Length - 1; i >= 0; i--)
            {
                GameObject go = NGUITools.AddChild(gameObject, pref);
                UISprite sp = go.GetComponentInChildren<UISprite>();
                sp.atlas = Label_01_ref;
                sp.spriteName = sprite_name + str[i];
                sp.MakePixelPerfect();
                sp.transform.localPosition = new Vector3(xOff, 0, 0);
                xOff -= 15f;
            }
        }
    }
}
