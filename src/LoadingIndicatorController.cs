/*
 * Shows a dimming gray layer behind a loading indicator, then removes the whole object. Start
 * fades the layer in. DismissIndicatorWindow arrives by message from outside: it hides the
 * indicator parts and fades the layer out, and the tween's finish callback destroys the root.
 * FadeOut reads the texture that FadeIn caches, so FadeIn must run first.
 */
using UnityEngine;

/// <summary>
/// 로딩 인디케이터 Controller.
/// </summary>
public class LoadingIndicatorController : MonoBehaviour 
{
	public GameObject grayLayer;	
	private UITexture texture;
	public bool showGrayLayer = true;
	public bool grayLayerEvent = true;
	public float sizeRatio = 2.0f;
	public float fadeInOutTime = 0.15f;
	
	public GameObject indicator;
	public GameObject loading;
	public GameObject aniCharacter;
	public float showIndicatorTime;
	public bool IsIndicatorActive = false;
	
	/// <summary>
	/// 로딩 인디케이터 윈도우.
	/// </summary>
	void Start () 
	{
		ShowIndicatorWindow();
	}
	
	/// <summary>
	/// 로딩 인디케이터 윈도우 페이드 인.
	/// </summary>
	private void FadeIn()
	{
		GameObject tg_o = GameObject.FindGameObjectWithTag ("Study_TimeGauageAndPause");
		// When a time-gauge object is found paused, it is told to leave the pause before the
		// overlay appears.
		if (tg_o != null && tg_o.GetComponent<Study_TimeGauage_Manager>().IsPauseState) {
			tg_o.SendMessage("TimegauagePauseExit");
		}
		
		BoxCollider collider = grayLayer.GetComponent<Collider>() as BoxCollider;
		if(grayLayerEvent)
		{
			// The collider size comes from the layer's scale before the resize below.
			collider.size = grayLayer.transform.localScale;
		}
		else
		{
			collider.enabled = false;
		}
		
		texture = grayLayer.GetComponent<UITexture>();
		if(!showGrayLayer)
		{
			texture.enabled = false;
			// With the layer hidden, the method returns early, so IsIndicatorActive stays false
			// and no tween starts.
			return;
		}
		
		IsIndicatorActive = true;
		grayLayer.transform.localScale = new Vector3 (Screen.width * sizeRatio, Screen.height * sizeRatio, 1.0f);
		
		Color color = texture.color;
		color.a = 0.785f;
		TweenColor.Begin(grayLayer, fadeInOutTime, color);
	}
	
	/// <summary>
	/// 로딩 인디케이터 윈도우 페이드 아웃.
	/// </summary>
	private void FadeOut()
	{
		IsIndicatorActive = false;
		try{
			if(showGrayLayer)
			{
				Color color = texture.color;
				color.a = 0.0f;
				UITweener tt = TweenColor.Begin(grayLayer, fadeInOutTime, color);
				tt.eventReceiver = gameObject;
				tt.callWhenFinished = "DestroyRoot";
			}
			else
			{
				DestroyRoot();
			}
		}catch{
			DestroyRoot();
		}
	}

	/// <summary>
	/// 로딩 인디케이터 윈도우.
	/// </summary>
	private void ShowIndicatorWindow()
	{
		FadeIn();
	}
	
	/// <summary>
	/// 로딩 인디케이터 윈도우 제거.
	/// </summary>
	private void DismissIndicatorWindow()
	{
		indicator.SetActive(false);
		loading.SetActive(false);

		if (aniCharacter != null)
			aniCharacter.SetActive(false);

		FadeOut();
	}
	
	/// <summary>
	/// 로딩 인디케이터 윈도우 루트 제거.
	/// </summary>
	private void DestroyRoot()
	{
		Destroy(this.gameObject);
	}
}
