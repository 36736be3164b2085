/*
 * At start, finds the scene's ScreenRaycaster, if there is one, and fills its Cameras from the
 * Camera objects found in the scene.
 */
using UnityEngine;

public class FingerGesture_ScreenRaycastEX : MonoBehaviour {

	// Use this for initialization
	void Start () {
		ScreenRaycaster sc = GameObject.FindObjectOfType(typeof(ScreenRaycaster)) as ScreenRaycaster;
		if(sc != null)
		{
			sc.Cameras = GameObject.FindObjectsOfType(typeof(Camera)) as Camera[];
		}
	}
	
}
