using UnityEngine;

/// <summary>
/// Vocabattle cube bingo alarm event arguments.
/// </summary>
public class VocaBattleCubeBingoAlarmEventArgs : System.EventArgs
{
	/// <summary>
	/// This carries no data; raising the event alone signals that a new top floor has been reached.
	/// </summary>
	public VocaBattleCubeBingoAlarmEventArgs() {
	}
}
