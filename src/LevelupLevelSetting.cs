/*
 * Draws the hashtable value under key_name as a row of digit sprites, one child per character,
 * then shifts the whole row so that one- and two-digit numbers sit in place.
 */
using UnityEngine;
using System.Collections;

public class LevelupLevelSetting : MonoBehaviour
{
	public string key_name;
	public string sprite_name;
	public GameObject pref;
	
	void LoadNumber(Hashtable hashtable)
	{ 
		if(hashtable[key_name] != null)
		{
			string value = hashtable[key_name].ToString();
			float offset = 0;
			for(int i=0; i<value.Length; i++)
			{					
				GameObject prefObj = NGUITools.AddChild(gameObject, pref);
				UISprite size = prefObj.GetComponentInChildren<UISprite>();
				size.spriteName = sprite_name + value[i].ToString();
				size.MakePixelPerfect();
				
				// Each digit moves 27 units past the one before if that one is a 1, and 34
				// otherwise. So 12 puts the 2 at x 27, and 21 puts the 1 at x 34.
				if(i > 0)
				{
					if(value[i - 1].ToString().Equals("1"))
						offset += 27;
					else 
						offset += 34;
				}
				
				size.transform.localPosition = new Vector3(offset, 0, -4);
			}
			
			// One digit sits at x 140 and two at x 125; longer values keep the current position.
			if(value.Length == 1)
			{
				gameObject.transform.localPosition = new Vector3(140, 345, -3);
			}
			else if(value.Length == 2)
			{
				gameObject.transform.localPosition = new Vector3(125, 345, -3);
			}
		}
	}
}
