/*
 * Handles the LoadMyLevel broadcast by adding one pref child per character of hashtable[key_name].
 * Each child shows sprite_name plus that character, spaced left to right. The whole row is then
 * shifted for values that are two or three characters long.
 */
using UnityEngine;
using System.Collections;

public class RankingMyLevelSetting : MonoBehaviour {
	
	public string key_name;
	public string sprite_name;
	
	public GameObject pref;
	
	void LoadMyLevel(Hashtable hashtable) {
		
		if (hashtable[ key_name ] != null) {
			
			string coinString = hashtable[ key_name ].ToString();
		
			float nameWidth = 0;
			for(int i = 0; i < coinString.Length; i++) {
				
				UISprite newArrow = NGUITools.AddChild(this.gameObject, pref).gameObject.GetComponentInChildren<UISprite>();
				newArrow.spriteName = sprite_name + coinString[i].ToString();
				newArrow.MakePixelPerfect();
				newArrow.transform.localPosition = new Vector3(nameWidth, 0, -4);
				// A '1' advances only 19.5 units instead of 22.5. For "12", the 1 sits at 0 and
				// the 2 at 19.5.
				if(!coinString[i].ToString().Equals("1")){
					nameWidth += 22.5f;
				}else{
					nameWidth += 19.5f;
				}
			}
			
			// Values of any other length keep their current position.
			if(coinString.Length == 2){
				this.gameObject.transform.localPosition = new Vector3(-10, 5 , 0);
			}else if(coinString.Length == 3){
				this.gameObject.transform.localPosition = new Vector3(-22, 5 , 0);
			}
			
		}
	}

}
