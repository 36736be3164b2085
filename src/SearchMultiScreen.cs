/*
 * Lays out a row on Start from the width of the object named _SearchBG. The collider is that width
 * minus 90, the background that width minus 60 and 130 high, and the other parts are placed from
 * it.
 */
using UnityEngine;

public class SearchMultiScreen : MonoBehaviour {
    public GameObject NEW;
    public GameObject Background;
    public GameObject UserGroup;
    public GameObject Button;

    void Start () {
        GameObject background = GameObject.Find("_SearchBG");

        this.gameObject.GetComponent<BoxCollider>().size = new Vector3(((UISprite)background.GetComponent<UISprite>()).width - 90, 130, 1);

        ((UISprite)Background.GetComponent<UISprite>()).width = (int)(((UISprite)background.GetComponent<UISprite>()).width - 60);
        ((UISprite)Background.GetComponent<UISprite>()).height = 130;

        Vector3 bgSize = new Vector3(((UISprite)background.GetComponent<UISprite>()).width - 60, 130, 1);

        // For example, a _SearchBG 700 wide gives bgSize.x 640, so UserGroup sits at x -240 and
        // its label is 390 wide.
        UserGroup.transform.localPosition = new Vector3(-bgSize.x / 2 + 80, 125, 0);
        ((UILabel)UserGroup.transform.Find("MsgLabel").GetComponent<UILabel>()).width = (int)(bgSize.x - 250);

        if (Button != null)
        {
            Button.transform.localPosition = new Vector3(bgSize.x / 2 - 70, 125, -1);
        }

        if (NEW != null)
        {
            NEW.transform.localPosition = new Vector3(bgSize.x / 2 - 40, 125, -1);
        }

	}
	
}
