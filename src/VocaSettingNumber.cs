/*
 * Builds a row of digit sprites from the string stored under key_name. It adds one prefab child
 * per character, from the last to the first, stepping 15 units left each time so the number reads
 * correctly. An empty string shows a single minus icon instead, and a missing key adds nothing.
 */
using UnityEngine;
using System.Collections;

public class VocaSettingNumber : MonoBehaviour
{
	public string key_name;
	public string sprite_name;
	public GameObject pref;

	void LoadNumber(System.Collections.Hashtable hashtable)
	{
		if(hashtable[key_name] != null) 
		{
			string sound_volume = hashtable[key_name].ToString();
			float cnt = 0f;
			if(sound_volume.Equals(""))
			{
				GameObject nmInst = NGUITools.AddChild(gameObject, pref);
				nmInst.name = "vocaNumber";
				UISprite sprite = nmInst.GetComponentInChildren<UISprite>();
				sprite.spriteName = "icon_edu01_minus";
				sprite.MakePixelPerfect();
				sprite.transform.localPosition = new Vector3(cnt, 0, 0);
			}
			for(int i=sound_volume.Length-1;i>=0;i--)
			{
				GameObject nmInst = NGUITools.AddChild(gameObject, pref);
				nmInst.name = "vocaNumber";
				UISprite sprite = nmInst.GetComponentInChildren<UISprite>();
				sprite.spriteName = sprite_name + sound_volume[i];
				sprite.MakePixelPerfect();
				sprite.transform.localPosition = new Vector3(cnt, 0, 0);
				cnt-=15f;
			}
		}
	}
}
