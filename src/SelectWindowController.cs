/*
 * Shows a modal select window over a gray layer. Start fades the layer in to 60% alpha and scales
 * the window from 0.01 up to full size over showAlertWindowTime. DismissSelectWindow hides the
 * window, fades the layer out and destroys the object once the tween finishes. It also tells
 * PopupManager to show the next queued alert. The texture field links the two fades, so FadeOut
 * depends on FadeIn having run first.
 */
using UnityEngine;

public class SelectWindowController : MonoBehaviour {
	
	public GameObject grayLayer;
	
	public bool showGrayLayer = true;
	public bool grayLayerEvent = true;
	public float sizeRatio = 2;
	public float fadeInOutTime = 0.15f;
	public float showAlertWindowTime = 0.1f;
	
	public GameObject selectWindow;
	
	private UITexture texture;

	public UILabel label;

	void Start () {
				
		ShowSelectWindow();
	
	}

	#region ::::::: private method :::::::
	private void SetLabel(string msg){
		label.text = msg;
	}

	#endregion







	#region ::::::: Private Method :::::::
	
	private void FadeIn() {
		
		BoxCollider _collider = grayLayer.GetComponent<Collider>() as BoxCollider;
		
		// If grayLayerEvent is set, the collider takes the layer's scale as it is before the
		// resize below, otherwise the collider is disabled.
		if(grayLayerEvent){
			
			_collider.size = grayLayer.transform.localScale;
			
		} else {
			
			_collider.enabled = false;
			
		}
		
		
		
		texture = grayLayer.GetComponent<UITexture>();
		
		if(!showGrayLayer)
		{
			
			texture.enabled = false;
			
		}
		else{
			// The layer is scaled to the screen size times sizeRatio, so the default of 2 covers
			// twice the screen in each direction.
			grayLayer.transform.localScale = new Vector3(Screen.width * sizeRatio, Screen.height * sizeRatio, 1);
			
			Color changeColor 	= texture.color;
			
			changeColor.a 		= 0.6f;
			
			TweenColor.Begin(grayLayer, fadeInOutTime, changeColor);
		}
	}
	
	private void FadeOut() {
		
		if(showGrayLayer)
		{
			
			Color changeColor 			= texture.color;
			
			changeColor.a				= 0f;
			
			UITweener tweener			= TweenColor.Begin(grayLayer, fadeInOutTime, changeColor);
			
			tweener.eventReceiver 		= this.gameObject;
			// The tween calls DestroyRoot by name on this object when the fade ends.
			tweener.callWhenFinished 	= "DestroyRoot";
			
		}
		else
		{
			DestroyRoot();
		}
	}
	
	private void ShowSelectWindow() {
		
		FadeIn();

		selectWindow.transform.localScale = 0.01f * Vector3.one;
		
		TweenScale.Begin(selectWindow, showAlertWindowTime, Vector3.one);
	}
	
	private void DismissSelectWindow() {
		
		
		selectWindow.SetActive(false);
		
		// The window is hidden at once, while the gray layer keeps fading for fadeInOutTime before
		// the object is destroyed.
		FadeOut();
		
		// The next queued alert is requested right away, without waiting for the fade-out to end.
		PopupManager.popAlertWindowFromQueue();
	}
	
	private void DestroyRoot() {
		
		Destroy(gameObject);		
	}
	
	#endregion
}
