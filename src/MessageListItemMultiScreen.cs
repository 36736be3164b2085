/*
 * Sizes one message list row to the width of the "_BG" sprite when the row starts. It stretches
 * the collider, background and labels, and places the checkbox, main content, new icon and two
 * scroll anchors relative to the row's width; "_BG" must exist or Start throws.
 */
using UnityEngine;

public class MessageListItemMultiScreen : MonoBehaviour 
{
	
	public GameObject Background;
	public GameObject CheckBox;
	public GameObject MainObject;
	public GameObject TransformBase;
	public GameObject TransformMove;
    public GameObject NewIcon;
	
	// Use this for initialization
	void Start () {
			
		GameObject scroll = GameObject.Find("_BG");
		
		base.gameObject.GetComponent<BoxCollider>().size = new Vector3(scroll.GetComponent<UISprite>().width - 80, 130, 1);
		
		// 사이즈를 변경 시킨다.
		Background.GetComponent<UISprite>().width = (int)(scroll.GetComponent<UISprite>().width - 55);
		Background.GetComponent<UISprite>().height = (int)120;
		
		// Example with a "_BG" width of 1000: the collider becomes 920 by 130 and objectSize.x is
		// 945. The checkbox goes to x -417.5, the main object to 107.5, Title to width 695 and
		// Writer to 445. The new icon goes to 422.5, TransformBase to 107.5 and TransformMove to
		// 167.5.
		Vector3 objectSize = new Vector3(scroll.GetComponent<UISprite>().width - 55, 120, 1);
		
		CheckBox.transform.localPosition = new Vector3(-objectSize.x/2+55, 0, 0);
		MainObject.transform.localPosition = new Vector3(-objectSize.x/2+580, 0, 0);
		
		MainObject.transform.Find("Title").GetComponent<UILabel>().width = (int)(objectSize.x - 250);
		MainObject.transform.Find("Writer").GetComponent<UILabel>().width = (int)(objectSize.x - 500);
        NewIcon.transform.localPosition = new Vector3(objectSize.x/2-50, 0.5f, 0);
		// 스크롤을 위한 포지션 설정
		TransformBase.transform.localPosition = new Vector3(MainObject.transform.localPosition.x, 0, 0);	
		TransformMove.transform.localPosition = new Vector3(TransformBase.transform.localPosition.x + 60, 0, 0);	
	}
}
