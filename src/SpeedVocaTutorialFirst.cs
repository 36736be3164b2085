/*
 * Lays out the tutorial's first message box from the camera's orthographicSize times Screen.width,
 * placing the character, label and Skip and Next buttons relative to the box, then pulses Next
 * between magenta and white.
 */
using System.Collections;

using UnityEngine;

public class SpeedVocaTutorialFirst : MonoBehaviour {
    public Camera OthoroCamera;
    public GameObject MentBG;
    public GameObject MentCharactor;
    public GameObject MentLabel;
    public GameObject BtnSkip;
    public GameObject BtnNext;

    /// <summary>
    /// With S as orthographicSize times Screen.width, the box gets a 110 margin on each side: for S
    /// of 1280 it sits at x -530 with width 1060, Skip lands at x -455 and Next at x 475, and the
    /// label starts 20 past the character sprite's width.
    /// </summary>
    void Start() {
        MentBG.transform.localPosition = new Vector3(-OthoroCamera.orthographicSize * Screen.width / 2 + 110f, -66, 1f);
        MentBG.GetComponent<UISprite>().width = (int)(OthoroCamera.orthographicSize * Screen.width - 220f);
        MentBG.GetComponent<UISprite>().height = 180;
        MentCharactor.transform.localPosition = new Vector3(MentBG.transform.localPosition.x, -28, 0f);
        BtnSkip.transform.localPosition = new Vector3(MentBG.transform.localPosition.x + 75f, -248f, 0f);
        BtnNext.transform.localPosition = new Vector3(MentBG.transform.localPosition.x + MentBG.GetComponent<UISprite>().width - 55f, -248f, 0f);
        MentLabel.transform.localPosition = new Vector3(MentCharactor.transform.localPosition.x + MentCharactor.GetComponent<UISprite>().width + 20f, -10f, 0f);
        MentLabel.GetComponent<UILabel>().width = (int)(MentBG.GetComponent<UISprite>().width - MentCharactor.GetComponent<UISprite>().width - 50f);

        StartCoroutine(EffectButton());
    }

    /// <summary>
    /// Alternates colour every 0.4 s for as long as the coroutine lives.
    /// </summary>
    private IEnumerator EffectButton() {
        while (true) {
            TweenColor.Begin(BtnNext, 0.4f, Color.magenta);
            yield return new WaitForSeconds(0.4f);
            TweenColor.Begin(BtnNext, 0.4f, Color.white);
            yield return new WaitForSeconds(0.4f);
        }
    }
}
