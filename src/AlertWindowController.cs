/*
 * Pops up a modal alert. Start fades in a gray backdrop and grows the window from 1% to full size.
 * DismissAlertWindow, reached by SendMessage, hides the window, fades the backdrop out and pops
 * the popup queue. When the fade-out finishes, the object destroys itself.
 */
using UnityEngine;

public class AlertWindowController : MonoBehaviour {
	public bool showGrayLayer = true;
	public bool grayLayerEvent = true;
	public GameObject grayLayer;
	public float sizeRatio = 2.0f;
	public float fadeInOutTime = 0.15f;
	public float showAlertWindowTime = 0.1f;
  UITexture texture;
	public GameObject alertWindow;
	public UILabel label;
	
	void Start() {
		ShowAlertWindow();
	}
	private void SetLabel(string msg) {
		label.text = msg;
	}
	private void FadeIn() {
		BoxCollider c = grayLayer.GetComponent<Collider> () as BoxCollider;
		if (grayLayerEvent) {
			c.size = grayLayer.transform.localScale;
		} else {
			c.enabled = false;
		}
	    

	 
		texture = grayLayer.GetComponent<UITexture>();

		if (!showGrayLayer) {
			texture.enabled = false;
			return;
		}
		
		// With sizeRatio 2 on a 1280x720 screen the layer becomes 2560x1440, which overfills the
		// view.
		grayLayer.transform.localScale = new Vector3(Screen.width * sizeRatio, Screen.height * sizeRatio, 1);
		
		UnityEngine.Color newColor = texture.color;
		newColor.a = 0.6f;
		TweenColor.Begin(grayLayer, fadeInOutTime, newColor);   
	}
	
	private void FadeOut() {
		if (showGrayLayer) {
			UnityEngine.Color newColor = texture.color;
			newColor.a = 0.0f;
			
			// The tween calls DestroyRoot on this object once the backdrop reaches zero alpha.
			UITweener tween = TweenColor.Begin(grayLayer, fadeInOutTime, newColor);
			tween.eventReceiver = gameObject;
			tween.callWhenFinished = "DestroyRoot";
		} else {
			// With no gray layer there is no tween to wait for, so the object is destroyed at
			// once.
			DestroyRoot();
		}
	}
	
	private void ShowAlertWindow() {
		FadeIn();
		
		alertWindow.transform.localScale = 0.01f * Vector3.one;
		TweenScale.Begin(alertWindow, showAlertWindowTime, Vector3.one);
	}
	
	private void DismissAlertWindow() {
		alertWindow.SetActive(false);
		FadeOut();
		
		PopupManager.popAlertWindowFromQueue();
	}
	
	private void DestroyRoot() {
		Destroy(gameObject);
	}
}
