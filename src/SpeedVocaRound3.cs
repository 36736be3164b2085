/*
 * Runs a quiz round in which the word is hidden: the top label shows "?", the bomb counts down,
 * and only the answer's sound and picture are given. Choices are built as in the other rounds, as
 * four shuffled entries. Playback waits for MP3Player's open-finished event rather than a fixed
 * delay. The bomb-end event hands the choices to the select buttons without blinking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpeedVocaRound3 : MonoBehaviour 
{
    private readonly int _totalCount = 4;
    private List<SpeedVocaWordInfo> _words;
    private List<SpeedVocaWordInfo> _exampleList;
    private SpeedVocaWordInfo _answer;
    private bool isMp3playEnable;

    public void OnInit(List<SpeedVocaWordInfo> wordsInfo, SpeedVocaWordInfo answer)
    {
        _exampleList = new List<SpeedVocaWordInfo>();
        int randomWord = 0;
        // Get Answer word
        _answer = answer;
        // Shuffles word info
        _words = new List<SpeedVocaWordInfo>(wordsInfo);
        _words.ShuffleArray();
        if (_words.Count < _totalCount)
        {
            // Setting Example Words
            for (int i = 0; i < _words.Count; i++)
            {
                _exampleList.Add(_words[i]);
            }
            
            int randWord;
			// randomWord is reset to 0 here, so padding starts from the first shuffled word; each
			// word whose text differs from the answer's adds one entry until there are four.
			for (randWord = _words.Count, randomWord = 0; randWord < _totalCount; )
            {
                if (_words[randomWord].word != (_answer.word))
                {
                    _exampleList.Add(_words[randomWord]);
                    randWord++;
                }
                randomWord++;
                if (randomWord >= _words.Count)
                {
                    randomWord = 0;
                }
            }
        }
        else
        {
            // The answer goes first, then up to three other words whose text differs from it.
            _exampleList.Add(_answer);
            
            // Setting Example Words
            randomWord = 1;
            for (int i = 0; i < _words.Count; i++)
            {
                if (_words[i].word != _answer.word)
                {
                    if (randomWord >= _totalCount)
                    {
                        break;
                    }
                    _exampleList.Add(_words[i]);
                    randomWord++;
                }
            }
        }
        _exampleList.ShuffleArray();
        
        isMp3playEnable = true;
        StartCoroutine(OnSoundPlay());
    }
    
    private IEnumerator OnSoundPlay()
    {
        if (isMp3playEnable)
        {
            // Init Play Maching For Mp3PlayEnable
            isMp3playEnable = false;
            
            // The answer text is masked in this round.
            gameObject.GetComponent<SpeedVocaManager>().TopLabel.GetComponent<UILabel>().text = "?";
            // The value is read before the new file opens, floored at 2, then doubled plus one for
            // the bomb.
            float bombTime = MP3Player.Length;
            if (bombTime < 2)
            {
                bombTime = 2;
            }
            SpeedVocaBombAnimationSetting.OnBombEndToStartStudy += OnBombEndToStartStudy;
            gameObject.GetComponent<SpeedVocaManager>().BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>().OnBombInit(bombTime * 2 + 1, _answer.bombState);
            // Play and picture loading happen in OnOpenFinished once the file is open; subscribing
            // before Open ensures the event is caught.
            MP3Player.OnOpenFinished += OnOpenFinished;
            MP3Player.Open(_answer.sound_nm_full_path);
        }
        yield return null;
    }

    private void OnOpenFinished(object sender, System.EventArgs e)
    {
        // Removes itself so one open triggers one playback.
        MP3Player.OnOpenFinished -= OnOpenFinished;
        MP3Player.Play();
        GameObject.Find("QuizPicture").SendMessage("LoadTextureFromFile", _answer.image_nm);
    }

    private void OnBombEndToStartStudy(object sender, System.EventArgs e)
    {
        SpeedVocaBombAnimationSetting.OnBombEndToStartStudy -= OnBombEndToStartStudy;
        gameObject.GetComponent<SpeedVocaManager>().SelectView.GetComponent<SpeedVocaSelectButtonSetting>().OnInitButtons(_exampleList, false);
    }

    public void OnSoundStop()
    {
        isMp3playEnable = false;
        MP3Player.Stop();
        // Removes the bomb handler in case the round stops early.
        SpeedVocaBombAnimationSetting.OnBombEndToStartStudy -= OnBombEndToStartStudy;
        StopAllCoroutines();
    }
}
