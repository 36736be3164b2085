using UnityEngine;

/// <summary>
/// Vocabattle cube out event arguments.
/// </summary>
public class VocaBattleCubeOutEventArgs : System.EventArgs
{

	/// <summary>
	/// This carries no data; the event means every floor's word has been completed.
	/// </summary>
	public VocaBattleCubeOutEventArgs() {
	}
}
