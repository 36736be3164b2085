using UnityEngine;
using System.Collections;

public class SpriteSetting : MonoBehaviour {
	public string keyName = "Sprite_BG";	
	private void SetSpriteFromAtlas(Hashtable hashtable) {
		UISprite sprite = GetComponent<UISprite>();   
		
		// The value must have the form "atlas/sprite"; with no '/' the second part is missing and
		// indexing throws.
		string[] splitSpriteName = hashtable[keyName].ToString().Split('/');
		//창 닫앗다가 다시켜면 아틀라스 값 들어가서 현재 이름을 받음.
		
		sprite.name = splitSpriteName[0];
		sprite.spriteName = splitSpriteName[1];
	}
}
