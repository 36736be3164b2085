/*
 * Sets the UISprite on this object or its first child with one to sprite_name followed by the
 * given string.
 */
using UnityEngine;

public class SettingAlphabet : MonoBehaviour
{
    public GameObject pref;

    public string sprite_name;
    
    private void LoadAlphabet(string str)
    {
        GetComponentInChildren<UISprite>().spriteName = sprite_name + str;
    }
}
