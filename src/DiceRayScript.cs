using UnityEngine;

public class DiceRayScript : MonoBehaviour
{
	private Camera camera;
	// Use this for initialization
	void Start ()
	{
		camera = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		Ray ray = camera.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		if (Input.GetMouseButtonDown (0)) 
		{
			// Only colliders tagged "dice" react; the hit object is expected to carry a Dice
			// component, since GetComponent's result is used directly.
			if (Physics.Raycast (ray, out hit) && hit.collider.tag == "dice") {
				hit.transform.GetComponent<Dice> ().OnTapDice ();
			}
		}
	}

}
