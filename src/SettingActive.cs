/*
 * Shows or hides its game object from one Hashtable field named by key_name. For the "read_yn" key
 * the object is visible when the value is "N"; for any other key it is visible only when the value
 * is "Y".
 */
using UnityEngine;
using System.Collections;

public class SettingActive : MonoBehaviour {
    public string key_name;

    private void setActive(Hashtable ht) {
        string key_value = ht.getObject(key_name, "N").ToString();
        if(key_name.Equals("read_yn")) {
            if(key_value=="N") {
                gameObject.SetActive(true);
            }  else {
                gameObject.SetActive(false);
            }
        }
        else {
            if(key_value=="Y") {
                gameObject.SetActive(true);
            } else {
                gameObject.SetActive(false);
            }
        }
    }
}
