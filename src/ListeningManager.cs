using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 리스닝 진행 컨트롤 (ListeningRoot). Loads the chapter's sentences (tp4016) and takes each through
/// the parts on this object: ListeningWordMakeManager lays out its blanks under
/// LISTENING_BLANK_PARENT, ListeningSequenceSetting and ListeningSoundPlay run the listening
/// sequences SEQ_1_1 to SEQ_6 at their speeds, and ListeningStarManager takes a star for each
/// sequence from SEQ_2 on that ends with blanks left. Answers go to the next SIMILAR blank (a
/// multiple-choice word) or the next LINKING blank (typed text); the last sentence leads to the
/// chapter clear.
/// </summary>
public class ListeningManager : MonoBehaviour
{
    public GameObject CalbezoExplain;                                               // CalbezoExplain
    public GameObject ChoiceButtonParent;                                           // 객관식 버튼 부모

    private ArrayList _sentenceList;                                                // 문장 목록
    private int _sentenceIndex;
    private Hashtable _sentence;
    private ArrayList _labels;                                                      // 단어 라벨
    private ListeningSequenceType _sequenceType;

    private void Start()
    {
        CustomKeyboardManager.OnWordReceiver += OnWordReceiver;
        CustomKeyboardManager.OnSubmitPress += OnSubmitButton;
        CustomKeyboardManager.OnBackSpacePress += OnBackSpaceButton;

        ListeningSoundPlay.OnPlay3TimeFinished += OnPlayFinished;
        ListeningSoundPlay.OnMpFileNotFoundError += OnMp3NotFound;

        StartCoroutine(LoadData());
    }

    void OnDestroy()
    {
        CustomKeyboardManager.OnWordReceiver -= OnWordReceiver;
        CustomKeyboardManager.OnSubmitPress -= OnSubmitButton;
        CustomKeyboardManager.OnBackSpacePress -= OnBackSpaceButton;

        ListeningSoundPlay.OnPlay3TimeFinished -= OnPlayFinished;
        ListeningSoundPlay.OnMpFileNotFoundError -= OnMp3NotFound;
    }

    IEnumerator LoadData()
    {
        Hashtable ht_input = new Hashtable();
        ht_input["goods_code"] = ValueManager.getInstance.hashValue["goods_code"];
        ht_input["chapter_code"] = ValueManager.getInstance.hashValue["chapter_code"];
        ht_input["country_code"] = ValueManager.getInstance.OnCountryCode;

        WWW www = WWWFactory.create("tp4016", ht_input);
        WWWRetry retry = new WWWRetry(www, "tp4016", ht_input);
        yield return StartCoroutine(WWWFactory.isResult(retry));

        www = retry.WWW;
        if (!string.IsNullOrEmpty(www.error))
        {
            throw new Exception(www.error);
        }

        // As the other studies: an error code sends the player to the main menu, an empty chapter to the library.
        Hashtable htBody = JSonUtils.JSONStringToHashtable(www.text);
        if (!"0000".Equals(htBody["result_code"].ToString()))
        {
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
            yield break;
        }
        _sentenceList = htBody["list"] as ArrayList;
        if (_sentenceList.Count == 0)
        {
            PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController", "Event_OK_Target", this.gameObject, "Event_OK_Message", "GotoLibrary", "Set_Label", "COM_MSG_CONTENTS_ERROR"));
            yield break;
        }
        OnSentence(0);
    }

    private void GotoLibrary()
    {
        if (SceneManager.getInstance() != null)
        {
            SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute(), false);
        }
    }

    private void NetworkOKPressed()
    {
        if (SceneManager.getInstance() != null)
        {
            SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
        }
    }

    /// <summary>
    /// 문장 셋팅: blanks, the explanation (shown from SEQ_6), the choices for the SIMILAR blanks and
    /// full stars, then the first sequence. Past the last sentence the chapter is cleared.
    /// </summary>
    private void OnSentence(int index)
    {
        if (index >= _sentenceList.Count)
        {
            new CommonFunction().ChapterClearGo();
            return;
        }

        _sentenceIndex = index;
        _sentence = _sentenceList[index] as Hashtable;
        _labels = GetComponent<ListeningWordMakeManager>().OnSearchLinkingAndSimilarAndEtcWord(_sentence);

        CalbezoExplain.SetActive(true);
        CalbezoExplain.SendMessage("setLabel", _sentence.getObject("l_trans_sent_kr", "").ToString(), SendMessageOptions.DontRequireReceiver);
        CalbezoExplain.SetActive(false);

        OnChoiceButtonSetting();
        GetComponent<ListeningStarManager>().OnStarInit();
        OnSequence(ListeningSequenceType.SEQ_1_1);
    }

    /// <summary>
    /// 객관식 버튼: the similar words of every SIMILAR blank, shuffled onto the buttons under
    /// ChoiceButtonParent from left to right; buttons left over are hidden.
    /// </summary>
    private void OnChoiceButtonSetting()
    {
        ArrayList words = new ArrayList();
        foreach (GameObject label in _labels)
        {
            ListeningBlankLabelManager blank = label.GetComponent<ListeningBlankLabelManager>();
            foreach (DictionaryEntry similar in GetComponent<ListeningWordMakeManager>().SimilarWord)
            {
                if (blank.BlankType == ListeningBlankType.SIMILAR && similar.Key.ToString().ToLower().Equals(blank.CorrectWord.ToLower()))
                {
                    words.AddRange((string[])similar.Value);
                }
            }
        }
        object[] choices = words.ToArray();
        choices.ShuffleArray();

        ChoiceButtonParent.SetActive(choices.Length > 0);
        float x = 0f;
        ListeningMultipleChoiceMakeButton[] buttons = ChoiceButtonParent.GetComponentsInChildren<ListeningMultipleChoiceMakeButton>(true);
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].gameObject.SetActive(i < choices.Length);
            if (i < choices.Length)
            {
                buttons[i].transform.localPosition = new Vector3(x, buttons[i].transform.localPosition.y, buttons[i].transform.localPosition.z);
                x += buttons[i].OnLabelSetting(choices[i].ToString());
            }
        }
    }

    /// <summary>
    /// 시퀀스 시작: the sequence's words and speed badge, its pitch, then one play of the sentence.
    /// Blanks start blinking from SEQ_2, once the sentence has been heard three times.
    /// </summary>
    private void OnSequence(ListeningSequenceType type)
    {
        _sequenceType = type;
        _labels = GetComponent<ListeningSequenceSetting>().OnEachSequenceSetting(_labels, type);

        if (type == ListeningSequenceType.SEQ_2)
        {
            foreach (GameObject label in _labels)
            {
                ListeningBlankLabelManager blank = label.GetComponent<ListeningBlankLabelManager>();
                if (blank.BlankType == ListeningBlankType.SIMILAR || blank.BlankType == ListeningBlankType.LINKING)
                {
                    blank.OnBlankAnimation();
                }
            }
        }

        GetComponent<ListeningSoundPlay>().OnPinch(type);
        GetComponent<ListeningSoundPlay>().OnSettingSoundFileAndPlay(_sentence.getObject("sound_nm", "").ToString());
    }

    /// <summary>
    /// One play has ended: the next sequence follows, costing a star from SEQ_2 on; the sentence
    /// ends after SEQ_6 or with the last star.
    /// </summary>
    private void OnPlayFinished(object sender, EventArgs e)
    {
        if (_sequenceType < ListeningSequenceType.SEQ_2)
        {
            OnSequence(_sequenceType + 1);
        }
        else if (GetComponent<ListeningStarManager>().IsStarMinusAndContinueGame() && _sequenceType < ListeningSequenceType.SEQ_6)
        {
            OnSequence(_sequenceType + 1);
        }
        else
        {
            OnSentenceFinished();
        }
    }

    /// <summary>
    /// A missing MP3 is reported and the sequences go on without it.
    /// </summary>
    private void OnMp3NotFound(object sender, EventArgs e)
    {
        PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController", "Event_OK_Target", this.gameObject, "Event_OK_Message", "OnMp3NotFoundOK", "Set_Label", "COM_MSG_MP3_ERROR"));
    }

    private void OnMp3NotFoundOK()
    {
        OnPlayFinished(this, null);
    }

    private void OnSentenceFinished()
    {
        GetComponent<ListeningSoundPlay>().OnStopMp3();
        StopAllCoroutines();
        StartCoroutine(OnNextSentence());
    }

    /// <summary>
    /// The last mark's animation plays out before the next sentence is laid out.
    /// </summary>
    IEnumerator OnNextSentence()
    {
        yield return new WaitForSeconds(1f);

        OnSentence(_sentenceIndex + 1);
    }

    /// <summary>
    /// PC 키보드 입력: typed characters go into the next LINKING blank, Enter submits it.
    /// </summary>
    private void Update()
    {
        if (string.IsNullOrEmpty(Input.inputString))
        {
            return;
        }

        if (Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter))
        {
            PcEnterButtonEvent();
            return;
        }

        if (Input.GetKey(KeyCode.Backspace))
        {
            OnBackSpaceButton(this, null);
            return;
        }

        OnWordReceiver(Input.inputString, null);
    }

    /// <summary>
    /// 객관식 선택 확인: the chosen word answers the next SIMILAR blank. A right word fills the blank
    /// and hides its button, and the choices close once no SIMILAR blank is left.
    /// </summary>
    public bool IsChoiceWordCheckAndActiveStateSet(string word)
    {
        ListeningBlankLabelManager blank = NextBlank(ListeningBlankType.SIMILAR);
        if (blank == null)
        {
            return false;
        }

        if (!blank.CorrectWord.ToLower().Equals(word.ToLower()))
        {
            SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
            blank.OnOXAnimation(false);
            return false;
        }

        OnCorrect(blank);

        foreach (ListeningMultipleChoiceButtonEvent button in ChoiceButtonParent.GetComponentsInChildren<ListeningMultipleChoiceButtonEvent>())
        {
            if (button.transform.Find("Label").GetComponent<UILabel>().text.ToLower().Equals(word.ToLower()))
            {
                button.gameObject.SetActive(false);
                break;
            }
        }

        if (NextBlank(ListeningBlankType.SIMILAR) == null)
        {
            ChoiceButtonParent.SetActive(false);
        }
        return true;
    }

    /// <summary>
    /// PC 엔터 버튼: submits the text typed into the next LINKING blank; case is ignored.
    /// </summary>
    public void PcEnterButtonEvent()
    {
        ListeningBlankLabelManager blank = NextBlank(ListeningBlankType.LINKING);
        if (blank == null)
        {
            return;
        }

        string myAnswer = blank.Label.GetComponent<UILabel>().text;
        if (blank.CorrectWord.ToLower().Equals(myAnswer.ToLower()))
        {
            OnCorrect(blank);
        }
        else
        {
            SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
            blank.OnOXAnimation(false);
        }
    }

    private void OnCorrect(ListeningBlankLabelManager blank)
    {
        SoundManager.PlaySound(Sound.EFF_STU_DT_COR);
        blank.OnStopBlankAnimation();
        blank.Label.GetComponent<UILabel>().text = blank.CorrectWord;
        blank.OnOXAnimation(true);
        blank.OnWordState(ListeningBlankType.LABEL);

        if (NextBlank(ListeningBlankType.SIMILAR) == null && NextBlank(ListeningBlankType.LINKING) == null)
        {
            OnSentenceFinished();
        }
    }

    /// <summary>
    /// The unanswered blank of that type with the lowest Id, i.e. the first in word order.
    /// </summary>
    private ListeningBlankLabelManager NextBlank(ListeningBlankType type)
    {
        GameObject blankParent = GameObject.Find("LISTENING_BLANK_PARENT");
        if (blankParent == null)
        {
            return null;
        }

        ListeningBlankLabelManager next = null;
        foreach (ListeningBlankLabelManager blank in blankParent.GetComponentsInChildren<ListeningBlankLabelManager>())
        {
            if (blank.BlankType == type && (next == null || blank.Id < next.Id))
            {
                next = blank;
            }
        }
        return next;
    }

    private void OnWordReceiver(object sender, EventArgs e)
    {
        ListeningBlankLabelManager blank = NextBlank(ListeningBlankType.LINKING);
        if (blank != null)
        {
            // sender is the typed text, appended through its string conversion.
            blank.Label.GetComponent<UILabel>().text += sender;
        }
    }

    private void OnBackSpaceButton(object sender, EventArgs e)
    {
        ListeningBlankLabelManager blank = NextBlank(ListeningBlankType.LINKING);
        if (blank != null && blank.Label.GetComponent<UILabel>().text.Length > 0)
        {
            UILabel label = blank.Label.GetComponent<UILabel>();
            label.text = label.text.Remove(label.text.Length - 1);
        }
    }

    private void OnSubmitButton(object sender, EventArgs e)
    {
        PcEnterButtonEvent();
    }
}
