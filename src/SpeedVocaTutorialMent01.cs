/*
 * Sizes the first tutorial speech panel under "Ment" to the width of the view of SpeedVocaRoot's
 * main camera, places the character, label and Next button from the box's position and size, then
 * keeps Next flashing between magenta and white.
 */
using System.Collections;

using UnityEngine;

public class SpeedVocaTutorialMent01 : MonoBehaviour {
    void Start() {
        Camera cam = GameObject.Find("SpeedVocaRoot").GetComponent<SpeedVocaScreenSetting>().MainCamera;
        GameObject mentBG = transform.Find("Ment").transform.Find("MentBG").gameObject;
        GameObject mentCharacter = transform.Find("Ment").transform.Find("MentCharacter").gameObject;
        GameObject Next = transform.Find("Ment").transform.Find("Next").gameObject;
        GameObject mentLabel = transform.Find("Ment").transform.Find("Mentlabel").gameObject;

        // The margin here is 20 per side: for orthographicSize times Screen.width of 1280 the box
        // is at x -620 with width 1240, and Next lands at x 514 at the box's height. The label
        // width leaves room for the character plus 180, and its y is 180 / 2 + 50 = 140.
        mentBG.transform.localPosition = new Vector3(-cam.orthographicSize * Screen.width / 2 + 20, 90f, 1f);
        mentBG.GetComponent<UISprite>().width = (int)(cam.orthographicSize * Screen.width - 40f);
        mentBG.GetComponent<UISprite>().height = 180;
        mentCharacter.transform.localPosition = new Vector3(mentBG.transform.localPosition.x, 128f, 0f);
        Next.transform.localPosition = new Vector3(mentBG.transform.localPosition.x + mentBG.GetComponent<UISprite>().width - 106f, mentBG.transform.localPosition.y, -3f);
        mentLabel.transform.localPosition = new Vector3(mentCharacter.transform.localPosition.x + mentCharacter.GetComponent<UISprite>().width + 20f, mentBG.GetComponent<UISprite>().height / 2 + 50f, 0f);
        mentLabel.GetComponent<UILabel>().width = (int)(mentBG.GetComponent<UISprite>().width - mentCharacter.GetComponent<UISprite>().width - 50f - 130f);

        StartCoroutine(EffectButton());
    }

    private IEnumerator EffectButton() {
        // Looks Next up again by path, then alternates its colour every 0.4 s until the coroutine
        // stops.
        GameObject nextBTn = transform.Find("Ment").transform.Find("Next").gameObject;

        while (true) {
            TweenColor.Begin(nextBTn, 0.4f, Color.magenta);
            yield return new WaitForSeconds(0.4f);
            TweenColor.Begin(nextBTn, 0.4f, Color.white);
            yield return new WaitForSeconds(0.4f);
        }
    }
}
