/// <summary>
/// Six blank kinds numbered 0 to 5, from NOTHING to NOTBLANK.
/// </summary>
public enum ListeningBlankType
{

	NOTHING,

	LABEL,

	DOTLINE,

	LINKING,

	SIMILAR,

	NOTBLANK
}
