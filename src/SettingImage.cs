/*
 * Picks an icon sprite for this object's UISprite from a program code stored in the Hashtable
 * field named by key_name. A code with no mapped icon hides the object, and a missing field leaves
 * the object untouched.
 */
using UnityEngine;
using System.Collections;

public class SettingImage : MonoBehaviour {
    public string key_name;

    private string program_code;
    private UISprite sprite;

    private void LoadImage(Hashtable ht) {
        if(ht[key_name] != null) {
            program_code = ht[key_name].ToString();
            sprite = gameObject.GetComponent<UISprite>();
            if(program_code.Equals("kids")) {
                sprite.spriteName = "icon_kids";
            } else if(program_code.Equals("junior")) {
                sprite.spriteName = "icon_junior";
            } else if(program_code.Equals("teen")) {
                sprite.spriteName = "icon_teen";
            } else if(program_code.Equals("senior")) {
                sprite.spriteName = "icon_junior";
            } else if(program_code.Equals("biz")) {
                sprite.spriteName = "icon_biz";
            } else {
                // Any unlisted code hides the object, and so does a different letter case, since
                // string Equals compares ordinally.
                gameObject.SetActive(false);
            }
        }
    }
}
