/*
 * Lays out the second speech panel like the first but without a character: the box spans the
 * camera view with a 20 margin per side, the label sits 40 in from its left edge, and Next flashes
 * magenta and white.
 */
using System.Collections;

using UnityEngine;

public class SpeedVocaTutorialMent02 : MonoBehaviour {
    void Start() {
        Camera cam = GameObject.Find("SpeedVocaRoot").GetComponent<SpeedVocaScreenSetting>().MainCamera;
        GameObject mentBG = transform.Find("Ment").transform.Find("MentBG").gameObject;
        GameObject Next = transform.Find("Ment").transform.Find("Next").gameObject;
        GameObject mentLabel = transform.Find("Ment").transform.Find("Mentlabel").gameObject;

        mentBG.transform.localPosition = new Vector3(-cam.orthographicSize * Screen.width / 2 + 20, 90f, -2f);
        mentBG.GetComponent<UISprite>().width = (int)(cam.orthographicSize * Screen.width - 40f);
        mentBG.GetComponent<UISprite>().height = 180;
        mentLabel.transform.localPosition = new Vector3(mentBG.transform.localPosition.x + 40f, mentBG.GetComponent<UISprite>().height / 2 + 50f, -5f);
        // The label width comes from the view width rather than the box: for orthographicSize
        // times Screen.width of 1280 the box is 1240 wide and the label 1030.
        mentLabel.GetComponent<UILabel>().width = (int)(cam.orthographicSize * Screen.width - 250f);
        Next.transform.localPosition = new Vector3(mentBG.transform.localPosition.x + mentBG.GetComponent<UISprite>().width - 106f, mentBG.transform.localPosition.y, -2.5f);

        StartCoroutine(EffectButton());
    }

    private IEnumerator EffectButton() {
        // Alternates the Next button's colour every 0.4 s until the coroutine stops.
        GameObject nextBTn = transform.Find("Ment").transform.Find("Next").gameObject;

        while (true) {
            TweenColor.Begin(nextBTn, 0.4f, Color.magenta);
            yield return new WaitForSeconds(0.4f);
            TweenColor.Begin(nextBTn, 0.4f, Color.white);
            yield return new WaitForSeconds(0.4f);
        }
    }
}
