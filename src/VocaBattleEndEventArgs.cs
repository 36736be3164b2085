using UnityEngine;

/// <summary>
/// cube vocabattle end event arguments.
/// </summary>
public class VocaBattleEndEventArgs : System.EventArgs
{

	/// <summary>
	/// Holds the player index 0 or 1, or -1 for a draw.
	/// </summary>
	public int Winner {
		get;
		private set;
	}

	//=========================================
	public VocaBattleEndEventArgs( int winner  ) { 
		this.Winner = winner;
	}//func
}
