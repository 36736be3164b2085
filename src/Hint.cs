/*
 * Fades its panel in from zero alpha; gesture handlers call DismissHintWindow to destroy the
 * object tagged Hint.
 */
using UnityEngine;

public class Hint : MonoBehaviour {
	
	private UIPanel panel;
	
	void Start () {
		panel = GetComponent<UIPanel>();
		panel.alpha = 0;
		TweenAlpha.Begin( gameObject, 0.8f, 1, 0 );
	}
	
	public static void DismissHintWindow() {
		GameObject hint = GameObject.FindGameObjectWithTag("Hint");
		if ( hint != null ) {
			Destroy( hint );
		}
	}
}
