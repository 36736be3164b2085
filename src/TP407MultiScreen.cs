/*
 * At start, stretches the right background to fill the width the left background leaves. It then
 * places the header images, arrow, line and arrow buttons relative to that width.
 * UIRootChapterClear is sent sendPosition only after this layout is done.
 */
using UnityEngine;

public class TP407MultiScreen : MonoBehaviour
{
	public Camera orthCamera;
	public GameObject RightGameObject;
	public UISprite leftBg;
	public UISprite rightBg;
	public GameObject topClearImg;
	public GameObject chapterLabelImg;
	public GameObject Score;
	public GameObject arrow;
	public UISprite _line;
	public GameObject StudyButton;

	public GameObject leftArrowBtn;

	public GameObject rightArrowBtn;

	void Start ()
	{
		Vector3 localBg2 = rightBg.transform.localScale;	
		float mleft = -14;
		float totalWidth = (float)Screen.width*orthCamera.orthographicSize;
		float leftWidth = leftBg.GetComponent<UISprite>().width;

		rightBg.transform.localScale = new Vector3(localBg2.x, localBg2.y, localBg2.z);
		rightBg.GetComponent<UISprite>().width = (int)(totalWidth - leftWidth - mleft);
		
		Vector3 localBg = new Vector3(rightBg.GetComponent<UISprite>().width,localBg2.y,localBg2.z);

		topClearImg.transform.localPosition = new Vector3(-localBg.x + 60, topClearImg.transform.localPosition.y);
		chapterLabelImg.transform.localPosition = new Vector3(-localBg.x + 160, chapterLabelImg.transform.localPosition.y);
		arrow.transform.localPosition = new Vector3 (-localBg.x / 2, arrow.transform.localPosition.y);
		Score.transform.localPosition = new Vector3((totalWidth*0.5f)-50, Score.transform.localPosition.y, -1);
		_line.GetComponent<UISprite> ().width = (int)(localBg.x - 55);
		_line.GetComponent<UISprite> ().height = 4;

		_line.transform.localPosition = new Vector3(RightGameObject.transform.localPosition.x - 26, _line.transform.localPosition.y);

		leftArrowBtn.transform.localPosition = new Vector3(-localBg.x + RightGameObject.transform.localPosition.x + 70, leftArrowBtn.transform.localPosition.y, -1);
		rightArrowBtn.transform.localPosition = new Vector3(RightGameObject.transform.localPosition.x - 70, rightArrowBtn.transform.localPosition.y, -1);

		GameObject go = GameObject.Find("UIRootChapterClear");
		if(go != null)
			go.SendMessage("sendPosition");
	}
}
