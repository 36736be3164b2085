using System;
using UnityEngine;

/// <summary>
/// 리스닝 진행 컨트롤 (ListeningRoot). Checks the learner's answers against the blank labels that
/// ListeningWordMakeManager lays out under LISTENING_BLANK_PARENT: a multiple-choice word for the
/// next SIMILAR blank, typed text for the next LINKING blank.
/// </summary>
public class ListeningManager : MonoBehaviour
{
    public GameObject CalbezoExplain;                                               // CalbezoExplain
    public GameObject ChoiceButtonParent;                                           // 객관식 버튼 부모

    private void Start()
    {
        CustomKeyboardManager.OnWordReceiver += OnWordReceiver;
        CustomKeyboardManager.OnSubmitPress += OnSubmitButton;
        CustomKeyboardManager.OnBackSpacePress += OnBackSpaceButton;
    }

    void OnDestroy()
    {
        CustomKeyboardManager.OnWordReceiver -= OnWordReceiver;
        CustomKeyboardManager.OnSubmitPress -= OnSubmitButton;
        CustomKeyboardManager.OnBackSpacePress -= OnBackSpaceButton;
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
