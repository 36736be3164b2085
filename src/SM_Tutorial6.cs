/*
 * Lays out a character-less tutorial panel, its label and the skip/next buttons once at Start,
 * scaled to 97% of orthographic size times screen width.
 */
using UnityEngine;

public class SM_Tutorial6 : MonoBehaviour
{
    public Camera camera;
    public UISprite mentBG;
    public UILabel mentLabel;
    public GameObject btnSkip;
    public GameObject btnNext;


    void Start()
    {
        float nMentBGX = camera.orthographicSize * Screen.width * 0.97f;
        mentBG.transform.localPosition = new Vector3(-(nMentBGX * 0.5f), mentBG.transform.localPosition.y, 0);
        mentBG.GetComponent<UISprite>().width = (int)nMentBGX;

        // The label starts 40 past the panel's x; o·W = 1280 gives a panel of 1241.6 and a label
        // width of 1031 after truncation.
        mentLabel.transform.localPosition = new Vector3(mentBG.transform.localPosition.x + 40, mentLabel.transform.localPosition.y, mentLabel.transform.localPosition.z);
        mentLabel.width = (int)(nMentBGX - 210);

        btnSkip.transform.localPosition = new Vector3(nMentBGX * 0.5f - 100, 285, btnSkip.transform.localPosition.z);
        btnNext.transform.localPosition = new Vector3(nMentBGX * 0.5f - 100, -270, btnNext.transform.localPosition.z);    }
}
