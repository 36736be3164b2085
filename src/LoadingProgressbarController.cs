using UnityEngine;

/// <summary>
/// 로딩 프로그래스 바 Controller.
/// </summary>
public class LoadingProgressbarController : MonoBehaviour 
{
	public GameObject grayLayer;	
	private UITexture texture;
	public bool showGrayLayer = true;
	public bool grayLayerEvent = true;
	public float sizeRatio = 2.0f;
	public float fadeInOutTime = 0.15f;
	
	public GameObject progressbar;
	public float showProgressbarTime;
	
	/// <summary>
	/// 로딩 인디케이터 윈도우.
	/// </summary>
	void Start () 
	{
		ShowProgressbarWindow();
	}
	
	/// <summary>
	/// 로딩 인디케이터 윈도우 페이드 인.
	/// </summary>
	private void FadeIn()
	{
		// With grayLayerEvent on, the collider matches the layer scale and blocks touches; off, it
		// is disabled.
		BoxCollider collider = grayLayer.GetComponent<Collider>() as BoxCollider;
		if(grayLayerEvent)
		{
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
			return;
		}
		
		// Covers more than the screen, e.g. 1280x720 at 2.0 gives 2560x1440.
		grayLayer.transform.localScale = new Vector3 (Screen.width * sizeRatio, Screen.height * sizeRatio, 1.0f);
		
		Color color = texture.color;
		// Fades to 230/255, about 90% opacity.
		color.a = 230.0f/255.0f;
		TweenColor.Begin(grayLayer, fadeInOutTime, color);
	}
	
	/// <summary>
	/// 로딩 인디케이터 윈도우 페이드 아웃.
	/// </summary>
	private void FadeOut()
	{
		if(showGrayLayer)
		{
			Color color = texture.color;
			color.a = 0.0f;
			UITweener tt = TweenColor.Begin(grayLayer, fadeInOutTime, color);
			tt.eventReceiver = gameObject;
			// The root is destroyed once the fade out is done.
			tt.callWhenFinished = "DestroyRoot";
		}
		else
		{
			DestroyRoot();
		}
	}

	/// <summary>
	/// 로딩 인디케이터 윈도우.
	/// </summary>
	private void ShowProgressbarWindow()
	{
		FadeIn();

		// The bar scales up to full size over showProgressbarTime seconds.
		TweenScale.Begin(progressbar, showProgressbarTime, Vector3.one);
	}
	
	/// <summary>
	/// 로딩 인디케이터 윈도우 제거.
	/// </summary>
	private void DismissProgressbarWindow()
	{
		progressbar.SetActive(false);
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
