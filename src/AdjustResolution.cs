using UnityEngine;

public class AdjustResolution : MonoBehaviour {

	void Awake()
	{
		// Size scales inversely with screen height: 720 px gives 1.0, 1440 px gives 0.5.
		GetComponent<Camera> ().orthographicSize = 720.0f / Screen.height;
	}

	// Use this for initialization
	void Start () {
	
	}

}
