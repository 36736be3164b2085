/// <summary>
/// Two glass kinds numbered by order: SINGLE is 0 and DIVIDED is 1.
/// </summary>
public enum GlassType
{

	SINGLE,

	DIVIDED
}
