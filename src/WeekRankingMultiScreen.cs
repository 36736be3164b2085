/*
 * On Start, sizes and places one ranking row from the width of the scene object named "_ScrollBG".
 * The collider, the background, the main block and the score all follow that width, so the row
 * matches the scroll area.
 */
using UnityEngine;

public class WeekRankingMultiScreen : MonoBehaviour
{
    public GameObject Background;
    public UISprite bgSprite;
    public GameObject MainObject;
    public GameObject Score;
    // Use this for initialization
    void Start()
    {
        GameObject ScrollBG = GameObject.Find("_ScrollBG");

        gameObject.GetComponent<BoxCollider>().size = new Vector3 (ScrollBG.GetComponent<UISprite>().width - 90, 130, 1);

        bgSprite = gameObject.GetComponent<UISprite>();
        Background.GetComponent<UISprite>().width = ScrollBG.GetComponent<UISprite>().width - 80;
        Background.GetComponent<UISprite>().height = 120;

        // Example: a 700-wide scroll sprite gives a 620-wide background and a bgWH.x of 555. That
        // puts MainObject at x -157.5, makes AreaLabel 205 wide and puts Score at x 237.5.
        Vector3 bgWH = new Vector3 (Background.GetComponent<UISprite>().width - 65,
                                     Background.GetComponent<UISprite>().height,
                                     1);

        MainObject.transform.localPosition = new Vector3(-bgWH.x / 2 + 120, 0, 0);
        MainObject.transform.Find("AreaLabel").GetComponent<UILabel>().width = (int)bgWH.x - 350;

        Score.transform.localPosition = new Vector3 (bgWH.x / 2 - 40, 0, -2);
    }
}
