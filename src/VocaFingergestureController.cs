/*
 * Reports zoom as on only when the camera's local z is exactly -1.0124.
 */
using UnityEngine;

public class VocaFingergestureController : MonoBehaviour
{
	public GameObject mainCamera;
	private GameObject _selection;

	void OnTap(TapGesture geture){

	}
	
	bool getZoom()
	{
		if(mainCamera.transform.localPosition.z == -1.0124f) return true;
		else return false;
	}
}
