/*
 * Runs one quiz round. From a word pool and an answer it builds a shuffled list of four choices,
 * shows the answer word, starts a bomb countdown and plays the answer's sound and picture. When
 * the bomb animation raises its static end event, the stored choice list goes to the select
 * buttons. OnInit must run first, because it fills the fields that the coroutine and the handler
 * read. OnSoundStop cancels playback, the event subscription and any pending coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpeedVocaRound1 : MonoBehaviour 
{
    /// <summary>
    /// Number of choices shown; both branches of OnInit fill the choice list up to this size.
    /// </summary>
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
        // With fewer than four words every word is taken, and the list is padded by cycling from
        // index 0 and appending only words whose text differs from the answer's, so duplicates
        // appear. Example: a shuffled pool B, A(answer), C gives B, A, C, then B again. In this
        // branch the answer is in the list only if the pool holds it.
        if (_words.Count < _totalCount)
        {
            // Setting Example Words
            for (int i = 0; i < _words.Count; i++)
            {
                _exampleList.Add(_words[i]);
            }

            int randWord;
            for (randWord = _words.Count; randWord < _totalCount; )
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
            // The answer goes first, then randomWord counts entries: the first three pool words
            // whose text differs from the answer's are added, giving exactly four.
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

        // Mixes the answer's position among the four choices.
        _exampleList.ShuffleArray();

        isMp3playEnable = true;
        StartCoroutine(OnSoundPlay());
    }

    private IEnumerator OnSoundPlay()
    {
        // The flag lets a started run happen once; OnSoundStop also clears it.
        if(isMp3playEnable)
        {
            // Init Play Maching For Mp3PlayEnable
            isMp3playEnable = false;

            gameObject.GetComponent<SpeedVocaManager>().TopLabel.GetComponent<UILabel>().text = _answer.word;
            // The countdown uses the length MP3Player reports before the answer's file is opened,
            // floored at 2 seconds, then doubled plus one: a 3-second reading gives 7, and
            // anything under 2 gives 5.
            float bombTime = MP3Player.Length;
            if (bombTime < 2)
            {
                bombTime = 2;
            }
            // Subscribed before the bomb starts so the end event cannot be missed; the handler
            // removes itself.
            SpeedVocaBombAnimationSetting.OnBombEndToStartStudy += OnBombEndToStartStudy;
            gameObject.GetComponent<SpeedVocaManager>().BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>().OnBombInit(bombTime * 2 + 1, _answer.bombState);
            MP3Player.Open(_answer.sound_nm_full_path);
            yield return new WaitForSeconds(.2f);
            MP3Player.Play();
            GameObject.Find("QuizPicture").SendMessage("LoadTextureFromFile", _answer.image_nm);
            // Waits out the clip, then stops it before the optional second sound.
            yield return new WaitForSeconds(MP3Player.Length);

            MP3Player.Stop();
            // The second sound plays only for country code KR with a non-empty path, and it is
            // left playing.
            if (!string.IsNullOrEmpty(_answer.hyeryun_sound_full_path) && ValueManager.getInstance.OnCountryCode.Equals("KR"))
            {
                MP3Player.Open(_answer.hyeryun_sound_full_path);
                yield return new WaitForSeconds(.2f);
                MP3Player.Play();
            }
        }
        yield return null;
    }

    private void OnBombEndToStartStudy(object sender, System.EventArgs e)
    {
        // Removing the handler from the static event keeps a later round from receiving it again.
        SpeedVocaBombAnimationSetting.OnBombEndToStartStudy -= OnBombEndToStartStudy;
        bool hyeryun = false;
        // With no second sound path, the select buttons start blinking the correct choice right
        // away.
        if (string.IsNullOrEmpty(_answer.hyeryun_sound_full_path) )
        {
            hyeryun = true;
        }
        gameObject.GetComponent<SpeedVocaManager>().SelectView.GetComponent<SpeedVocaSelectButtonSetting>().OnInitButtons(_exampleList, hyeryun);
    }

    public void OnSoundStop()
    {
        isMp3playEnable = false;
        MP3Player.Stop();
        // Unsubscribing here keeps buttons from being filled if the round is cancelled before the
        // bomb ends.
        SpeedVocaBombAnimationSetting.OnBombEndToStartStudy -= OnBombEndToStartStudy;
        StopAllCoroutines();
    }
}
