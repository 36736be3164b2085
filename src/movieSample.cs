using UnityEngine;

/// <summary>
/// Holds an unused audio clip field and empty Start and Update methods.
/// </summary>
public class movieSample : MonoBehaviour
{
	AudioClip _audio;
	// Use this for initialization
	void Start ()
    {
		
	}

	// Update is called once per frame
	void Update ()
    {
	
	}
}
