/*
 * Sizes and places the right panel of the quick-match screen once at start: its width is the
 * screen width times the orthographic size minus the left panel's width and the margin, and each
 * inner sprite, label and button is sized or placed from that width.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using ArabicSupport;

public class QuickMatch : MonoBehaviour {
	public Camera orthCamera;
	public UISprite leftBg;
	public UISprite rightBg;
	public UISprite rightBgWire;
	public UISprite rightHead;
	public UISprite rightMid;
	public UISprite rightPartition;
	public UILabel rightGoodName;
	public UILabel rightSelectGood;
	public GameObject qmBtn;
	public GameObject bookEduList;
	public GameObject selectBook;
	float margin;
	// Use this for initialization
	void Start () {
		Vector3 scale = rightBg.transform.localScale;
		margin = -4f;
		rightBg.transform.localScale = new Vector3(scale.x, scale.y, scale.z);
		// The margin is -4, so subtracting it adds 4: with Screen.width 1280, orthographicSize 1
		// and a 300-wide left panel the width is 1280 - 300 + 4 = 984.
		rightBg.GetComponent<UISprite> ().width = (int)(Screen.width*orthCamera.orthographicSize - leftBg.GetComponent<UISprite>().width - margin);

		rightBgWire.transform.localScale = new Vector3 (rightBgWire.transform.localScale.x, rightBgWire.transform.localScale.y, rightBgWire.transform.localScale.z);
		// The wire and middle strips are inset 44 and 42 from the panel width.
		rightBgWire.GetComponent<UISprite> ().width = rightBg.GetComponent<UISprite> ().width - 44;

		rightMid.transform.localScale = new Vector3 (rightMid.transform.localScale.x, rightMid.transform.localScale.y, rightMid.transform.localScale.z);
		rightMid.GetComponent<UISprite> ().width = rightBg.GetComponent<UISprite> ().width - 42;
		rightMid.transform.localPosition = new Vector3 (rightMid.transform.localPosition.x+3f, rightMid.transform.localPosition.y, rightMid.transform.localPosition.z);

		rightSelectGood.width = rightBg.GetComponent<UISprite> ().width - 30 - 200;
		// X offsets grow from -width, so these items keep fixed distances from the panel's left
		// edge: the select label at -width + 203, the partition at -width + 179 and selectBook at
		// -width + 96.
		rightSelectGood.transform.localPosition = new Vector3 (-rightBg.GetComponent<UISprite> ().width + 96+75+10+22, rightSelectGood.transform.localPosition.y, rightSelectGood.transform.localPosition.z);

		rightPartition.transform.localPosition = new Vector3 (-rightBg.GetComponent<UISprite> ().width + 96+75+8, rightPartition.transform.localPosition.y, rightPartition.transform.localPosition.z);

		rightGoodName.transform.localPosition = new Vector3 (rightPartition.transform.localPosition.x+120f, rightGoodName.transform.localPosition.y, rightGoodName.transform.localPosition.z);

		bookEduList.transform.localPosition = new Vector3(rightPartition.transform.localPosition.x+20, bookEduList.transform.localPosition.y, qmBtn.transform.localPosition.z);
		// The button is placed half the panel width left of this object's x.
		qmBtn.transform.localPosition = new Vector3(transform.localPosition.x-rightBg.GetComponent<UISprite>().width * 0.5f, qmBtn.transform.localPosition.y, qmBtn.transform.localPosition.z);

		selectBook.transform.localPosition = new Vector3 (-rightBg.GetComponent<UISprite> ().width + 96, selectBook.transform.localPosition.y, selectBook.transform.localPosition.z);
    }
}
