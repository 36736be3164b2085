/*
 * Lays out a dialog step without a character to fit the screen width, then blinks its Next button.
 * It reads the camera from the ListeningTutoManager on the object named Root.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 튜토리얼 캐릭터가 들어가지 않는 스텝
/// </summary>
public class ListeningTutoNonCharactorStep : MonoBehaviour
{
    private void Start()
    {
        Camera OrthoCamera = GameObject.Find("Root").GetComponent<ListeningTutoManager>().OrthoCamera;

        GameObject MentBG = this.transform.Find("Ment").transform.Find("MentBG").gameObject;
        GameObject Next   = this.transform.Find("Ment").transform.Find("Next").gameObject;
        GameObject Mentlabel = this.transform.Find("Ment").transform.Find("Mentlabel").gameObject;

        // With orthographicSize * Screen.width = 1280, MentBG sits at x = -620 with width 1240.
        // The label sits at x = -580 and y = 180 / 2 + 50 = 140. Next sits at x = 514, on the
        // background's y of 90.
        MentBG.transform.localPosition = new Vector3(-OrthoCamera.orthographicSize * Screen.width / 2 + 20, 90, -2);
        MentBG.GetComponent<UISprite>().width = (int)(OrthoCamera.orthographicSize * Screen.width - 40);
        MentBG.GetComponent<UISprite>().height = 180;

        Mentlabel.transform.localPosition = new Vector3(MentBG.transform.localPosition.x + 40, (MentBG.GetComponent<UISprite>().height / 2) + 50, -5);
        Mentlabel.GetComponent<UILabel>().lineWidth = (int)(OrthoCamera.orthographicSize * Screen.width - 250);

        Next.transform.localPosition = new Vector3(MentBG.transform.localPosition.x + MentBG.GetComponent<UISprite>().width - 106, MentBG.transform.localPosition.y, -2.5f);

        StartCoroutine(EffectButton());
    }

    /// <summary>
    /// Alternates Next between magenta and white every 0.4 s for as long as the object stays
    /// active.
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
