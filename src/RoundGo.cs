/*
 * Shows an intro for a SpeedVocaManager round. OnSetLabel places and fills the chapter labels.
 * OnRoundStart swaps in that round's texture and starts a coroutine, which plays the round's sound
 * and then a go sound one second later. After another second it raises RoundGoEvent, hides the
 * object and puts the Ready texture back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoundGo : MonoBehaviour
{
    public Camera cameraOthSize;
    public GameObject ChapterLabel;
    public GameObject ChapterLabelBG;
    public GameObject ChapterImg;
    public GameObject ChapterNameLabel;
    public Material ChangeMaterial;
    public Texture Round1;
    public Texture Round2;
    public Texture Round3;
    public Texture Ready;

    public static event System.EventHandler RoundGoEvent;

    public void OnSetLabel(string chapter_no, string chapter_name)
    {
        // A fixed 180 replaces the image's sprite width, so an image at x 100 puts the background
        // at 320.
        ChapterLabelBG.transform.localPosition = new Vector3(ChapterImg.transform.localPosition.x + 180f + 40f, 200f, 0f);
        ChapterLabel.transform.localPosition = new Vector3(ChapterLabelBG.transform.localPosition.x - 1, 199f, -1);
        ChapterLabel.GetComponent<UILabel>().text = chapter_no;
        ChapterNameLabel.GetComponent<UILabel>().text = chapter_name;
    }

    public void OnRoundStart(SpeedVocaManager.Round round)
    {
        // Any round other than the three listed shows the Ready texture.
        if (round == SpeedVocaManager.Round.ROUND_1)
        {
            ChangeMaterial.mainTexture = Round1;
        }
        else if (round == SpeedVocaManager.Round.ROUND_2)
        {
            ChangeMaterial.mainTexture = Round2;
        }
        else if (round == SpeedVocaManager.Round.ROUND_3)
        {
            ChangeMaterial.mainTexture = Round3;
        }
        else
        {
            ChangeMaterial.mainTexture = Ready;
        }

        StartCoroutine(this.OnStartAnimation(round));
    }

    IEnumerator OnStartAnimation(SpeedVocaManager.Round round)
    {
        if (round == SpeedVocaManager.Round.ROUND_1)
        {
            SoundManager.PlaySound(Sound.EFF_SVO_09);
        }
        else if (round == SpeedVocaManager.Round.ROUND_2)
        {
            SoundManager.PlaySound(Sound.EFF_SVO_10);
        }
        else if (round == SpeedVocaManager.Round.ROUND_3)
        {
            SoundManager.PlaySound(Sound.EFF_SVO_11);
        }
        else
        {
            // Any other round reuses the round-one sound.
            SoundManager.PlaySound(Sound.EFF_SVO_09);
        }

        yield return new WaitForSeconds(1f);

        SoundManager.PlaySound(Sound.EFF_STU_GO);
        yield return new WaitForSeconds(1f);
        // The round value is boxed as the sender, so handlers must cast sender to find which round
        // ended; the event args are null.
        if (null != RoundGoEvent)
            RoundGoEvent(round, null);

        gameObject.SetActive(false);
        // The Ready texture is restored after hiding, so the material shows Ready until the next
        // OnRoundStart swaps it.
        ChangeMaterial.mainTexture = Ready;
    }
}
