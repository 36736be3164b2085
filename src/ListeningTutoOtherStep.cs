/*
 * Lays out a dialog step that shows a character, sized from the camera held by the
 * ListeningTutoManager on the object named Root. It then blinks its Next button. The background
 * spans the width less 20 on each side, and the character sits at the background's left edge. The
 * label starts 20 past the character, and Next sits 106 in from the background's right edge.
 */
using System.Collections;
using UnityEngine;

/// <summary>
///  튜토리얼 캐릭터가 들어가는 스텝
/// </summary>
public class ListeningTutoOtherStep : MonoBehaviour
{
    private void Start()
    {
        Camera OrthoCamera = GameObject.Find("Root").GetComponent<ListeningTutoManager>().OrthoCamera;

        GameObject MentBG = this.transform.Find("Ment").transform.Find("MentBG").gameObject;
        GameObject MentCharacter = this.transform.Find("Ment").transform.Find("MentCharacter").gameObject;
        GameObject Next   = this.transform.Find("Ment").transform.Find("Next").gameObject;
        GameObject Mentlabel = this.transform.Find("Ment").transform.Find("Mentlabel").gameObject;

        MentBG.transform.localPosition = new Vector3(-OrthoCamera.orthographicSize * Screen.width / 2 + 20, 90, 1);
        MentBG.GetComponent<UISprite>().width = (int)(OrthoCamera.orthographicSize * Screen.width - 40);
        MentBG.GetComponent<UISprite>().height = 180;

        MentCharacter.transform.localPosition = new Vector3(MentBG.transform.localPosition.x, 128, 0);

        Next.transform.localPosition = new Vector3(MentBG.transform.localPosition.x + MentBG.GetComponent<UISprite>().width - 106, MentBG.transform.localPosition.y, -3);
        Mentlabel.transform.localPosition = new Vector3(MentCharacter.transform.localPosition.x + MentCharacter.GetComponent<UISprite>().width + 20, (MentBG.GetComponent<UISprite>().height / 2) + 50, 0);
        // The label's width is the background width minus the character width minus 180. With a
        // screen width of 1280 and a 200-wide character, that gives 1240 - 200 - 180 = 860.
        Mentlabel.GetComponent<UILabel>().width = (int)(MentBG.GetComponent<UISprite>().width - MentCharacter.GetComponent<UISprite>().width - 50 - 130);

        StartCoroutine(EffectButton());
    }

    /// <summary>
    /// Runs forever, flipping Next between magenta and white every 0.4 s.
    /// </summary>
    IEnumerator EffectButton()
    {
        GameObject Next = this.transform.Find("Ment").transform.Find("Next").gameObject;

        while (true)
        {
            TweenColor.Begin(Next, .4f, Color.magenta);
            yield return new WaitForSeconds(.4f);
            TweenColor.Begin(Next, .4f, Color.white);
            yield return new WaitForSeconds(.4f);
        }
    }
}
