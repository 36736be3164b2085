/*
 * Sizes and places the tutorial speech panel, its character, text label and skip/next buttons once
 * at Start, using a panel width taken from the camera's orthographic size times the screen width.
 */
using UnityEngine;

public class SM_Tutorial1 : MonoBehaviour
{
    public Camera camera;
    public UISprite mentBG;
    public UISprite mentCharacter;
    public UILabel mentLabel;
    public GameObject btnSkip;
    public GameObject btnNext;

    void Start()
    {
        float nMentBGX = camera.orthographicSize * Screen.width - 220;
        // Because -(o·W)/2 + 110 equals -nMentBGX/2, this puts the panel's x at minus half its
        // width; with o·W = 1280 both give -530.
        mentBG.transform.localPosition = new Vector3(-camera.orthographicSize * Screen.width/2 + 110, mentBG.transform.localPosition.y, 0);

        // Resets the x scale to 1 so the width set below is not multiplied by it.
        mentBG.transform.localScale = new Vector3(1, mentBG.transform.localScale.y, 1);
        mentBG.GetComponent<UISprite>().width = (int)nMentBGX;

        mentCharacter.transform.localPosition = new Vector3(mentBG.transform.localPosition.x, mentCharacter.transform.localPosition.y, mentCharacter.transform.localPosition.z);

        mentLabel.transform.localPosition = new Vector3(mentBG.transform.localPosition.x+270, mentLabel.transform.localPosition.y, mentLabel.transform.localPosition.z);
        mentLabel.width = (int) (nMentBGX - 300);

        btnSkip.transform.localPosition = new Vector3(-nMentBGX * 0.5f + 70, -248 , btnSkip.transform.localPosition.z);
        btnNext.transform.localPosition = new Vector3(nMentBGX * 0.5f - 53, -248, btnNext.transform.localPosition.z);
    }
}
