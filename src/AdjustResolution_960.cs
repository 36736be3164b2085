using UnityEngine;

public class AdjustResolution_960 : MonoBehaviour {

	void Awake()
	{
		// Same as AdjustResolution with a 960 reference: 960 px high gives 1.0, 480 px gives 2.0.
		GetComponent<Camera> ().orthographicSize = 960.0f / Screen.height;
	}

	// Use this for initialization
	void Start () {
	
	}
}
