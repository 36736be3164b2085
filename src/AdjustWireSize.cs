/*
 * On wake, sets the sprite's width to the screen width rescaled to a screen Consts.bgHeight pixels
 * tall.
 */
using UnityEngine;

public class AdjustWireSize : MonoBehaviour {

	void Awake()
	{
		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
		GetComponent<UISprite>().width = (int)(Screen.width*(Consts.bgHeight/Screen.height));
	}
	
}
