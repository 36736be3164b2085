using System;

/// <summary>
/// Cube state changed event args. 큐브 상태변화 이벤트
/// </summary>
public class CubeStateChangedEventArgs : EventArgs
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CubeStateChangedEventArgs"/> class.
    /// </summary>
    /// <param name="cubeInfo">Cube info.</param>
    public CubeStateChangedEventArgs(CubeInfo cubeInfo)
    {
        // The event carries this CubeInfo reference as given, so changes to the object show up in
        // every handler.
        this.CubeInfo = cubeInfo;
    }

    /// <summary>
    /// Gets the cube info.
    /// </summary>
    /// <value>The cube info.</value>
    public CubeInfo CubeInfo
    {
        get;
        private set;
    }
}
