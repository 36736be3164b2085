/*
 * Draws three IMGUI test buttons that open LoadingManager windows. The simple and animated
 * indicators are closed by coroutines after 5 s. The progress bar is fed by a repeating invoke
 * that counts from 0 to 1000 and sends each value as a fraction from 0 to 1. Options go through
 * LoadingManager.Hash as key/value pairs that name the controller prefab and, for the bar, the
 * object and method to notify when it fills.
 */
using UnityEngine;
using System.Collections;

public class DebugManager : MonoBehaviour 
{
	public bool debug = true ;
	private int progressbarValue ;
	
	void OnGUI () {
		if (GUI.Button (new Rect (10,100,250,50), "Simple Indicator Window > " + System.DateTime.Now.ToString("HH:mm:ss")))
		{
			LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController")) ;
			StartCoroutine("DismissIndicator") ;
		}
		
		if (GUI.Button (new Rect (10,200,150,50), "Anim Indicator Window"))
		{
			LoadingManager.IndicatorAnimStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorAnimController")) ;
			StartCoroutine("DismissAnimIndicator") ;
		}
		
		if (GUI.Button (new Rect (10,300,150,50), "Progressbar Window"))
		{
			LoadingManager.ProgressbarWindow(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingProgressbarController"
				, "Event_FullGage_Target", gameObject, "Event_FullGage_Message", "ProgressbarFullGage")) ;
			progressbarValue = 0 ;

			InvokeRepeating("UpdateProgressbar", 0f, 0.01f) ;
		}
	}
	
	private void UpdateProgressbar () {
		// The call that sees 1000 cancels further invokes but still sends a last update, clamped
		// to 1000, which gives 1.0.
		if(progressbarValue >= 1000)
			CancelInvoke("UpdateProgressbar") ;
			
		// Post-increment sends the value before adding 1; e.g. 250 is sent as 0.25.
		LoadingManager.UpdateProgressbar(Mathf.Clamp(progressbarValue++, 0, 1000) * 0.001f) ;
	}
	
	IEnumerator DismissIndicator () {
		yield return new WaitForSeconds (5);
		LoadingManager.IndicatorStop() ;
	}
	
	IEnumerator DismissAnimIndicator () {
		yield return new WaitForSeconds (5);
		LoadingManager.IndicatorAnimStop() ;
	}
	
	private void ProgressbarFullGage(){
		
	}
}
