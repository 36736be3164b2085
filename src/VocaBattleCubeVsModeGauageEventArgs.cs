using UnityEngine;

/// <summary>
/// Vocabattle cube vs mode gauage event arguments.
/// </summary>
public class VocaBattleCubeVsModeGauageEventArgs : System.EventArgs
{
	/// <summary>
	/// Reports whether the combo was in fever when the gauge moved, so receivers can weight the
	/// step.
	/// </summary>
	public bool IsFever {
		get;
		private set;
	}

	//=========================================
	public VocaBattleCubeVsModeGauageEventArgs( bool isFever ) { 
		this.IsFever = isFever;
	}//func
}
