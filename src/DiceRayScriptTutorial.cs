using UnityEngine;

public class DiceRayScriptTutorial : MonoBehaviour
{
	private Camera camera;
	// Use this for initialization
	void Start ()
	{
		// The tutorial scene looks its camera up by the object name "Camera3D" rather than by the
		// MainCamera tag.
		camera = GameObject.Find ("Camera3D").GetComponent<Camera> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		Ray ray = camera.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		if (Input.GetMouseButtonDown (0)) 
		{
			// Same rule as the main scene: only "dice"-tagged colliders are tapped, and a Dice
			// component is assumed.
			if (Physics.Raycast (ray, out hit) && hit.collider.tag == "dice") {
				hit.transform.GetComponent<Dice> ().OnTapDice ();
			}
		}
	}
}
