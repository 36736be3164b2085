/*
 * Draws a Hashtable number with thousands separators as sprites from the Label_01_ref atlas,
 * right-aligned. The last character sits at x 0 and each earlier one steps leftward.
 */
using UnityEngine;
using System.Collections;

public class SettingNumberComma : MonoBehaviour
{
    public GameObject pref;
    public UIAtlas Label_01_ref;

    public string key_name;
    public string sprite_name;
    
    
    private void LoadNumberWithComma(Hashtable hashtable)
    {
        if (hashtable[key_name] != null)
        {
            float xOff = 0;
            string str = hashtable[key_name].ToString();

            // Empty text or "0" shows a single zero sprite and returns before int.Parse. Other
            // text that is not a whole number in int range throws at the parse.
            if(str.Equals("") || str.Equals("0")) {
                GameObject go_1 = NGUITools.AddChild(gameObject, pref);
                UISprite sp_1 = go_1.GetComponentInChildren<UISprite>();
                sp_1.atlas = Label_01_ref;
                sp_1.spriteName = "img_join_num0";
                sp_1.MakePixelPerfect();
                sp_1.transform.localPosition = new Vector3(xOff, 0, 0);

                return;
            }

            //00000 -> 0,000

            string str_name = string.Format("{0:#,###}", int.Parse(str));
            
            // Walking from the end keeps the final digit at x 0. For example, "12345" becomes
            // "12,345": 5 at 0, 4 at -15, 3 at -30, the comma at -37.5 and 4 lower, 2 at -55.5,
            // and 1 at -70.5.
            for (int i = str_name.Length-1; i >= 0; i--)
            {
                GameObject go = NGUITools.AddChild(gameObject, pref);
                UISprite sp = go.GetComponentInChildren<UISprite>();
                sp.atlas = Label_01_ref;

                if (str_name[i].ToString().Equals(","))
                {
                    // The separator uses sprite index 10 and leaves a gap of 18 to its left.
                    sp.spriteName = sprite_name + "10";
                    sp.MakePixelPerfect();
                    sp.transform.localPosition = new Vector3(xOff, -4, 0);

                    xOff -= 18;
                }
                else
                {
                    sp.spriteName = sprite_name + str_name[i].ToString();
                    sp.MakePixelPerfect();
                    sp.transform.localPosition = new Vector3(xOff, 0, 0);

                    if(i > 0) {
                        if (str_name[i - 1].ToString().Equals(",")) {
                            // A digit just right of a comma moves only 7.5, because the comma then
                            // adds its own 18.
                            xOff -= 7.5f;
                        } else {
                            xOff -= 15;
                        }
                    }
                }
                
            }
        }
    }
}
