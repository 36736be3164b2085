/*
 * Lays out a Hashtable value as left-to-right digit sprites under this object. It then moves
 * parentObj left by an offset picked from the digit count, so the row sits roughly centred. Only
 * parentObj's x changes; its z is kept.
 */
using UnityEngine;
using System.Collections;

public class SettingNumberToCenter : MonoBehaviour
{
    public GameObject parentObj;
    public GameObject pref;
    public UIAtlas Label_01_ref;

    public string key_name;
    public string sprite_name;
    
    float parentX=0.0f;

    private void LoadNumber(Hashtable hashtable)
    {
        if (hashtable[key_name] != null)
        {
            float xOff = 0f;

            string str = hashtable[key_name].ToString();

            // Only empty text gets the zero placeholder; "0" is drawn by the loop like any other
            // digit.
            if (str.Equals(""))
            {
                GameObject go = NGUITools.AddChild(gameObject, pref);
                UISprite sp = go.GetComponentInChildren<UISprite>();
                sp.atlas = Label_01_ref;
                sp.spriteName = "img_join_num0";
                sp.MakePixelPerfect();
                sp.transform.localPosition = new Vector3(xOff, 0, 0);
            }

            for (int i = 0; i < str.Length; i++)
            {
                GameObject go = NGUITools.AddChild(gameObject, pref);
                UISprite sp = go.GetComponentInChildren<UISprite>();
                sp.atlas = Label_01_ref;
                sp.spriteName = sprite_name + str[i];
                sp.MakePixelPerfect();
                sp.transform.localPosition = new Vector3(xOff, 0, 0);

                // Spacing matches the left-aligned variant: '1' advances 13.5 and other characters
                // 16.5.
                if (str[i].ToString() == "1")
                {
                    xOff += 13.5f;
                }
                else {
                    xOff += 16.5f;
                }
            }

            // Lengths 1 to 5 use fixed offsets. Longer values use -85 minus 10 per digit, so 6
            // digits give -145 and 7 give -155. Empty text has length 0, falls to the formula, and
            // gives -85.
            if (str.Length == 1)
            {
                parentX = -85f;
            }
            else if (str.Length == 2)
            {
                parentX = -90f;
            }
            else if (str.Length == 3)
            {
                parentX = -100f;
            }
            else if (str.Length == 4)
            {
                parentX = -115f;
            }
            else if (str.Length == 5)
            {
                parentX = -130f;
            }
            else
            {
                parentX = -85f - (str.Length * 10);
            }

            parentObj.transform.localPosition = new Vector3(parentX, 0, parentObj.transform.localPosition.z);

            

        }
    }
}
