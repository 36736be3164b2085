/*
 * Sets a level card background: the level picks both the atlas and the sprite name. Level 0 is
 * treated as 1. Levels up to 6 use SHOP_CARD_01_ref, 7–12 use SHOP_CARD_02_ref and 13–18 use
 * SHOP_CARD_03_ref; for example, level 9 gets the second atlas and LEVEL_09's name. Above 18 the
 * atlas stays as it was and the name falls back to LEVEL_00.
 */
using UnityEngine;

public class LevelupSettingBackground : MonoBehaviour
{
	public UIAtlas SHOP_CARD_01_ref;
	public UIAtlas SHOP_CARD_02_ref;
	public UIAtlas SHOP_CARD_03_ref; 
	private int member_level;
	private string sprite_name;
	
	void LoadBackground(int level)
	{
		UISprite bgSprite = GetComponent<UISprite>();		
		
		member_level = (level == 0) ? 1 : level;
		
		sprite_name = getLevelcardName(member_level);
		
		if(member_level <= 6)
		{
			bgSprite.atlas = SHOP_CARD_01_ref;
		}
		else if(member_level > 6 && member_level <= 12)
		{
			bgSprite.atlas = SHOP_CARD_02_ref;
		}
		else if(member_level > 12 && member_level <= 18)
		{
			bgSprite.atlas = SHOP_CARD_03_ref;
		}
		
		bgSprite.spriteName = sprite_name;
		bgSprite.transform.localPosition = new Vector3(0, 0, 0);
	}


	/// <summary>
	/// Levels 1 to 18 map to the matching Level value's Attribute() string; any other level gives
	/// LEVEL_00's.
	/// </summary>
	private string getLevelcardName(int lv) {
		string ret = "";
		switch(lv) {
		case 1:
			ret = Level.LEVEL_01.Attribute();
			break;

		case 2:
			ret = Level.LEVEL_02.Attribute();
			break;

		case 3:
			ret = Level.LEVEL_03.Attribute();
			break;

		case 4:
			ret = Level.LEVEL_04.Attribute();
			break;

		case 5:
			ret = Level.LEVEL_05.Attribute();
			break;

		case 6:
			ret = Level.LEVEL_06.Attribute();
			break;

		case 7:
			ret = Level.LEVEL_07.Attribute();
			break;

		case 8:
			ret = Level.LEVEL_08.Attribute();
			break;

		case 9:
			ret = Level.LEVEL_09.Attribute();
			break;

		case 10:
			ret = Level.LEVEL_10.Attribute();
			break;

		case 11:
			ret = Level.LEVEL_11.Attribute();
			break;
		
		case 12:
			ret = Level.LEVEL_12.Attribute();
			break;

		case 13:
			ret = Level.LEVEL_13.Attribute();
			break;
		
		case 14:
			ret = Level.LEVEL_14.Attribute();
			break;
		
		case 15:
			ret = Level.LEVEL_15.Attribute();
			break;

		case 16:
			ret = Level.LEVEL_16.Attribute();
			break;

		case 17:
			ret = Level.LEVEL_17.Attribute();
			break;

		case 18:
			ret = Level.LEVEL_18.Attribute();
			break;

		default:
			ret = Level.LEVEL_00.Attribute();
			break;
		}

		return ret;
	}


}
