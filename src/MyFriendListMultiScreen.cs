/*
 * Lays out one friend-list row to fit the width of the scene object "_ScrollBG"; every position is
 * derived from that width once, in Start.
 */
using UnityEngine;

public class MyFriendListMultiScreen : MonoBehaviour
{
    public GameObject Background = null;
    public GameObject CheckBox = null;
    public GameObject MainObject = null;
    public GameObject TransformBase = null;
    public GameObject TransformMove = null;

    // Icon
    public GameObject MsgIcon = null;
    public GameObject DelIcon = null;
    public GameObject PlusIcon = null;
    public GameObject VsIcon = null;

    // Use this for initialization
    void Start()
    {
        GameObject scrollBg = GameObject.Find("_ScrollBG");

        this.gameObject.GetComponent<BoxCollider>().size = new Vector3(scrollBg.GetComponent<UISprite>().width - 70, 120, 1);
        // Background must be resized before its width is read below, since everything else is
        // measured from it.
        Background.GetComponent<UISprite>().width = (scrollBg.GetComponent<UISprite>().width - 55);

        int backwidth = this.Background.GetComponent<UISprite>().width;

        // Example: a scroll width of 600 gives backwidth 545, so the checkbox sits at -272.5 + 55
        // = -217.5 and the main object at -305.5.
        this.CheckBox.transform.localPosition = new Vector3(((backwidth / -2f) + 55), 0, 0);
        this.MainObject.transform.localPosition = new Vector3(((backwidth / -2f) - 33), 5, 0);

        this.MainObject.transform.Find("NameLabel").transform.localPosition = new Vector3(150, 8, -2);
        this.MainObject.transform.Find("MsgLabel").transform.localPosition = new Vector3(150, -24, -2);
        this.MainObject.transform.Find("MsgLabel").GetComponent<UILabel>().width = (int)(backwidth - 250);
        this.MainObject.transform.Find("AreaLabel").GetComponent<UILabel>().width = (int)(backwidth - 350);



        // All four icons share one spot, 65 units in from the right edge (207.5 for width 545).
        this.MsgIcon.transform.localPosition = new Vector3((backwidth / 2f) - 65, 0, 0);
        this.DelIcon.transform.localPosition = new Vector3((backwidth / 2f) - 65, 0, 0);
        this.PlusIcon.transform.localPosition = new Vector3((backwidth / 2f) - 65, 0, 0);
        this.VsIcon.transform.localPosition = new Vector3((backwidth / 2f) - 65, 0, 0);

        this.TransformBase.transform.localPosition = new Vector3(this.MainObject.transform.localPosition.x, this.MainObject.transform.localPosition.y, 0);

        // TransformMove is TransformBase shifted 60 units right, and both sit at the main object's
        // height.
        this.TransformMove.transform.localPosition = new Vector3(this.TransformBase.transform.localPosition.x + 60, this.MainObject.transform.localPosition.y, 0);
    }
}
