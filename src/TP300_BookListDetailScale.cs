/*
 * Sizes the right-hand detail panel once at Start: the background fills the screen width minus the
 * left panel and a 6-unit margin. The header, middle strips and header label are narrowed from
 * that width, and the goods-name label is placed from the panel's left edge.
 */
using UnityEngine;

public class TP300_BookListDetailScale : MonoBehaviour {
    
	public Camera orthCamera;
    
	public UISprite leftBg;
    public UISprite rightBg;
    public UISprite rightHead;
    public UISprite rightMid;
    public UISprite rightMid2;
	public UILabel rightHeadLabel;

	public GameObject bookEduList;
	public GameObject rightObject;

	public GameObject TP300_DetailButtons;

	private float margin;

    void Start () {

		Vector3 scale = rightBg.transform.localScale;

		margin = 6;

		rightBg.transform.localScale = new Vector3( scale.x , scale.y , scale.z);
	
		// 전체 넓이에서  렌트뷰 넓이를 제외한 사이즈로 박스 사이즈 조정
		rightBg.GetComponent<UISprite> ().width = (int)(Screen.width * this.orthCamera.orthographicSize - leftBg.GetComponent<UISprite> ().width - margin);
  
        // With a screen width of 1280, orthographicSize 1 and leftBg width 400, rightBg is 874.
        // The head is then 872, both mids 834 and the label 792.
        rightHead.GetComponent<UISprite>().width = rightBg.GetComponent<UISprite>().width - 2;
        rightMid.GetComponent<UISprite>().width = rightBg.GetComponent<UISprite>().width - 40;
        rightMid2.GetComponent<UISprite>().width = rightBg.GetComponent<UISprite>().width - 40;
		rightHeadLabel.width = rightHead.GetComponent<UISprite>().width - 80;

		GameObject obRight = GameObject.Find ("RightObject");
		Vector3 RightContents = obRight.transform.localPosition + obRight.transform.Find ("box_bg").transform.localPosition;

        
		//처음 만들었던 값;
		Vector3 localPos = TP300_DetailButtons.transform.localPosition;
		Vector3 goodsNamePos = TP300_DetailButtons.transform.Find ("txt_goods_name").transform.localPosition;

		TP300_DetailButtons.transform.localPosition = new Vector3 (localPos.x, localPos.y, localPos.z);
		// Places the name 200 units right of the panel's left edge: for width 874, x = -437 + 200
		// = -237.
		TP300_DetailButtons.transform.Find("txt_goods_name").transform.localPosition = new Vector3(-rightBg.GetComponent<UISprite>().width / 2f + 200f, goodsNamePos.y, goodsNamePos.z);
	}
}
