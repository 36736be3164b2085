/*
 * Lays out the tutorial speech panel, character, label and skip/next buttons once at Start, scaled
 * to 97% of the camera's orthographic size times the screen width.
 */
using UnityEngine;

public class SM_Tutorial7 : MonoBehaviour
{
    public Camera camera;
    public UISprite mentBG;
    public UISprite mentCharacter;
    public UILabel mentLabel;
    public GameObject btnSkip;
    public GameObject btnNext;


    void Start()
    {

        // Example: o·W = 1500 gives 1455, so the panel x is -727.5 and the label width is 1455 -
        // 430 = 1025.
        float nMentBGX = camera.orthographicSize * Screen.width * 0.97f;
        mentBG.transform.localPosition = new Vector3(-(nMentBGX * 0.5f), mentBG.transform.localPosition.y, 0);
        mentBG.GetComponent<UISprite>().width = (int)nMentBGX;

        mentCharacter.transform.localPosition = new Vector3(mentBG.transform.localPosition.x, mentCharacter.transform.localPosition.y, mentCharacter.transform.localPosition.z);
        // The label starts 270 past the panel's x, which the character shares; both buttons are
        // 100 in from the right end, skip at y 285 and next at -270.
        mentLabel.transform.localPosition = new Vector3(mentBG.transform.localPosition.x + 270, mentLabel.transform.localPosition.y, mentLabel.transform.localPosition.z);
        mentLabel.width = (int)(nMentBGX - 430);

        btnSkip.transform.localPosition = new Vector3(nMentBGX * 0.5f - 100, 285, btnSkip.transform.localPosition.z);
        btnNext.transform.localPosition = new Vector3(nMentBGX * 0.5f - 100, -270, btnNext.transform.localPosition.z);    }
}
