/*
 * Sets up and animates the answer buttons of the tutorial quiz. OnInitButtons fills each button
 * from the word list and records which one holds the right answer. OnCorrectButtonAnimationStart
 * then blinks that button until OnOnlyCorrectButtonEffect runs on a click or a bomb explosion,
 * disables every button and clears the blink flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 보기버튼 초기화
public class SpeedVocaSelectButtonSettingTuto : MonoBehaviour
{
    // 보기버튼
    public GameObject[] SelectButtons;
    // 정답버튼
    private GameObject _correctButton;
    // 정답버튼 애니메이션상태
    private bool _isCorrectAnimationState;

    // 보기버튼 초기화 [wordlist 데이터 기반으로 초기화]
    public void OnInitButtons(List<SpeedVocaWordInfo> words)
    {
        // Buttons are paired with words by position, so words needs at least as many entries as
        // SelectButtons. Each button gets its collider, full background alpha and localized label
        // back before its answer flag is set.
        int num = 0;
        foreach(GameObject sb in SelectButtons)
        {
            sb.SetActive(true);
            sb.GetComponent<BoxCollider>().enabled = true;
            sb.transform.Find("Background").gameObject.GetComponent<UISprite>().alpha = 1;
            UILocalize speak = sb.transform.Find("Label").GetComponent<UILocalize>();
            speak.key = words[num].transWord;
            speak.value = Localization.Get(speak.key);
            sb.GetComponent<SpeedVocaSelectEventTuto>().IsCorrect = false;
            // If several words are flagged, the last one becomes _correctButton. If none is
            // flagged, _correctButton keeps the button from the previous call.
            if (words[num].isRightAnswer)
            {
                sb.GetComponent<SpeedVocaSelectEventTuto>().IsCorrect = true;
                _correctButton = sb;
            }
            ++num;
        }
    }

    // 보기버튼 켜기/끄기 [시작할때와 끝나면 true 키고, 선택했을때는 off]
    public void OnActiveState(bool isActive)
    {
        foreach (GameObject sb in SelectButtons)
        {
            sb.SetActive(isActive);
        }
    }

    // 선택한 보기버튼의 정답상태에따른 애니메이션 효과 [정답은 인정, 오답은 비활성화]
    public void OnOnlyCorrectButtonEffect()
    {
        foreach (GameObject sb in SelectButtons)
        {
            sb.GetComponent<BoxCollider>().enabled = false;
            if (sb.GetComponent<SpeedVocaSelectEventTuto>().IsCorrect)
            {
                sb.GetComponent<SpeedVocaSelectEventTuto>().IsCorrect = false;
                // The right answer stays visible 0.4 seconds longer than the others before it is
                // hidden.
                StartCoroutine(OnCorrectWordActiveFalse(sb));
            }
            else
            {
                sb.SetActive(false);
            }
        }
        // Clearing the flag lets the blink loop exit at its next check, which can be up to 0.8
        // seconds later.
        OnCorrectButtonAnimationEnd();
    }

    // 정답 보기버튼 비활성화 [잠시 후 비활성화]
    private IEnumerator OnCorrectWordActiveFalse(GameObject btn)
    {
        yield return new WaitForSeconds(0.4f);
        btn.SetActive(false);
    }

    // 버튼 애니메이션 동작 [깜빡깜빡]
    public void OnCorrectButtonAnimationStart()
    {
        _isCorrectAnimationState = true;
        this.StartCoroutine("OnCorrectButtonAnimation");
    }

    // 버튼 애니메이션 효과 [깜빡깜빡]
    private IEnumerator OnCorrectButtonAnimation()
    {
        float time = 0.4f;
        // Each pass fades the background to 0.5 and back to 1 over 0.4 seconds each way.
        // Afterwards every background is reset to full alpha.
        while (_isCorrectAnimationState)
        {
            TweenAlpha.Begin(_correctButton.transform.Find("Background").gameObject, time, 0.5f, 0);
            yield return new WaitForSeconds(time);
            TweenAlpha.Begin(_correctButton.transform.Find("Background").gameObject, time, 1.0f, 0);
            yield return new WaitForSeconds(time);
        }

        foreach(GameObject sb in SelectButtons)
        {
            sb.transform.Find("Background").gameObject.GetComponent<UISprite>().alpha = 1;
        }
        yield return null;
    }

    // 보기버튼 애니메이션 종료
    private void OnCorrectButtonAnimationEnd()
    {
        _isCorrectAnimationState = false;
    }
}
