/*
 * Drives a tutorial round: it shows the answer word and starts the tutorial bomb with a fixed
 * value of 4. It plays the answer's sounds at once when the tutorial is in its first-incorrect or
 * correct state, and otherwise only when OnPlay is called. On the bomb-end event the whole
 * shuffled pool goes to the tutorial buttons, and outside KR the correct button's animation
 * starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpeedVocaRound_tuto1 : MonoBehaviour 
{
    private List<SpeedVocaWordInfo> _words;
    private SpeedVocaWordInfo _answer;

    public void OnInit(List<SpeedVocaWordInfo> wordsInfo, SpeedVocaWordInfo answer)
    {
        // Get Answer word
        _answer = answer;
        // Shuffles word info
        _words = new List<SpeedVocaWordInfo>(wordsInfo);
        _words.ShuffleArray();

        OnBombInit();
    }
    
    private void OnBombInit()
    {
        gameObject.GetComponent<SpeedVocaTutorial>().TopLabel.GetComponent<UILabel>().text = _answer.word;

        SpeedVocaTutorialBomb.OnBombEndToStartStudy += OnBombEndToStartStudy;
        gameObject.GetComponent<SpeedVocaTutorial>().BombAnimation.GetComponent<SpeedVocaTutorialBomb>().OnBombInit(4, _answer.bombState);
        
        if (SpeedVocaTutorial.IsFirstIncorrect)
        {
            // Started by name so that StopCoroutine("OnSoundPlay") in OnSoundStop can stop it.
            StartCoroutine("OnSoundPlay");
        }
        else if (SpeedVocaTutorial.IsCorrectState)
        {
            StartCoroutine("OnSoundPlay");
        }
    }

    public void OnPlay()
    {
        StartCoroutine("OnSoundPlay");
    }

    private IEnumerator OnSoundPlay()
    {
        yield return new WaitForSeconds(.2f);

        SoundManager.PlaySound(_answer.sound01);
        
        // In KR the second sound follows one second after the first.
        if (ValueManager.getInstance.OnCountryCode == "KR")
        {
            yield return new WaitForSeconds(1.0f);
            SoundManager.PlaySound(_answer.sound02);
        }

        yield return null;
    }

    private void OnBombEndToStartStudy(object sender, System.EventArgs e)
    {
        SpeedVocaTutorialBomb.OnBombEndToStartStudy -= OnBombEndToStartStudy;
        // Unlike the quiz rounds, this passes the full shuffled pool rather than a four-entry
        // choice list.
        gameObject.GetComponent<SpeedVocaTutorial>().SelectView.GetComponent<SpeedVocaSelectButtonSettingTuto>().OnInitButtons(_words);

        if (ValueManager.getInstance.OnCountryCode != "KR")
        {
            gameObject.GetComponent<SpeedVocaTutorial>().SelectView.GetComponent<SpeedVocaSelectButtonSettingTuto>().OnCorrectButtonAnimationStart();
        }
    }

    public void OnSoundStop()
    {
        StopCoroutine("OnSoundPlay");
        SpeedVocaTutorialBomb.OnBombEndToStartStudy -= OnBombEndToStartStudy;
        StopAllCoroutines();
    }
}
