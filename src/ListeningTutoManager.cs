/*
 * Runs the listening tutorial as a chain of step objects in Steps. Each step's UI calls
 * OnStepController with its own name, which hides that step, decides whether the next one opens at
 * once or after a task, and runs the matching OnStepN handler. Start lays out the header widgets
 * from the camera width, starts the tutorial music and posts the tutorial flags to the server.
 * Later steps play the tutorial clip at falling pitches, ask for a typed word (custom keyboard
 * events or PC keys in Update), then ask for a similar word picked from buttons. _currentIndex,
 * _isLoopState and _isKeyboardInputMode are shared between the handlers, coroutines and input
 * callbacks.
 */
using ICSharpCode.SharpZipLib.Zip;
using System.Collections;
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using com.timecontents.tp.client;

/// <summary>
/// 리스닝 튜토리얼 진행 컨트롤
/// </summary>
public class ListeningTutoManager : MonoBehaviour
{
    public Camera OrthoCamera;                                                      // OrthoCamera

    public GameObject SkipButton;                                                   // 튜토리얼 스킵 버튼

    public GameObject Bg00, Bg01, Stars, TimeGauge;
    public UISprite SpeedIcon;
    public GameObject Mp3PlayIcon;

    public GameObject CustomKeyboard;                                               // CustomKeyboard 
    public GameObject ThreeTwoOneCount;                                             // ThreeTwoOneCount 
    public GameObject CalbezoExplain;                                               // CalbezoExplain 
    public GameObject Calbezo_MaxWidth;                                             // Calbezo_MaxWidth  
    public GameObject MultiChoiceParent;                                            // MultiChoiceParent 
    public GameObject StepIncorrect;                                                // StepIncorrect 
    public GameObject WordParent;                                                   // WordParent
    public GameObject LinkingWord;                                                  // LinkingWord
    public GameObject SimilarWord;                                                  // SimilarWord

    public GameObject[] Steps;

    /// <summary>
    /// Seconds between the stages of the pitch demo in OnStep4PlayMp3.
    /// </summary>
    float _mp3WaitTime = 1.4f;                                                      // mp3 WaitTime

    private AudioSource _mp3File;                                                   // mp3File

    /// <summary>
    /// Index of the step that last reported to OnStepController. Handlers that open the next step
    /// use _currentIndex + 1, so this must be set before they run. It starts at 0, which is the
    /// step Start shows first.
    /// </summary>
    private int _currentIndex;                                                      // CurrentIndex
    /// <summary>
    /// When true, Update turns PC key presses into edits of the linking-word label. OnStep8 and the
    /// debug setter set it, and a submit clears it.
    /// </summary>
    private bool _isKeyboardInputMode;                                              // KeyboardInput

    /// <summary>
    /// Keeps OnStep8Mp3LoopPlay repeating. It is cleared when an answer is judged, which ends the
    /// loop after its current wait.
    /// </summary>
    private bool _isLoopState;                                                      // isLoopState

    private void Start()
    {
        // Half of orthographicSize * Screen.width is the right edge, so the skip button sits 100
        // units in from it; a width of 1280 gives x = 540.
        SkipButton.transform.localPosition = new Vector3(((OrthoCamera.orthographicSize * Screen.width) / 2) - 100, 230, -15); 
        SkipButton.SetActive(false);

        BattleSocketManager.ChangeChannelState(SessionStateType.TUT);

        // These are static events, so OnDestroy must remove the handlers, or the events would keep
        // calling into this destroyed manager.
        CustomKeyboardManager.OnWordReceiver += OnWordReceiver;
        CustomKeyboardManager.OnSubmitPress += OnSubmitButton;
        CustomKeyboardManager.OnBackSpacePress += OnBackSpaceButton;

        // appWidth serves as the UI width in local units. With 1280, the header parent sits at x =
        // -540 and both bars get width 1160. Stars then lands at 1135, and Calbezo_MaxWidth is
        // scaled to (1160 - 100) / 0.7, about 1514.
        float appWidth = Screen.width * this.OrthoCamera.orthographicSize;
        Bg00.transform.parent.transform.localPosition = new Vector3(-appWidth / 2 + 100, 360, 0);
        Bg00.transform.localScale = new Vector3(1, Bg00.transform.localScale.y, Bg00.transform.localScale.z);
        Bg00.GetComponent<UISprite>().width = (int)(appWidth - 120);

        Bg01.transform.localScale = new Vector3(1, Bg01.transform.localScale.y, Bg01.transform.localScale.z);
        Bg01.GetComponent<UISprite>().width = (int)(appWidth - 120);

        Stars.transform.localPosition = new Vector3((Bg00.GetComponent<UISprite>().width) - 25, -11, 0);
        Calbezo_MaxWidth.transform.localScale = new Vector3((Bg01.GetComponent<UISprite>().width - 100) / 0.7f, Bg01.transform.localScale.y, Bg01.transform.localScale.z);

        TimeGauge.transform.localPosition = new Vector3(-appWidth / 2, 0f, -10);

        Mp3PlayIcon.SetActive(false);
        WordParent.SetActive(false);
        MultiChoiceParent.SetActive(false);

        Steps[_currentIndex].SetActive(true);

        SoundManager.PlaySound(Sound.BGM_STU_DT, true);

        // 튜토리얼 완료 여부 저장
        System.Collections.Hashtable ht_input = new System.Collections.Hashtable();
        // Both tutorial flags are sent as "Y" as soon as the scene starts, before any step is
        // finished. loadScene keeps its default of false, so no scene change follows the save.
        ht_input.Add("tutorial_li_basic_yn", "Y");
        ht_input.Add("tutorial_li_expert_yn", "Y");
        StartCoroutine(SavePlayingLog(ht_input));
    }

    IEnumerator SavePlayingLog(System.Collections.Hashtable ht_input, bool loadScene = false)
    {
        // Sends request tp1053 with the given fields and waits on WWWFactory.isResult. The result
        // is then read from retry.WWW, and the local www is reassigned from it.
        WWW www = WWWFactory.create("tp1053", ht_input);
        WWWRetry retry = new WWWRetry(www, "tp1053", ht_input);
        yield return StartCoroutine(WWWFactory.isResult(retry));

        www = retry.WWW;
        // An error is thrown inside the coroutine, which stops it. On success the study main scene
        // loads only when loadScene is true.
        if (!string.IsNullOrEmpty(www.error))
        {
            throw new Exception(www.error);
        }
        else
        {
            if (loadScene)
            {
                SceneManager.getInstance().LoadScene(Scene.SC_STU_MAN.Attribute());
            }
        }
    }

    void OnDestroy()
    {
        CustomKeyboardManager.OnWordReceiver -= OnWordReceiver;
        CustomKeyboardManager.OnSubmitPress -= OnSubmitButton;
        CustomKeyboardManager.OnBackSpacePress -= OnBackSpaceButton;

        // Stops the tutorial BGM that SoundManager stored when playing it in Start.
        AudioSource audio = SoundManager.StoredAudioSource[Sound.BGM_STU_DT.Name()] as AudioSource;
        if (audio != null)
        {
            audio.Stop();
        }
    }

    private void Update()
    {
        // This runs only on frames that produced typed text while keyboard mode is on. Enter
        // submits the answer, Backspace trims one character, and any other text is appended.
        if (!string.IsNullOrEmpty(Input.inputString) && _isKeyboardInputMode)
        {
            if (Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter))
            {
                OnSubmitButton(this, null);
                return;
            }

            if (Input.GetKey(KeyCode.Backspace))
            {
                if(LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length > 0)
                {
                    if(LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length > 0)
                    {
                        LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Remove(LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length - 1);
                    }
                }
                return;
            }

            // The length is checked before appending, so a 12-character label still accepts input.
            // It can reach 13 characters or more if inputString holds several characters.
            if (LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length <= 12)
            {
                LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text += Input.inputString;
            }
        }
    }

    /// <summary>
    /// 스텝 컨트롤
    /// </summary>
    /// <param name="currentStep"></param>
    public void OnStepController(string currentStep)
    {
        // The incorrect-answer panel reports with this name. The panel is hidden and the clip loop
        // restarts, with _currentIndex and the steps left untouched.
        if ("StepInCorrect".Equals(currentStep))
        {
            StepIncorrect.SetActive(false);
            _isLoopState = true;
            StartCoroutine(OnStep8Mp3LoopPlay());
            return;
        }

        // Strips everything but digits, spaces and underscores from the step name, so "Step8"
        // becomes "8".
        _currentIndex = Convert.ToInt32(Regex.Replace(currentStep, @"[^0-9 _]", "").ToString());

        // Reaching the last step ends the tutorial. With 11 steps, "Step10" gives 11 <= 11, so the
        // listening scene loads instead of a step opening.
        if(Steps.Length <= _currentIndex + 1)
        {
            if(SceneManager.getInstance() != null)
            {
                SceneManager.getInstance().LoadScene(Scene.SC_LISTENING.Attribute(), false);
            }
            return;
        }

        Steps[_currentIndex].SetActive(false);

        // Steps 4 and 7 do not open their successor here: OnStep6 opens step 5 after the pitch
        // demo, and a correct typed answer opens step 8. After step 9 the clip loop restarts, and
        // step 10 waits for a correct pick in OnSimilarButtonReceive. Every other step opens the
        // next one at once and shows the skip button.
        if (_currentIndex == 4 || _currentIndex == 7)
        {

        }
        else if(_currentIndex == 9)
        {
            _isLoopState = true;
            StartCoroutine(OnStep8Mp3LoopPlay());
        }
        else
        {
            SkipButton.SetActive(true);
            Steps[_currentIndex + 1].SetActive(true);
        }

        // Each step name dispatches to the handler numbered one higher, so "Step0" runs OnStep1.
        if ("Step0".Equals(currentStep))
        {
            OnStep1();
        }
        else if ("Step1".Equals(currentStep))
        {
            OnStep2();
        }
        else if ("Step2".Equals(currentStep))
        {
            OnStep3();
        }
        else if ("Step3".Equals(currentStep))
        {
            OnStep4();
        }
        else if ("Step4".Equals(currentStep))
        {
            OnStep5();
        }
        else if ("Step5".Equals(currentStep))
        {
            OnStep6();
        }
        else if ("Step6".Equals(currentStep))
        {
            OnStep7();
        }
        else if ("Step7".Equals(currentStep))
        {
            OnStep8();
        }
        else if ("Step8".Equals(currentStep))
        {
            OnStep9();
        }
    }

    private void OnStep1()
    {
        Mp3PlayIcon.SetActive(true);
        WordParent.SetActive(true); 
    }

    private void OnStep2()
    {
        // Started by name so that OnStep3 can stop it by the same name.
        StartCoroutine("OnStep2Animation");
    }

    /// <summary>
    /// Blinks the five stars and the time gauge between clear and white forever, in 1.8-second
    /// cycles, until OnStep3 stops it.
    /// </summary>
    IEnumerator OnStep2Animation()
    {
        GameObject Timegauage = TimeGauge.transform.Find("TimeGauageObj").transform.Find("TimeGauage").gameObject;

        GameObject star1 = Stars.transform.Find("STAR1").gameObject;
        GameObject star2 = Stars.transform.Find("STAR2").gameObject;
        GameObject star3 = Stars.transform.Find("STAR3").gameObject;
        GameObject star4 = Stars.transform.Find("STAR4").gameObject;
        GameObject star5 = Stars.transform.Find("STAR5").gameObject;

        while (true)
        {
            TweenColor.Begin(star1, .9f, Color.clear);
            TweenColor.Begin(star2, .9f, Color.clear);
            TweenColor.Begin(star3, .9f, Color.clear);
            TweenColor.Begin(star4, .9f, Color.clear);
            TweenColor.Begin(star5, .9f, Color.clear);
            TweenColor.Begin(Timegauage, .9f, Color.clear);
            yield return new WaitForSeconds(.9f);
            TweenColor.Begin(star1, .9f, Color.white);
            TweenColor.Begin(star2, .9f, Color.white);
            TweenColor.Begin(star3, .9f, Color.white);
            TweenColor.Begin(star4, .9f, Color.white);
            TweenColor.Begin(star5, .9f, Color.white);
            TweenColor.Begin(Timegauage, .9f, Color.white);
            yield return new WaitForSeconds(.9f);
        }
    }

    private void OnStep3()
    {
        // StopAllCoroutines also halts every other coroutine on this component, including a save
        // request that is still waiting. The stars and gauge are then tweened back to white over
        // 0.4 s, so the blink never ends half faded.
        StopCoroutine("OnStep2Animation"); StopAllCoroutines();
        GameObject Timegauage = TimeGauge.transform.Find("TimeGauageObj").transform.Find("TimeGauage").gameObject;

        GameObject star1 = Stars.transform.Find("STAR1").gameObject;
        GameObject star2 = Stars.transform.Find("STAR2").gameObject;
        GameObject star3 = Stars.transform.Find("STAR3").gameObject;
        GameObject star4 = Stars.transform.Find("STAR4").gameObject;
        GameObject star5 = Stars.transform.Find("STAR5").gameObject;

        TweenColor.Begin(star1, .4f, Color.white);
        TweenColor.Begin(star2, .4f, Color.white);
        TweenColor.Begin(star3, .4f, Color.white);
        TweenColor.Begin(star4, .4f, Color.white);
        TweenColor.Begin(star5, .4f, Color.white);
        TweenColor.Begin(Timegauage, .4f, Color.white);
    }

    private void OnStep4()
    {
    }

    private void OnStep5()
    {
        // Lowers the tutorial BGM to volume 0 before the clip plays; OnStep6 raises it back to
        // 0.3.
        AudioSource dtAudio = SoundManager.StoredAudioSource[Sound.BGM_STU_DT.Name()] as AudioSource;
        if (dtAudio != null)
        {
            SoundManager.TweenVolumeTo(dtAudio, 0, 0.6f);
        }

        StartCoroutine(OnStep4PlayMp3());
    }

    /// <summary>
    /// Plays the tutorial clip three times, at pitch 2.0, 1.5 and 1.2, switching the speed-icon
    /// sprite at each stage and playing an effect sound between stages. With the 1-second lead-in
    /// and six waits of _mp3WaitTime, OnStep6 runs about 9.4 s after the start.
    /// </summary>
    IEnumerator OnStep4PlayMp3()
    {
        iTween.PunchScale(Mp3PlayIcon, iTween.Hash("x", 0.06f, "y", 0.06f, "time", 0.9f));

        yield return new WaitForSeconds(1f);

        _mp3File = SoundManager.PlaySound(Sound.TUT_LISTENING);
        SoundManager.TweenPitchTo(_mp3File, 2.0f, 0);

        SpeedIcon.transform.GetComponent<UISprite>().spriteName = "velocity_img07";
        iTween.PunchScale(Mp3PlayIcon, iTween.Hash("x", 0.06f, "y", 0.06f, "time", 0.9f));

        yield return new WaitForSeconds(_mp3WaitTime);

        iTween.PunchScale(Mp3PlayIcon, iTween.Hash("x", 0.06f, "y", 0.06f, "time", 0.9f));
        SoundManager.PlaySound(Sound.EFF_STU_DT_EFF_01);
        SpeedIcon.transform.GetComponent<UISprite>().spriteName = "velocity_img05";

        yield return new WaitForSeconds(_mp3WaitTime);

        _mp3File = SoundManager.PlaySound(Sound.TUT_LISTENING);
        SoundManager.TweenPitchTo(_mp3File, 1.5f, 0);
        iTween.PunchScale(Mp3PlayIcon, iTween.Hash("x", 0.06f, "y", 0.06f, "time", 0.9f));

        yield return new WaitForSeconds(_mp3WaitTime);

        iTween.PunchScale(Mp3PlayIcon, iTween.Hash("x", 0.06f, "y", 0.06f, "time", 0.9f));
        SoundManager.PlaySound(Sound.EFF_STU_DT_EFF_01);
        SpeedIcon.transform.GetComponent<UISprite>().spriteName = "velocity_img03";

        yield return new WaitForSeconds(_mp3WaitTime);

        _mp3File = SoundManager.PlaySound(Sound.TUT_LISTENING);
        SoundManager.TweenPitchTo(_mp3File, 1.2f, 0);
        iTween.PunchScale(Mp3PlayIcon, iTween.Hash("x", 0.06f, "y", 0.06f, "time", 0.9f));

        yield return new WaitForSeconds(_mp3WaitTime);

        SoundManager.PlaySound(Sound.EFF_STU_DT_EFF_01);

        yield return new WaitForSeconds(_mp3WaitTime);

        // The next step opens only once the demo ends, because OnStepController skipped it for
        // index 4.
        OnStep6();
    }

    private void OnStep6()
    {
       // This also runs when "Step5" arrives. By then OnStepController has already opened the same
       // step, so this SetActive(true) repeats it.
       Steps[_currentIndex + 1].SetActive(true);

       // Resets the speed icon to the velocity_img05 sprite and brings the BGM back to 0.3. It
       // then starts the linking-word blank animation with the blank's number hidden.
       SpeedIcon.transform.GetComponent<UISprite>().spriteName = "velocity_img05";

        AudioSource dtAudio = SoundManager.StoredAudioSource[Sound.BGM_STU_DT.Name()] as AudioSource;
        if (dtAudio != null)
        {
            SoundManager.TweenVolumeTo(dtAudio, 0.3f, 0.6f);
        }

        iTween.PunchScale(SpeedIcon.gameObject, iTween.Hash("x", 1.3, "y", 1.3, "time", 0.5f));

        LinkingWord.GetComponent<ListeningBlankLabelManager>().LabelNumber.SetActive(false);
        LinkingWord.GetComponent<ListeningBlankLabelManager>().OnBlankAnimation();
    }

    private void OnStep7()
    {
        Mp3PlayIcon.SetActive(false);

        LinkingWord.GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.LINKING);
        // Prefills the linking-word label with fixed text, and typed characters are appended to
        // that text.
        LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = "Think abou";
    }

    private void OnStep8()
    {
        // Enables typing, silences the BGM and starts the clip loop, which repeats until the
        // answer is judged.
        _isKeyboardInputMode = true;

        AudioSource dtAudio = SoundManager.StoredAudioSource[Sound.BGM_STU_DT.Name()] as AudioSource;
        if (dtAudio != null)
        {
            SoundManager.TweenVolumeTo(dtAudio, 0f, 0.6f);
        }

        _isLoopState = true;
        StartCoroutine(OnStep8Mp3LoopPlay());
    }

    /// <summary>
    /// After a 1-second delay, replays the clip at pitch 1.5 every 1.6 s while _isLoopState stays
    /// true. Clearing the flag ends the loop at the next check, not at once.
    /// </summary>
    IEnumerator OnStep8Mp3LoopPlay()
    {
        yield return new WaitForSeconds(1f);

        while (_isLoopState)
        {
            _mp3File = SoundManager.PlaySound(Sound.TUT_LISTENING);
            SoundManager.TweenPitchTo(_mp3File, 1.5f, 0);

            yield return new WaitForSeconds(1.6f);
        }
    }

    /// <summary>
    /// 디버깅 키보드 셋팅
    /// </summary>
    /// <param name="isState"></param>
    public void SetPcModeKeyboardActiveSetting(bool isState)
    {
        _isKeyboardInputMode = isState;
    }

    /// <summary>
    /// sender carries the typed text and is appended through string concatenation. As in Update,
    /// the length limit is checked before appending.
    /// </summary>
    private void OnWordReceiver(object sender, EventArgs e)
    {
        if (LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length <= 12)
        {
            LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text += sender;
        }
    }

    /// <summary>
    /// Removes the last character and leaves an empty label unchanged.
    /// </summary>
    private void OnBackSpaceButton(object sender, EventArgs e)
    {
        if (LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length > 0)
        {
            LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Remove(LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length - 1);
        }
    }

    private void OnSubmitButton(object sender, EventArgs e)
    {
        // Matching ignores case through ToLower. A correct answer is rewritten in CorrectWord's
        // own casing and marked correct; it also opens the next step, ends the clip loop and
        // restores the BGM. A wrong answer plays the warning, shows StepIncorrect and ends the
        // loop, and that panel later restarts the loop through "StepInCorrect".
        string CorrectWord = LinkingWord.GetComponent<ListeningBlankLabelManager>().CorrectWord;
        string MyAnswerLabelWord = LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text;

        // Typing is turned off before judging, for both outcomes.
        _isKeyboardInputMode = false;

        if (CorrectWord.ToLower().Equals(MyAnswerLabelWord.ToLower()))
        {
            SoundManager.PlaySound(Sound.EFF_STU_DT_COR);
            LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = LinkingWord.GetComponent<ListeningBlankLabelManager>().CorrectWord;
            LinkingWord.GetComponent<ListeningBlankLabelManager>().OnOXAnimation(true);
            LinkingWord.GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.LABEL);

            Steps[_currentIndex + 1].SetActive(true);

            _isLoopState = false;

            AudioSource dtAudio = SoundManager.StoredAudioSource[Sound.BGM_STU_DT.Name()] as AudioSource;
            if (dtAudio != null)
            {
                SoundManager.TweenVolumeTo(dtAudio, 0.3f, 0.6f);
            }
        }
        else
        {
            SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
            LinkingWord.GetComponent<ListeningBlankLabelManager>().OnOXAnimation(false);
            StepIncorrect.SetActive(true);

            _isLoopState = false;
        }
    }

    /// <summary>
    /// Silences the BGM and turns the similar-word slot into a blank. It then replaces the custom
    /// keyboard with the multiple-choice buttons.
    /// </summary>
    private void OnStep9()
    {
        AudioSource dtAudio = SoundManager.StoredAudioSource[Sound.BGM_STU_DT.Name()] as AudioSource;
        if (dtAudio != null)
        {
            SoundManager.TweenVolumeTo(dtAudio, 0f, 0.6f);
        }

        SimilarWord.GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.SIMILAR);
        SimilarWord.GetComponent<ListeningBlankLabelManager>().OnBlankAnimation();
        SimilarWord.GetComponent<ListeningBlankLabelManager>().LabelNumber.SetActive(false);

        CustomKeyboard.SetActive(false);
        MultiChoiceParent.SetActive(true);
    }

    public void OnSimilarButtonReceive(GameObject btn)
    {
        // btn is the root object of the chosen answer, and its text is read through the
        // Button/Label child path. A correct pick fills the slot, hides that button, opens the
        // next step, ends the loop and restores the BGM to 0.3.
        string btnLabel = btn.transform.Find("Button").transform.Find("Label").GetComponent<UILabel>().text.ToLower();

        if (SimilarWord.GetComponent<ListeningBlankLabelManager>().CorrectWord.ToLower().ToLower().Equals(btnLabel.ToLower()))
        {
            SoundManager.PlaySound(Sound.EFF_STU_DT_COR);
            SimilarWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = SimilarWord.GetComponent<ListeningBlankLabelManager>().CorrectWord;
            SimilarWord.GetComponent<ListeningBlankLabelManager>().OnOXAnimation(true);
            SimilarWord.GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.LABEL);
            Steps[_currentIndex + 1].SetActive(true);
            btn.SetActive(false);

            _isLoopState = false;

            AudioSource dtAudio = SoundManager.StoredAudioSource[Sound.BGM_STU_DT.Name()] as AudioSource;
            if (dtAudio != null)
            {
                SoundManager.TweenVolumeTo(dtAudio, 0.3f, 0.6f);
            }
        }
        else
        {
            SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
            SimilarWord.GetComponent<ListeningBlankLabelManager>().OnOXAnimation(false);
            StepIncorrect.SetActive(true);

            _isLoopState = false;

            // On a wrong pick, the incorrect panel's next button is given the key name "Next".
            StepIncorrect.transform.Find("Ment").transform.Find("Next").transform.Find("Btn_Next").GetComponent<ListeningTutoButtonEvent>().KeyName = "Next";
        }
    }
}
