/*
 * Sizes the question sheet to the screen and publishes the game area that GameManager and
 * DiceController use. Multiplying by orthoCameraSize turns pixels into UI units, and dividing by
 * it turns them back. The sheet is the screen width minus the time gauge and two margins. The game
 * area is the screen minus the gauge strip and the sheet height.
 */
using UnityEngine;

public class QuestionSheet : MonoBehaviour {

	public Camera orthoCamera;
	private float orthoCameraSize;
	
	
	public float marginPixel = 3;
	public static float sheetWidth;
	
	public static float timeGaugeWidth = 73;
	private float questStartPos = 45;
	private float spriteBgBottomShadow = 13;
	
	public UILabel label_A;
	public UILabel label_Q;
	public UISprite spriteBgTop;
	public UISprite spriteBgBottom;
	
	public static Vector2 ignoredTouchArea;
	
	void Awake() {
		orthoCameraSize = orthoCamera.orthographicSize;
		
		transform.localPosition = new Vector3(
			timeGaugeWidth * 0.5f,
			orthoCameraSize * Screen.height * 0.5f,
			transform.localPosition.z );
		
		spriteBgTop.transform.localScale = new Vector3( 1, spriteBgTop.transform.localScale.y, 1 );
		spriteBgTop.GetComponent<UISprite>().width = (int)( orthoCameraSize * Screen.width - timeGaugeWidth - 2*marginPixel );
		

		spriteBgBottom.transform.localScale = new Vector3( 1, spriteBgBottom.transform.localScale.y, 1 );
		spriteBgBottom.GetComponent<UISprite>().width = (int)( orthoCameraSize * Screen.width - timeGaugeWidth - 2*marginPixel );
		
		sheetWidth = spriteBgBottom.GetComponent<UISprite>().width;
		
		label_A.width = (int)sheetWidth - 100;
		label_Q.transform.parent.localPosition = new Vector3( -spriteBgTop.GetComponent<UISprite>().width*0.5f + questStartPos, 0,
		                                                     label_Q.transform.parent.localPosition.z );
		
		int top = spriteBgTop.GetComponent<UISprite>().height;
		int bottom = spriteBgBottom.GetComponent<UISprite>().height;
		GameManager.gameAreaWidth = Screen.width - timeGaugeWidth/orthoCameraSize;
		// The sheet height is the top and bottom sprites less the bottom shadow, so heights of 60
		// and 40 remove 87 UI units.
		GameManager.gameAreaHeight = Screen.height - (top + bottom - spriteBgBottomShadow)/orthoCameraSize;
		


		GameManager.gameAreaCenter = new Vector2( timeGaugeWidth / orthoCameraSize*0.5f, -(top + bottom - spriteBgBottomShadow)/orthoCameraSize*0.5f );
		
		// x is the gauge strip's width in pixels and y is the sheet's lower edge; DiceController
		// ignores double taps left of x or above y.
		ignoredTouchArea = new Vector2( timeGaugeWidth/orthoCameraSize, Screen.height - (top + bottom - spriteBgBottomShadow)/orthoCameraSize );
	}
}
