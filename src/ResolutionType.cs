/*
 * Resolution tiers whose Description holds a number string: HD 2048, SD 1680, LD 800.
 */
using System.ComponentModel;

public enum ResolutionType
{
	[Description("2048")]
	HD,
	[Description("1680")]
	SD,
	[Description("800")]
	LD
}
