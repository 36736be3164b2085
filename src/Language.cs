/*
 * Languages, each with a DescriptionAttribute holding its English name, which can be read through
 * reflection.
 */
using System.ComponentModel;

public enum Language
{
	[Description("Korean")]
	Korean,
	[Description("English")]
	English,
	[Description("Thai")]
	Thai,
	[Description("Chinese")]
	Chinese,
	[Description("Arabic")]
	Arabic,
	[Description("Japanese")]
	Japanese,
	[Description("Vietnamese")]
	Vietnamese
}
