using UnityEngine;

/// <summary>
/// Draws a one-column selection grid from selStrings and stores the picked index.
/// </summary>
public class DistributeSetting : MonoBehaviour
{	
		// defines the selection state of each grid
		public int selGridInt = 0;
		// label strings for the grids
		public string[] selStrings = new string[4] {"Grid 1", "Grid 2", "Grid 3", "Grid 4"};
		
		void OnGUI () {
			//draw the selection grind with the stated strings and init state
			// 0-1좌표계가 아니라 px로 받습니다
			selGridInt = GUI.SelectionGrid (new Rect (55, 55,100, 30), selGridInt, selStrings, 1);
		}
}
