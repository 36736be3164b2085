/*
 * Lays out a battle ranking row from the "_ScrollBG" width in the same way as the plain row. Only
 * the Score position differs: it sits 145 in from the right half-width and 4.5 higher.
 */
using UnityEngine;

public class WeekRankingMultiScreenBattle : MonoBehaviour
{
    public GameObject Background;
    public GameObject MainObject;
    public GameObject Score;
    // Use this for initialization
    void Start()
    {
        GameObject ScrollBG = GameObject.Find("_ScrollBG");
        gameObject.GetComponent<BoxCollider>().size = new Vector3(ScrollBG.GetComponent<UISprite>().width - 90, 130, 1);
        Background.GetComponent<UISprite>().width = ScrollBG.GetComponent<UISprite>().width - 80;
        Background.GetComponent<UISprite>().height = 120;
        Vector3 bgWH = new Vector3(Background.GetComponent<UISprite>().width - 65,
                                     Background.GetComponent<UISprite>().height,
                                     1);

        MainObject.transform.localPosition = new Vector3(-bgWH.x / 2 + 120, 0, 0);
        MainObject.transform.Find("AreaLabel").GetComponent<UILabel>().width = (int)bgWH.x - 350;
        // With a bgWH.x of 555 the score lands at x 132.5, well left of the plain row's 237.5,
        // which leaves room on the right side of the row.
        Score.transform.localPosition = new Vector3(bgWH.x / 2 - 145, 4.5f, -2);
    }
}
