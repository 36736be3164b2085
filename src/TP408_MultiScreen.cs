/*
 * Resizes the right background when the screen starts and then repositions the elements that
 * depend on its width. The new width is Screen.width times the camera's orthographic size, minus
 * the left background's width, plus 14. For example, a width of 1280, a size of 1 and a left width
 * of 400 give 894. The clear image then sits at -894 + 60 = -834 and the label at -734. The left
 * arrow is placed from the same width, the right arrow is placed relative to RightGameObject
 * alone, and sendPosition is then sent so the study list's scroll origin is recorded after this
 * layout.
 */
using UnityEngine;

public class TP408_MultiScreen : MonoBehaviour {

	public Camera orthCamera;
	public GameObject RightGameObject;
	public GameObject topLeftClearImg;
	public UISprite leftBg;
	public UISprite rightBg;
	public GameObject serviceLebel;
    public GameObject studyButton;
    public GameObject rightMiddleCenter;

    public GameObject leftArrowBtn;
    public GameObject rightArrowBtn;

	void Start () {
		Vector3 prevRightBgScale = rightBg.transform.localScale;
		
		float prevMarginValue = -14.0f;
		float width = (float)Screen.width * orthCamera.orthographicSize;
		float leftBgPrevWidth = ((float)leftBg.GetComponent<UISprite>().width);
		
		rightBg.transform.localScale = new Vector3(prevRightBgScale.x, prevRightBgScale.y, prevRightBgScale.z);
		rightBg.GetComponent<UISprite>().width = (int)(width - leftBgPrevWidth - prevMarginValue);
		
		Vector3 rightBgScale = new Vector3((float)rightBg.GetComponent<UISprite>().width, 1, 1);
		
		topLeftClearImg.transform.localPosition = new Vector3(-(rightBgScale.x) + 60, topLeftClearImg.transform.localPosition.y, 0);
		serviceLebel.transform.localPosition = new Vector3(-(rightBgScale.x) + 160, serviceLebel.transform.localPosition.y, 0);

        //화살표  위치 재설정
        leftArrowBtn.transform.localPosition = new Vector3(-rightBgScale.x + RightGameObject.transform.localPosition.x + 70, leftArrowBtn.transform.localPosition.y, -1);
        rightArrowBtn.transform.localPosition = new Vector3(RightGameObject.transform.localPosition.x - 70, rightArrowBtn.transform.localPosition.y, -1);

        GameObject educationClear = GameObject.Find("UIRootEducationClear");
        if(educationClear != null)
        {
            educationClear.SendMessage("sendPosition");
        }
    }
}
