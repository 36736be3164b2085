/*
 * A component whose OnGUI is empty, so attaching it draws nothing.
 */
using UnityEngine;

public class Debuger : MonoBehaviour 
{
	void OnGUI () 
	{
	}
}
