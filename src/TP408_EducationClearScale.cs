/*
 * Holds inspector references to the camera, background sprites, header sprites, label and
 * study-list objects, but its empty Start applies no scaling to them.
 */
using UnityEngine;

public class TP408_EducationClearScale : MonoBehaviour {
	
	public Camera orthCamera;
	public UISprite leftBg;
	public UISprite rightBg;
    public UISprite rightHead;
    public UISprite rightMid;
    public UISprite rightMid2;
    public UILabel rightHeadLabel;
    public GameObject bookEduList;
    public GameObject rightObject;

	float margin;
	
	// Use this for initialization
	void Start () {
    }
}
