/*
 * Sets a card's background sprite from the static ShopDetailController.member_level and ignores
 * the Hashtable it receives through the LoadBackground message. The level picks one of three
 * atlases in blocks of six, and getLevelcardName turns it into the sprite name within that atlas.
 */
using UnityEngine;
using System.Collections;

public class SettingCardBackground : MonoBehaviour
{
	public UIAtlas lv_1_2_ref;
	public UIAtlas lv_3_4_ref;
	public UIAtlas lv_5_6_ref;
	int member_level;
	private string sprite_name;

	void LoadBackground(Hashtable hashtable)
	{
		UISprite currSprite = GetComponent<UISprite> ();
		
		member_level = ShopDetailController.member_level;
		sprite_name = getLevelcardName(member_level);

		// Levels up to 6, including 0 and below, use the first atlas; 7 to 12 use the second and
		// 13 to 18 the third. For example, level 9 gives lv_3_4_ref and the LEVEL_09 sprite, and
		// above 18 the atlas is left as it was.
		if(member_level <= 6){
			currSprite.atlas = lv_1_2_ref;
		}else if( member_level > 6 && member_level <= 12 ){
			currSprite.atlas = lv_3_4_ref;
		}else if( member_level > 12 && member_level <= 18 ){
			currSprite.atlas = lv_5_6_ref;
		}

		currSprite.spriteName = sprite_name;
		currSprite.transform.localPosition = new Vector3 (0,0,0);
	}

	/// <summary>
	/// Levels 1 to 18 map to the matching Level value's Attribute(). Any other number, such as 0 or
	/// 19, falls back to LEVEL_00.
	/// </summary>
	private string getLevelcardName (int lv)
	{
		string name = "";
		switch (lv) {
		case 1:
			name = Level.LEVEL_01.Attribute ();
			break;
		case 2:
			name = Level.LEVEL_02.Attribute ();
			break;
		case 3:
			name = Level.LEVEL_03.Attribute ();
			break;
		case 4:
			name = Level.LEVEL_04.Attribute ();
			break;
		case 5:
			name = Level.LEVEL_05.Attribute ();
			break;
		case 6:
			name = Level.LEVEL_06.Attribute ();
			break;
		case 7:
			name = Level.LEVEL_07.Attribute ();
			break;
		case 8:
			name = Level.LEVEL_08.Attribute ();
			break;
		case 9:
			name = Level.LEVEL_09.Attribute ();
			break;
		case 10:
			name = Level.LEVEL_10.Attribute ();
			break;
		case 11:
			name = Level.LEVEL_11.Attribute ();
			break;
		case 12:
			name = Level.LEVEL_12.Attribute ();
			break;
		case 13:
			name = Level.LEVEL_13.Attribute ();
			break;
		case 14:
			name = Level.LEVEL_14.Attribute ();
			break;
		case 15:
			name = Level.LEVEL_15.Attribute ();
			break;
		case 16:
			name = Level.LEVEL_16.Attribute ();
			break;
		case 17:
			name = Level.LEVEL_17.Attribute ();
			break;
		case 18:
			name = Level.LEVEL_18.Attribute ();
			break;
		default:
			name = Level.LEVEL_00.Attribute ();
			break;
		}
		return name;
	}
}
