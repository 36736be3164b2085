/// <summary>
/// Lists cube states; Normal is pinned to -1, so InPlayer1 is 0 and InPlayer2 is 1.
/// </summary>
public enum CubeType
{

	Normal = -1,

	InPlayer1,

	InPlayer2
}
