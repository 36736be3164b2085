/*
 * Levels, each with a DescriptionAttribute holding an image name string. LEVEL_01 to LEVEL_18 come
 * in six groups of three: fire, water, stone, leaf, light and wind. Values follow declaration
 * order, so inserting a member shifts every later value.
 */
using System.ComponentModel;

public enum Level
{
	[Description("img_sharp_fire01")]
	LEVEL_01,
	[Description("img_sharp_fire02")]
	LEVEL_02,
	[Description("img_sharp_fire03")]
	LEVEL_03,
	[Description("img_sharp_water01")]
	LEVEL_04,
	[Description("img_sharp_water02")]
	LEVEL_05,
	[Description("img_sharp_water03")]
	LEVEL_06,
	[Description("img_sharp_stone01")]
	LEVEL_07,
	[Description("img_sharp_stone02")]
	LEVEL_08,
	[Description("img_sharp_stone03")]
	LEVEL_09,
	[Description("img_sharp_leaf01")]
	LEVEL_10,
	[Description("img_sharp_leaf02")]
	LEVEL_11,
	[Description("img_sharp_leaf03")]
	LEVEL_12,
	[Description("img_sharp_light01")]
	LEVEL_13,
	[Description("img_sharp_light02")]
	LEVEL_14,
	[Description("img_sharp_light03")]
	LEVEL_15,
	[Description("img_sharp_wind01")]
	LEVEL_16,
	[Description("img_sharp_wind02")]
	LEVEL_17,
	[Description("img_sharp_wind03")]
	LEVEL_18,
	/// <summary>
	/// LEVEL_00 is declared last, so its numeric value is 18, not 0.
	/// </summary>
	[Description("img_sharp_questionmark")]
	LEVEL_00
}
