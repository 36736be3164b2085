/*
 * Lays out a notice row at Start, using the width of the scene object named _BG. The background is
 * 55 narrower than _BG and the collider 80 narrower, and each child sits at a fixed offset from
 * the background's left edge. For a _BG width of 700, the background is 645 wide, the title is 415
 * wide and the photo sits at x -262.5.
 */
using UnityEngine;

public class NoticeListItemMultiScreen : MonoBehaviour {

	public GameObject Background;
	public GameObject Photo;
	public GameObject Title;
	public GameObject DateLabel;
	public GameObject Date;
	public GameObject Split;
	public GameObject MemberType;
	public GameObject Writer;
	public GameObject NewIcon;

	void Start () {
		// Only the first object named _BG is used, so every row takes its width from it.
		GameObject bgobj = GameObject.Find ("_BG");
		
		gameObject.GetComponent<BoxCollider> ().size = new Vector3 (bgobj.GetComponent<UISprite> ().width-80, 130, 1);

		Background.GetComponent<UISprite> ().width = (int)(bgobj.GetComponent<UISprite> ().width - 55);
		Background.GetComponent<UISprite> ().height = 120;
		
		float size_x = Background.GetComponent<UISprite> ().width;
		float size_y = Background.GetComponent<UISprite> ().height;
		
		Vector3 vec3 = new Vector3 (size_x, size_y, 1);
		
		// -vec3.x / 2 is the background's left edge, and each child is placed a fixed distance to
		// its right.
		Photo.transform.localPosition = new Vector3 (-vec3.x / 2+60, 0, 0);
		Title.transform.localPosition = new Vector3 (-vec3.x / 2+118, 13, -2);
		
		Title.GetComponent<UILabel> ().width = (int)(Background.GetComponent<UISprite> ().width - 230);
		
		DateLabel.transform.localPosition = new Vector3 (-vec3.x / 2+118, -17, -2);
		Date.transform.localPosition = new Vector3 (-vec3.x / 2+180, -17, -2);
		
		Split.transform.localPosition = new Vector3 (-vec3.x / 2+306, -17, -2);
		MemberType.transform.localPosition = new Vector3 (-vec3.x / 2+325, -17, -2);
		Writer.transform.localPosition = new Vector3 (-vec3.x / 2+335, -17, -2);
		
		// The new icon is anchored 50 inside the right edge instead.
		NewIcon.transform.localPosition = new Vector3(vec3.x/2-50,0.5f,0);
	}
}
