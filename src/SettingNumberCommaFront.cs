/*
 * Builds the same comma-formatted sprite row as the right-aligned variant, but lays it out left to
 * right. The first character stays at x 0 and later characters move right.
 */
using UnityEngine;
using System.Collections;

public class SettingNumberCommaFront : MonoBehaviour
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

            // Empty text or "0" shows one zero sprite and returns. Non-numeric text makes
            // int.Parse below throw.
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

            

            // Example: "12345" becomes "12,345", placing 1 at 0, 2 at 15, the comma at 37 and 4
            // lower, 3 at 44.5, 4 at 59.5 and 5 at 74.5.
            for (int i = 0; i < str_name.Length; i++)
            {
                GameObject go = NGUITools.AddChild(gameObject, pref);
                UISprite sp = go.GetComponentInChildren<UISprite>();
                sp.atlas = Label_01_ref;
                if (str_name[i].ToString().Equals(","))
                {
                    // The comma advances 22 before placing itself, and the digit after it advances
                    // only 7.5.
                    xOff += 22;
                    sp.spriteName = sprite_name + "10";
                    sp.MakePixelPerfect();
                    sp.transform.localPosition = new Vector3(xOff, -4, 0);
                }
                else {
                    // Index 0 stays at x 0; every later digit advances before it is placed.
                    if(i > 0) {
                        if (str_name[i - 1].ToString().Equals(",")) {
                            xOff += 7.5f;
                        } else {
                            xOff += 15;
                        }
                    }

                    sp.spriteName = sprite_name + str_name[i].ToString();
                    sp.MakePixelPerfect();
                    sp.transform.localPosition = new Vector3(xOff, 0, 0);
                }
                
            }
        }
    }
}
