/*
 * Drives a simpler tutorial round: it shows the answer word, starts the tutorial bomb with a fixed
 * 4, and plays only the answer's first sound. The sound plays at once in the first-incorrect or
 * correct tutorial state, or later through OnPlay. When the bomb ends, the whole shuffled pool is
 * sent to the tutorial buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpeedVocaRound_tuto2 : MonoBehaviour 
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
            OnPlay();
        }
        else if (SpeedVocaTutorial.IsCorrectState)
        {
            OnPlay();
        }
    }
    
    public void OnPlay()
    {
        StartCoroutine(OnSoundPlay());
    }
    
    private IEnumerator OnSoundPlay()
    {
        // Short delay before the first sound, as in the other rounds.
        yield return new WaitForSeconds(.2f);

        SoundManager.PlaySound(_answer.sound01);
    }
    
    private void OnBombEndToStartStudy(object sender, System.EventArgs e)
    {
        SpeedVocaTutorialBomb.OnBombEndToStartStudy -= OnBombEndToStartStudy;
        gameObject.GetComponent<SpeedVocaTutorial>().SelectView.GetComponent<SpeedVocaSelectButtonSettingTuto>().OnInitButtons(_words);
    }
    
    public void OnSoundStop()
    {
        // Stops MP3Player, then cancels the bomb subscription and the pending sound coroutine.
        MP3Player.Stop();
        SpeedVocaTutorialBomb.OnBombEndToStartStudy -= OnBombEndToStartStudy;
        StopAllCoroutines();
    }
}
