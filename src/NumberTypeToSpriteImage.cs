/*
 * Draws a number as a row of NGUI sprite children, one per character, loading a single prefab and
 * renaming its sprite for each digit or comma. The row is aligned either left or right from this
 * object's origin.
 */
using UnityEngine;

public class NumberTypeToSpriteImage : MonoBehaviour {
	
	private GameObject NumberPrefab;

	public string strSpriteName;
	public bool isAlignLeft;

	/// <summary>
	/// Each call adds new children and leaves any existing ones in place. The prefab is reloaded
	/// from Resources on each call.
	/// </summary>
	public void NumberToString(long number){
		NumberPrefab = Resources.Load ("Prefabs/numberToImage") as GameObject;
		float currPositionX =0;
		// The "#,##0" format groups by thousands, so 1234567 gives "1,234,567" and 0 gives "0". A
		// negative number adds a "-" character, which is looked up as strSpriteName + "-".
		char[] text =  number.ToString("#,##0").ToCharArray();
		if(isAlignLeft){
			for(int i=0; i<text.Length; i++){
                GameObject gb = NGUITools.AddChild(this.gameObject, NumberPrefab) as GameObject;
				if(text[i].ToString() == ","){
					// Digits use the sprites strSpriteName + "0" to "9", and a comma uses the
					// sprite numbered 10. The comma is nudged 4 units left and half its height
					// down so it sits low, between the digits.
					gb.GetComponent<UISprite>().spriteName = strSpriteName+"10";
					gb.GetComponent<UISprite>().MakePixelPerfect();
					gb.transform.localPosition = new Vector3(currPositionX-4,-gb.transform.localScale.y/2,0);
				} else {
					gb.GetComponent<UISprite>().spriteName = strSpriteName + text[i].ToString();
					gb.GetComponent<UISprite>().MakePixelPerfect();
					gb.transform.localPosition = new Vector3(currPositionX,0,0);
				}
				// The cursor advances by each glyph's own localScale.x after MakePixelPerfect, so
				// glyphs of different widths pack without gaps.
				currPositionX += gb.transform.localScale.x;
			}
		} else {
			// Right alignment walks the characters from last to first and places them at negative
			// x. The final digit sits at the origin and the number grows leftward. Here a comma is
			// shifted 7 units right instead of 4 units left.
			for(int i=text.Length-1; i>=0; i--){
                GameObject gb = NGUITools.AddChild(this.gameObject, NumberPrefab) as GameObject;
				if(text[i].ToString() == ","){
					gb.GetComponent<UISprite>().spriteName = strSpriteName+"10";
					gb.GetComponent<UISprite>().MakePixelPerfect();
					gb.transform.localPosition = new Vector3(-currPositionX+7,-gb.transform.localScale.y/2,0);
				} else {
					gb.GetComponent<UISprite>().spriteName = strSpriteName+text[i].ToString();
					gb.GetComponent<UISprite>().MakePixelPerfect();
					gb.transform.localPosition = new Vector3(-currPositionX,0,0);
				}
				currPositionX += gb.transform.localScale.x;
			}
		}
	}
}
