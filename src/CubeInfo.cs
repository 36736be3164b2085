/*
	Cube information.
*/

/// <summary>
/// 큐브 정보
/// </summary>
public class CubeInfo 
{
    /// <summary>
    /// The cube index.
    /// </summary>
    public int CubeIndex;

    /// <summary>
    /// The floor list.
    /// 층
    /// </summary>
    public int[] FloorList;

    /// <summary>
    /// The join state.
    /// 입장
    /// </summary>
    public bool[] JoinState;
	
    /// <summary>
    /// Initializes a new instance of the <see cref="CubeInfo"/> class.
    /// </summary>
    public CubeInfo()
    {
        // FloorList starts empty, while JoinState always holds two false entries until replaced.
        this.FloorList = new int[0];
        this.JoinState = new bool[2];
    }
}
