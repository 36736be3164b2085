/*
 * Lays out the first tutorial dialog from its own camera's width and blinks its Next button. The
 * background is inset 110 on each side. The skip and next buttons sit at y = -248, 75 in from the
 * background's left edge and 55 in from its right edge.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 튜토리얼 첫번째 스텝(CAT 첫걸음 부분)
/// </summary>
public class ListeningTutoStepFirst : MonoBehaviour
{
    public Camera OthoroCamera;

    public GameObject MentBG;
    public GameObject MentCharactor;
    public GameObject BtnSkip;
    public GameObject BtnNext;
    public GameObject MentLabel;

    private void Start()
    {
        // With orthographicSize * Screen.width = 1280, MentBG sits at x = -530 with width 1060.
        // BtnSkip then lands at -455 and BtnNext at 475.
        MentBG.transform.localPosition = new Vector3(-OthoroCamera.orthographicSize * Screen.width / 2 + 110, -66, 1);
        MentBG.GetComponent<UISprite>().width = (int)(OthoroCamera.orthographicSize * Screen.width - 220);
        MentBG.GetComponent<UISprite>().height = 180;

        MentCharactor.transform.localPosition = new Vector3(MentBG.transform.localPosition.x, -28, 0);

        BtnSkip.transform.localPosition = new Vector3(MentBG.transform.localPosition.x + 75, -248, 0);
        BtnNext.transform.localPosition = new Vector3(MentBG.transform.localPosition.x + MentBG.GetComponent<UISprite>().width - 55, -248, 0);

        MentLabel.transform.localPosition = new Vector3(MentCharactor.transform.localPosition.x + MentCharactor.GetComponent<UISprite>().width + 20, -10, 0);
        // The label takes the width the character leaves: with a 200-wide character, 1060 - 200 -
        // 50 = 810.
        MentLabel.GetComponent<UILabel>().width = (int)(MentBG.GetComponent<UISprite>().width - MentCharactor.GetComponent<UISprite>().width - 50);

        StartCoroutine(EffectButton());
    }

    /// <summary>
    /// Flips BtnNext between magenta and white every 0.4 s until the object is disabled.
    /// </summary>
    IEnumerator EffectButton()
    {
        while (true)
        {
            TweenColor.Begin(BtnNext, .4f, Color.magenta);
            yield return new WaitForSeconds(.4f);
            TweenColor.Begin(BtnNext, .4f, Color.white);
            yield return new WaitForSeconds(.4f);
        }
    }
}
