/*
 * On wake, for screens at least 16:9 wide, sets the x scale to the y scale times the aspect ratio,
 * truncated to an integer.
 */
using UnityEngine;

public class AdjustBackground : MonoBehaviour {

	void Awake()
	{
		float ratio = (float)Screen.width/(float)Screen.height;

		if(ratio >= 1.7777778f)
		{
			transform.localScale = new Vector3((int)(transform.localScale.y*ratio), transform.localScale.y, transform.localScale.z);
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	

}
