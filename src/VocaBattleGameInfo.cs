/// <summary>
/// Holds player type and battle cube; IsVs reports whether a cube exists.
/// </summary>
public class VocaBattleGameInfo
{
    public int PlayerType;
    public VocaBattleCube BattleCube;

    public bool IsVs { get { return (BattleCube != null); } }
}
