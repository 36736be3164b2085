/*
 * Positions the top bar, top label and quiz picture from the screen width once at start.
 */
using UnityEngine;

public class SpeedVocaScreenSetting : MonoBehaviour
{
    public Camera MainCamera;
    public GameObject TopBG;
    public GameObject TopLabel;
    public GameObject WordCountGroup;
    public GameObject QuizPicture;

	// Use this for initialization
	void Start ()
    {
        // Example: a width of 1280 and an orthographic size of 1 give 1280, so the bar's parent
        // sits at x -540, the bar is 1160 wide and the label sits at x 540.
        float cameraSize = Screen.width * MainCamera.orthographicSize;
        TopBG.transform.parent.transform.localPosition = new Vector3(-cameraSize / 2+100, 360, 0);
        TopBG.transform.localScale = new Vector3(TopBG.transform.localScale.x, TopBG.transform.localScale.y, TopBG.transform.localScale.z);
        TopBG.GetComponent<UISprite>().width = (int)cameraSize - 120;
        TopLabel.transform.localPosition = new Vector3((cameraSize / 2)-100, TopLabel.transform.localPosition.y, TopLabel.transform.localPosition.z);
        TopLabel.GetComponent<UILabel>().width = 700;

        // The kid bomb type uses a fixed picture position; otherwise the picture sits 25 left of
        // half the width, which is 615 for the example above.
        if (ValueManager.getInstance.OnCompanyOption.getObject("speed_voca_bomb_type", "").ToString().Equals("kid"))
        {
            QuizPicture.transform.localPosition = new Vector3(113, 210, 0);
        }
        else
        {
            QuizPicture.transform.localPosition = new Vector3((cameraSize / 2) - 25, 210, 0);
        }
    }
}
