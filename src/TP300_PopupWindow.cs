/*
 * Controls the popup root's windows for search, book detail, review writing, category and menu;
 * each is opened or closed by a message sent by name, such as those the click receiver sends.
 * Opening usually fades in a gray layer and tweens the window's position or scale, and closing
 * hides it or slides it away. The parameterless FadeIn uses the grayLayer field. The two-argument
 * FadeIn resizes a given layer to cover the screen and grows the window from tiny scale. The
 * texture field is shared between the FadeIn variants and FadeOut.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class TP300_PopupWindow : MonoBehaviour
{
	public GameObject grayLayer;

	private UITexture texture;

	public GameObject searchWindow;

	public GameObject bookDetailWindow;

	public GameObject reviewWriteWindow;

	public GameObject searchGrayLayer;

	public GameObject bookDetailGrayLayer;

	public GameObject reviewWriteGrayLayer;

	public GameObject bookDetailPanel;

	public GameObject categoryWindow;

	public Camera OthroSizeCamera;

	public UISprite background;

	public GameObject menuWindow;

	public float sizeRatio = 2f;

	public float sizeRatioDec = 0.2f;

	public float fadeInOutTime = 0.15f;

	public float showAlertWindowTime = 0.1f;

	private GameObject popWindow;

	private string sel_goods_code;

	private string sel_comm_code;

	private Hashtable htSearchItem;

	private ArrayList arrData;

	private void FadeIn()
	{
		this.grayLayer.SetActive(true);
		this.texture = this.grayLayer.GetComponent<UITexture>();
		Color color = this.texture.color;
		color.a = 0.8f;
		TweenColor.Begin(this.grayLayer, 0.15f, color);
	}

	/// <summary>
	/// Reads the texture cached by an earlier FadeIn call.
	/// </summary>
	private void FadeOut()
	{
		this.grayLayer.SetActive(false);
		Color color = this.texture.color;
		color.a = 0f;
		TweenColor.Begin(this.grayLayer, 0.15f, color);
	}

	/// <summary>
	/// Slides the search window to y 250 over 0.25 s instead of deactivating it; ShowSearchWindow
	/// tweens it back to the origin at z -2.
	/// </summary>
	private void DestroySearchWindow()
	{
		this.FadeOut();
		TweenPosition.Begin(this.searchWindow, 0.25f, new Vector3(0f, 250f, 0f));
	}

	private void ShowSearchWindow()
	{
		this.FadeIn();
		TweenPosition.Begin(this.searchWindow, 0.25f, new Vector3(0f, 0f, -2f));
	}

	private void DestroyBookDetailWindow()
	{
		this.bookDetailWindow.SetActive(false);
	}

	private void ShowBookDetailWindow(Hashtable detailData)
	{
		this.FadeIn(this.bookDetailGrayLayer, this.bookDetailWindow);
		this.bookDetailWindow.SetActive(true);
		this.bookDetailWindow.BroadcastMessage("LoadText", detailData);
	}

	private void ShowMoviePlayWindow()
	{
		this.searchWindow.SetActive(true);
		this.FadeIn(this.searchGrayLayer, this.searchWindow);
	}

	private void DestroyMoviePlayWindow()
	{
		this.FadeOut(this.searchWindow);
	}

	private void DestroyReviewWriteWindow()
	{
		this.reviewWriteGrayLayer.GetComponent<Collider>().enabled = false;
		this.reviewWriteGrayLayer.GetComponent<UITexture>().enabled = false;
		this.reviewWriteWindow.SetActive(false);
	}

	private void ShowReviewWriteWindow()
	{
		this.FadeIn(this.reviewWriteGrayLayer, this.reviewWriteWindow);
		this.reviewWriteWindow.SetActive(true);
		// Rating sprites are sorted by object name so the rating bar receives them in a fixed
		// order; the bar starts at 2.5, with its value shown in txt_rating_value.
		UISprite[] source = (from item in GameObject.Find("TP300_RatingBar_Write").GetComponentsInChildren<UISprite>()
		orderby item.gameObject.name
		select item).ToArray<UISprite>();
		UILabel ratingValue = GameObject.Find("txt_rating_value").GetComponent<UILabel>();
		TP300_RatingBar ratingBar = new TP300_RatingBar();
		ratingBar.ReviewWriteStart(2.5f, source, ratingValue, 1);
	}

	/// <summary>
	/// Passes the rating label's text, as a string, to the detail root.
	/// </summary>
	private void ReviewWriteOK()
	{
		GameObject gameObject = GameObject.FindGameObjectWithTag("UIRootDetail");
		if (gameObject != null)
		{
			string value = GameObject.Find("txt_rating_value").GetComponent<UILabel>().text;
			gameObject.SendMessage("ReviewWriteOK", value);
		}
	}

	private void CategoryWindowShow()
	{
		// Sets local y to Screen.height times 0.5 times the camera's orthographic size, then eases
		// the window to y 0 in 0.1 s. For example, a height of 1080 with size 1 starts it at y
		// 540. When the tween finishes, it calls CategoryWindowShowFinish on this object.
		this.categoryWindow.transform.localPosition = new Vector3(this.categoryWindow.transform.localPosition.x, (float)Screen.height * 0.5f * this.OthroSizeCamera.orthographicSize, this.categoryWindow.transform.localPosition.z);
		Vector3 new_position = new Vector3(this.categoryWindow.transform.localPosition.x, 0f, this.categoryWindow.transform.localPosition.z);
		UITweener uitweener = TweenPosition.Begin(this.categoryWindow, 0.1f, new_position);
		uitweener.method = UITweener.Method.EaseInOut;
		uitweener.callWhenFinished = "CategoryWindowShowFinish";
		uitweener.eventReceiver = base.gameObject;
	}

	private void CategoryWindowShowFinish()
	{
		print("CategoryWindowShowFinish");
		// Category data is loaded only after the slide-in ends, using the static selection held by
		// TP300_CategoryWindow.
		this.categoryWindow.SendMessage("setCategoryData", TP300_CategoryWindow.SelectCategory);
	}

	private void CategoryWindowClose()
	{
		this.categoryWindow.transform.localPosition = this.categoryWindow.transform.localPosition;
		Vector3 new_position = new Vector3(this.categoryWindow.transform.localPosition.x, 280f, this.categoryWindow.transform.localPosition.z);
		// Eases the window up to y 280 while the menu window is hidden at once.
		TweenPosition.Begin(this.categoryWindow, 0.1f, new_position).method = UITweener.Method.EaseInOut;
		this.menuWindow.SetActive(false);
	}

	private void CategoryWindowCloseSearch()
	{
		// Same end state as CategoryWindowClose, but it jumps to y 280 without a tween.
		this.categoryWindow.transform.localPosition = new Vector3(this.categoryWindow.transform.localPosition.x, 280f, this.categoryWindow.transform.localPosition.z);
		this.menuWindow.SetActive(false);
	}

	private void CategoryDataSetting()
	{
		this.categoryWindow.SendMessage("getCategoryList");
	}

	/// <summary>
	/// Sizes the layer's box collider to the layer's current scale, then rescales the layer to
	/// sizeRatio times the screen; for example, 1920 by 1080 with ratio 2 gives 3840 by 2160. It
	/// fades the layer to alpha 0.785 over fadeInOutTime and grows the window from 0.01 to full
	/// scale over showAlertWindowTime. The cast expects the layer's collider to be a BoxCollider.
	/// </summary>
	private void FadeIn(GameObject grayLayer, GameObject Window)
	{
		this.popWindow = GameObject.FindGameObjectWithTag("PopupWindow");
		BoxCollider boxCollider = grayLayer.GetComponent<Collider>() as BoxCollider;
		boxCollider.size = grayLayer.transform.localScale;
		boxCollider.enabled = true;
		this.texture = grayLayer.GetComponent<UITexture>();
		this.texture.enabled = true;
		grayLayer.transform.localScale = new Vector3((float)Screen.width * this.sizeRatio, (float)Screen.height * this.sizeRatio, 1f);
		Color color = this.texture.color;
		color.a = 0.785f;
		TweenColor.Begin(grayLayer, this.fadeInOutTime, color);
		Window.transform.localScale = 0.01f * Vector3.one;
		TweenScale.Begin(Window, this.showAlertWindowTime, Vector3.one);
	}

	private void FadeOut(GameObject grayLayer)
	{
		this.searchWindow.SetActive(false);
	}
}
