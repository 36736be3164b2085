/*
 * Runs a two-round vocabulary tutorial in which four fixed words are quizzed one at a time, with
 * scripted dialogue between stages. OnTutorialStep moves the dialogue forward through
 * _tutorialIndex. OnStudtyInit picks the next word and hands it to the round component. Clicks
 * arrive through OnSelectButtonEvent, and bomb explosions arrive through the static
 * OnBombExplosion event. Words whose bomb explodes are queued and replayed after the first pass,
 * and the round ends when the queue is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.timecontents.tp.client;

// SpeedVoca 튜토리얼
public class SpeedVocaTutorial : MonoBehaviour
{
    // 폭탄상태 정의
    public enum BombState
    {
        BOMB_1,
        BOMB_2,
        BOMB_3,
        BOMB_4,
    }

    // Round 정의
    public enum Round
    {
        /// <summary>
        /// The numeric values feed the round sprite name, e.g. ROUND_2 gives "icon_mission_num2".
        /// </summary>
        ROUND_1 = 1,
        ROUND_2 = 2,
        ROUND_3 = 3
    }

    // 시간제한 게이지
    public GameObject TimeGauge;
    // 보기탭
    public GameObject TopLabel;
    // 보기버튼들
    public GameObject SelectView;
    // 폭탄 애니매이션
    public GameObject BombAnimation;
    // 갯수 표시
    public GameObject WordCount;
    // 라운드 스프라이트
    public UISprite RoundNumberSprite;

    /// <summary>
    /// MentMain is the intro panel and stays up until the first Next. Ment01 and Ment02 each have a
    /// Ment/Mentlabel child whose localization key the dialogue steps rewrite.
    /// </summary>
    public GameObject MentMain;
    public GameObject Ment01;
    public GameObject Ment02;

    /// <summary>
    /// Hidden at start and shown by FirstMentWaitTime once the first Next is handled.
    /// </summary>
    public GameObject SkipButton;

    // 튜토리얼 인덱스
    private int _tutorialIndex = 0;
    // wordlist index
    private int _curIndex;

    // 단어리스트
    private List<SpeedVocaWordInfo> _wordList;
    // 오답단어 보관리스트
    private List<int> _wordIncorrectAnswerIndex;
    // 현재 라운드
    private Round _currentRound;

    // 첫 오답 확인 값 [튜토리얼을 위해 맨처음 오답 이외에는 오답준수에 따른 로직을 체크]
    public static bool IsFirstIncorrect = false;
    // 정답여부
    public static bool IsCorrectState = false;

    private void Start()
    {
        // Both tutorials are marked as played locally and on the server as soon as the scene
        // starts, before any question is answered.
        PlayerPrefs.SetString("SPEEDVOCA_BASIC_TUTORIAL_PLAYED", "Y");
        PlayerPrefs.SetString("SPEEDVOCA_TUTORIAL_PLAYED", "Y");        

        Hashtable ht_input = new Hashtable();
        ht_input.Add("tutorial_svo_basic_yn", "Y");
        ht_input.Add("tutorial_svo_expert_yn", "Y");

        // Runs in the background, so Start goes on without waiting for the server reply.
        StartCoroutine(SavePlayingLog(ht_input));

        BattleSocketManager.ChangeChannelState(SessionStateType.TPHSessionStateTypeSvo);

        // This static subscription is removed in OnDestroy. Without that pairing the event would
        // keep calling a destroyed tutorial.
        SpeedVocaTutorialBomb.OnBombExplosion += OnBombExplosion;

        SoundManager.PlaySVOBGSound(Sound.BGM_STU_SVO_01, true);

        OnWordInfoInit();
    }

    /// <summary>
    /// Sends request tp1053 wrapped in WWWRetry and waits on WWWFactory.isResult. The error check
    /// reads retry.WWW, not the first www object. Throwing inside the coroutine ends only this
    /// coroutine, and the tutorial keeps running.
    /// </summary>
    private IEnumerator SavePlayingLog(Hashtable ht_input)
    {
        // 튜토리얼 진행 기록 저장
        WWW www = WWWFactory.create("tp1053", ht_input);
        var retry = new WWWRetry(www, "tp1053", ht_input);
        yield return (StartCoroutine(WWWFactory.isResult(retry)));
        www = retry.WWW;

        if (!string.IsNullOrEmpty(www.error))
        {
            throw new System.Exception(www.error);
        }
    }

    // 튜토리얼 종료
    private void OnDestroy()
    {
        // These flags are static, so without this reset they would carry over into the next time
        // the tutorial is loaded.
        IsFirstIncorrect = false;
        IsCorrectState = false;

        BattleSocketManager.ChangeChannelState(SessionStateType.TPHSessionStateTypeNormal);

        SpeedVocaTutorialBomb.OnBombExplosion -= OnBombExplosion;

        // The BGM started in Start loops, so it is stopped here, but only if a source is found
        // under that name.
        AudioSource sound01 = SoundManager.StoredAudioSource[Sound.BGM_STU_SVO_01.Name()] as AudioSource;

        if (sound01 != null)
        {
            sound01.Stop();
        }
    }

    // 튜토 단어 초기화
    private void OnWordInfoInit()
    {
        // 단어 리스트 초기화
        _wordList = new List<SpeedVocaWordInfo>();
        // 오답단어 초기화
        _wordIncorrectAnswerIndex = new List<int>();

        // 튜토단어 초기화
        SpeedVocaWordInfo info = new SpeedVocaWordInfo();
        // These are four fixed words, each starting at BOMB_1. transWord is a localization key
        // that OnInitButtons uses as the button label.
        info.word = "boy";
        info.transWord = "TUTO_SVO_MSG_11";
        info.bombState = SpeedVocaManager.BombState.BOMB_1;
        info.sound01 = Sound.TUT_SVO_00;
        info.sound02 = Sound.TUT_SVO_10;
        _wordList.Add(info);

        info = new SpeedVocaWordInfo();
        info.word = "girl";
        info.transWord = "TUTO_SVO_MSG_12";
        info.bombState = SpeedVocaManager.BombState.BOMB_1;
        info.sound01 = Sound.TUT_SVO_01;
        info.sound02 = Sound.TUT_SVO_11;
        _wordList.Add(info);

        info = new SpeedVocaWordInfo();
        info.word = "mother";
        info.transWord = "TUTO_SVO_MSG_13";
        info.bombState = SpeedVocaManager.BombState.BOMB_1;
        info.sound01 = Sound.TUT_SVO_02;
        info.sound02 = Sound.TUT_SVO_12;
        _wordList.Add(info);

        info = new SpeedVocaWordInfo();
        info.word = "father";
        info.transWord = "TUTO_SVO_MSG_14";
        info.bombState = SpeedVocaManager.BombState.BOMB_1;
        info.sound01 = Sound.TUT_SVO_03;
        info.sound02 = Sound.TUT_SVO_13;
        _wordList.Add(info);

        // 단어 갯수 초기화
        _currentRound = Round.ROUND_1;
        WordCount.GetComponent<SpeedVocaWordCountGroupManager>().OnInit(_wordList.Count);
        // Integer arithmetic gives 4 * 5 / 3 = 20 / 3 = 6. The result is computed as an int before
        // it is assigned.
        Study_TimeGauage_Manager.fTotalTime = _wordList.Count * 5 /3;

        // The intro panel waits for the first OnTutorialStep("Next"). With _tutorialIndex at 0,
        // that call starts FirstMentWaitTime.
        MentMain.SetActive(true);
        SkipButton.SetActive(false);
    }

    // 학습 초기화
    private void OnStudtyInit()
    {
        if (_wordList.Count > 0)
        {
            TopLabel.GetComponent<UILabel>().text = "";

            if (_currentRound == Round.ROUND_1 || _currentRound == Round.ROUND_2)
            {
                // During the first pass this takes the lowest-index word not yet played. Example:
                // with boy and girl played, _curIndex becomes 2, which is mother.
                for (int ii = 0; ii < _wordList.Count; ++ii)
                {
                    if (!_wordList[ii].isPlayed)
                    {
                        _curIndex = ii;
                        break;
                    }
                }

                // Once the last word is played the first pass is over. Queued misses are then
                // replayed oldest first, each removed as it is taken.
                if (_wordList[_wordList.Count - 1].isPlayed)
                {
                    if (_wordIncorrectAnswerIndex.Count > 0)
                    {
                        _curIndex = _wordIncorrectAnswerIndex[0];
                        _wordIncorrectAnswerIndex.RemoveAt(0);
                    }
                    else
                    {
                        // When the queue is empty the round ends. Animation and sounds stop, the
                        // buttons are hidden, and the index, queue, counter and every isPlayed are
                        // reset so the next round plays all four words again.
                        BombAnimation.GetComponent<SpeedVocaTutorialBomb>().OnAnimationStop();
                        SelectView.GetComponent<SpeedVocaSelectButtonSettingTuto>().OnActiveState(false);

                        GetComponent<SpeedVocaRound_tuto1>().OnSoundStop();
                        GetComponent<SpeedVocaRound_tuto2>().OnSoundStop();

                        _curIndex = 0;
                        _wordIncorrectAnswerIndex = new List<int>();
                        WordCount.GetComponent<SpeedVocaWordCountGroupManager>().OnInit(_wordList.Count);

                        foreach (SpeedVocaWordInfo info in _wordList)
                        {
                            info.isPlayed = false;
                        }

                        // 다음단계로
                        if (_currentRound == Round.ROUND_1)
                        {
                            _currentRound = Round.ROUND_2;
                            RoundNumberSprite.spriteName = "icon_mission_num" + (int)_currentRound;

                            // Jumps the dialogue to step 6 and re-arms the first-miss explanation.
                            // The Next call below then shows MSG_07 through case 6.
                            _tutorialIndex = 6;
                            IsFirstIncorrect = false;
                            OnTutorialStep("Next");
                        }
                        else if (_currentRound == Round.ROUND_2)
                        {
                            // After case 8 starts round 2, _tutorialIndex is 9, so this Next goes
                            // on to case 9.
                            OnTutorialStep("Next");
                        }
                        return;
                    }
                }

                // 정답단어 지정
                _wordList[_curIndex].isRightAnswer = true;

                // 라운드1
                if (_currentRound == Round.ROUND_1)
                {
                    // The round component receives the whole list plus the chosen word, whose
                    // isRightAnswer was just set. OnInitButtons reads that flag to pick the
                    // correct button.
                    GetComponent<SpeedVocaRound_tuto1>().OnInit(_wordList, _wordList[_curIndex]);
                }
                // 라운드2
                else if (_currentRound == Round.ROUND_2)
                {
                    GetComponent<SpeedVocaRound_tuto2>().OnInit(_wordList, _wordList[_curIndex]);
                }
            }
        }        
    }

    // 선택버튼 이벤트 [정답인지 확인]
    public void OnSelectButtonEvent(bool isCorrect)
    {
        IsCorrectState = isCorrect;

        GetComponent<SpeedVocaRound_tuto1>().OnSoundStop();
        GetComponent<SpeedVocaRound_tuto2>().OnSoundStop();

        // OnOnlyCorrectButtonEffect disables every button's collider, so a second click cannot
        // arrive while this answer is handled.
        BombAnimation.GetComponent<SpeedVocaTutorialBomb>().OnAnimationStop();
        SelectView.GetComponent<SpeedVocaSelectButtonSettingTuto>().OnOnlyCorrectButtonEffect();

        if (_currentRound == Round.ROUND_1 || _currentRound == Round.ROUND_2)
        {
            // Marking the word played keeps it out of the first-pass search. Clearing
            // isRightAnswer stops its button from being flagged for the next question.
            _wordList[_curIndex].isPlayed = true;
            _wordList[_curIndex].isRightAnswer = false;
        }

        if (isCorrect)
        {
            //이펙트 꺼지는 모션까지 0.4초이므로 끝나기 전에 스타트
            WordCount.GetComponent<SpeedVocaWordCountGroupManager>().OnWordCountDegree();
            // The next question is chosen at once. The counter goes down only on a correct answer.
            OnStudtyInit();
        }
        else
        {
            // A wrong click does no queue or bomb-level bookkeeping here; that work happens in
            // OnIncorrectSetting, which is reached through OnBombExplosionSetting.
            BombAnimation.GetComponent<SpeedVocaTutorialBomb>().OnPathMoveEnd();
        }
    }

    // 오답처리
    private void OnIncorrectSetting()
    {
        // 라운드1, 라운드2
        if (_currentRound == Round.ROUND_1 || _currentRound == Round.ROUND_2)
        {
            // Each explosion moves the word's bomb state to the next enum value unless it is
            // already BOMB_4, so the state stops changing once it reaches BOMB_4.
            if (_wordList[_curIndex].bombState != SpeedVocaManager.BombState.BOMB_4)
            {
                _wordList[_curIndex].bombState++;
            }
        }

        // The duplicate check keeps one queue entry per word, so a word missed twice before its
        // replay is replayed only once.
        bool overlap = false;
        // 오답단어 중복체크
        foreach (int num in _wordIncorrectAnswerIndex)
        {
            if (num == _curIndex)
            {
                overlap = true;
            }
        }
        if (!overlap)
        {
            _wordIncorrectAnswerIndex.Add(_curIndex);
        }

        // The first miss of a round shows the explanation and waits for Next. Later misses go
        // straight to the next question.
        if (!IsFirstIncorrect)
        {
            OnFirstIncorrect();
        }
        else
        {
            OnStudtyInit();
        }
    }

    // 폭탄 터졌을때 이벤트
    private void OnBombExplosion(object sender, System.EventArgs e)
    {
        // The buttons are disabled at once, and the remaining work waits one second in the
        // coroutine.
        SelectView.GetComponent<SpeedVocaSelectButtonSettingTuto>().OnOnlyCorrectButtonEffect();
        StartCoroutine(OnBombExplosionSetting());
    }

    // 폭탄 터졌을때 이벤트 정리
    private IEnumerator OnBombExplosionSetting()
    {
        GetComponent<SpeedVocaRound_tuto1>().OnSoundStop();
        GetComponent<SpeedVocaRound_tuto2>().OnSoundStop();
        // 라운드1, 라운드2
        if (_currentRound == Round.ROUND_1 || _currentRound == Round.ROUND_2)
        {
            _wordList[_curIndex].isPlayed = true;
            _wordList[_curIndex].isRightAnswer = false;
        }

        // IsFirstIncorrect is read here before OnIncorrectSetting sets it. The first explosion
        // therefore uses OnFirstAnimationStop and skips the explicit button hide.
        if (!IsFirstIncorrect)
        {
            BombAnimation.GetComponent<SpeedVocaTutorialBomb>().OnFirstAnimationStop();
        }
        else
        {
            BombAnimation.GetComponent<SpeedVocaTutorialBomb>().OnAnimationStop();
            SelectView.GetComponent<SpeedVocaSelectButtonSettingTuto>().OnActiveState(false);
        }

        // The one-second pause comes before the next question or the explanation appears.
        yield return new WaitForSeconds(1.0f);
        OnIncorrectSetting();
    }

    // 튜토용 시간게이지 깜빡임 애니메이션
    private IEnumerator OnTutoStep01Ani()
    {
        // Blinks the object named TimeGauage with seven 0.3-second tweens that alternate alpha 1
        // and 0. The blink lasts about 2.1 seconds and ends at 1.
        float time = 0.3f;

        GameObject gObject = GameObject.Find("TimeGauage");

        TweenAlpha.Begin(gObject, time, 1.0F, 0);
        yield return new WaitForSeconds(time);

        TweenAlpha.Begin(gObject, time, 0, 0);
        yield return new WaitForSeconds(time);

        TweenAlpha.Begin(gObject, time, 1.0F, 0);
        yield return new WaitForSeconds(time);

        TweenAlpha.Begin(gObject, time, 0, 0);
        yield return new WaitForSeconds(time);

        TweenAlpha.Begin(gObject, time, 1.0F, 0);
        yield return new WaitForSeconds(time);

        TweenAlpha.Begin(gObject, time, 0, 0);
        yield return new WaitForSeconds(time);

        TweenAlpha.Begin(gObject, time, 1.0F, 0);
        yield return new WaitForSeconds(time);
    }

    // 첫 정답, 대사시작
    private IEnumerator FirstMentWaitTime()
    {
        // Step 0 swaps the intro panel for Ment01, starts the first question and shows Skip. The
        // Next button stays disabled for one second so the player cannot tap straight through.
        MentMain.SetActive(false);
        SkipButton.SetActive(true);
        Ment01.SetActive(true);
        Ment01.transform.Find("Ment").transform.Find("Next").transform.Find("Btn_Next").GetComponent<BoxCollider>().enabled = false;
        OnStudtyInit();

        UILocalize name = Ment01.transform.Find("Ment").transform.Find("Mentlabel").GetComponent<UILocalize>();
        name.key = "TUTO_SVO_MSG_02";
        name.value = Localization.Get(name.key);

        // The index goes from 0 to 1, so the next Next runs case 1.
        _tutorialIndex++;

        yield return new WaitForSeconds(1.0F);
        Ment01.transform.Find("Ment").transform.Find("Next").transform.Find("Btn_Next").GetComponent<BoxCollider>().enabled = true;
    }

    // 첫오답
    private void OnFirstIncorrect()
    {
        // In round 2 the explanation's Next must restart questions through case 8. In round 1 the
        // index is left at 5 by case 4, and case 5 does the same job.
        if (_currentRound == Round.ROUND_2)
        {
            _tutorialIndex = 8;
        }

        IsFirstIncorrect = true;
        Ment01.SetActive(true);
        UILocalize name = Ment01.transform.Find("Ment").transform.Find("Mentlabel").GetComponent<UILocalize>();
        name.key = "TUTO_SVO_MSG_06";
        name.value = Localization.Get(name.key);
    }

    // 튜토리얼 단계
    public void OnTutorialStep(string key)
    {
        // Skip loads SC_SVO at once. Keys other than Skip and Next are ignored.
        if ("Skip".Equals(key))
        {
            SceneManager.getInstance().LoadScene(Scene.SC_SVO.Attribute(), true);
            return;
        }
        else if ("Next".Equals(key))
        {
            // Each case shows one dialogue line or starts play, then advances _tutorialIndex.
            // OnStudtyInit and OnFirstIncorrect also set the index directly to 6 and 8. Values
            // past 11 match no case.
            switch (_tutorialIndex)
            {
                case 0:
                    StartCoroutine(FirstMentWaitTime());
                    break;
                case 1:
                    StartCoroutine(OnTutoStep01Ani());
                    UILocalize name = Ment01.transform.Find("Ment").transform.Find("Mentlabel").GetComponent<UILocalize>();
                    name.key = "TUTO_SVO_MSG_03";
                    name.value = Localization.Get(name.key);
                    _tutorialIndex++;
                    break;
                case 2:
                    UILocalize name1 = Ment01.transform.Find("Ment").transform.Find("Mentlabel").GetComponent<UILocalize>();
                    name1.key = "TUTO_SVO_MSG_04";
                    name1.value = Localization.Get(name1.key);
                    _tutorialIndex++;
                    break;
                case 3:
                    Ment01.SetActive(false);
                    Ment02.SetActive(true);
                    UILocalize name2 = Ment02.transform.Find("Ment").transform.Find("Mentlabel").GetComponent<UILocalize>();
                    name2.key = "TUTO_SVO_MSG_05";
                    name2.value = Localization.Get(name2.key);
                    _tutorialIndex++;
                    break;
                case 4:
                    // Step 4 starts round 1 play and hides both dialogue panels.
                    BombAnimation.GetComponent<SpeedVocaTutorialBomb>().OnSimAnimation();
                    gameObject.GetComponent<SpeedVocaRound_tuto1>().OnPlay();
                    Ment01.SetActive(false);
                    Ment02.SetActive(false);
                    _tutorialIndex++;
                    break;
                case 5:
                    // This runs only after the first miss, when the explanation's Next resumes the
                    // questions.
                    if (IsFirstIncorrect)
                    {
                        OnStudtyInit();
                        Ment01.SetActive(false);
                    }
                    _tutorialIndex++;
                    break;
                case 6:
                    BombAnimation.GetComponent<SpeedVocaTutorialBomb>().OnSoundStop();
                    Ment01.SetActive(true);
                    UILocalize name3 = Ment01.transform.Find("Ment").transform.Find("Mentlabel").GetComponent<UILocalize>();
                    name3.key = "TUTO_SVO_MSG_07";
                    name3.value = Localization.Get(name3.key);
                    _tutorialIndex++;
                    break;
                case 7:
                    Ment01.SetActive(false);
                    Ment02.SetActive(true);
                    UILocalize name4 = Ment02.transform.Find("Ment").transform.Find("Mentlabel").GetComponent<UILocalize>();
                    name4.key = "TUTO_SVO_MSG_08";
                    name4.value = Localization.Get(name4.key);
                    _tutorialIndex++;
                    break;
                case 8:
                    Ment01.SetActive(false);
                    Ment02.SetActive(false);
                    OnStudtyInit();
                    _tutorialIndex++;
                    break;
                case 9:
                    BombAnimation.GetComponent<SpeedVocaTutorialBomb>().OnSoundStop();
                    Ment01.SetActive(true);
                    UILocalize name5 = Ment01.transform.Find("Ment").transform.Find("Mentlabel").GetComponent<UILocalize>();
                    name5.key = "TUTO_SVO_MSG_09";
                    name5.value = Localization.Get(name5.key);
                    _tutorialIndex++;
                    break;
                case 10:
                    Ment01.SetActive(true);
                    UILocalize name6 = Ment01.transform.Find("Ment").transform.Find("Mentlabel").GetComponent<UILocalize>();
                    name6.key = "TUTO_SVO_MSG_10";
                    name6.value = Localization.Get(name6.key);
                    _tutorialIndex++;
                    break;
                case 11:
                    // The last step leaves the tutorial by loading the same scene as Skip, but
                    // with false as the second argument.
                    SceneManager.getInstance().LoadScene(Scene.SC_SVO.Attribute(), false);
                    break;
            }
        }
    }
}
