/*
 * Fills the answer buttons with choice translations, marks which one is correct, and can blink
 * that button until an answer is resolved. OnInitButtons takes a round's choice list and records
 * the correct button, which the blink coroutine later uses. OnOnlyCorrectButtonEffect disables
 * every button, hides wrong ones at once and the correct one after 0.4 seconds, and ends the blink
 * loop. OnActiveState shows or hides every button at full alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpeedVocaSelectButtonSetting : MonoBehaviour 
{
    public GameObject[] SelectButtons;
    private GameObject _correctButton;
    private bool _isCorrectAnimationState;
    
	// Use this for initialization
    public void OnInitButtons(List<SpeedVocaWordInfo> words, bool isAnimationStart)
    {
        int index = 0;
        foreach (GameObject btn in SelectButtons)
        {
            btn.SetActive(true);
            btn.GetComponent<BoxCollider>().enabled = true;
            if (ValueManager.getInstance.OnCountryCode == "JP")
            {
                // JP labels go through Calbezo. A single line is centred by half its total length,
                // and each extra line shifts the text up by 20.
                btn.transform.Find("Calbezo").SendMessage("setLabel", words[index].transWord);
                
                int lineChangeCount = btn.transform.Find("Calbezo").GetComponent<Calbezo_Explain>().LineChangeCount;
                if (lineChangeCount == 0)
                {
                    float totalWordLength = btn.transform.Find("Calbezo").GetComponent<Calbezo_Explain>().CalbezoTotalWordLength;
                    btn.transform.Find("Calbezo").localPosition = new Vector3(-totalWordLength / 2, 0, -2);
                }
                else
                {
                    btn.transform.Find("Calbezo").localPosition = new Vector3(-165, lineChangeCount * 20, -2);
                }
            }
            else
            {
                // Arabic text is converted when the saved Language preference names
                // Language.Arabic.
                if (Language.Arabic.ToString().Equals(PlayerPrefs.GetString("Language")))
                {
                    btn.transform.Find("Label").gameObject.GetComponent<UILabel>().text = words[index].transWord.ConvertToArabic();
                }
                else
                {
                    btn.transform.Find("Label").gameObject.GetComponent<UILabel>().text = words[index].transWord;
                }
            }
            // Reset first, since the same buttons are reused every round.
            btn.GetComponent<SpeedVocaSelectEvent>().IsCorrect = false;
            if (words[index].isRightAnswer)
            {
                btn.GetComponent<SpeedVocaSelectEvent>().IsCorrect = true;
                // If several words are flagged correct, the last such button is kept.
                _correctButton = btn;
            }
            index++;
        }
        if (isAnimationStart)
        {
            _isCorrectAnimationState = true;
            // Started by name; the loop ends through the _isCorrectAnimationState flag rather than
            // StopCoroutine.
            StartCoroutine("OnCorrectButtonAnimation");
        }
    }

    public void OnActiveState(bool isActive)
    {
        foreach (GameObject btn in SelectButtons)
        {
            btn.transform.Find("Background").gameObject.GetComponent<UISprite>().alpha = 1.0f;
            btn.SetActive(isActive);
        }
    }

    public void OnOnlyCorrectButtonEffect()
    {
        foreach (GameObject btn in SelectButtons)
        {
            btn.transform.Find("Background").GetComponent<UISprite>().alpha = 1.0f;
            btn.GetComponent<BoxCollider>().enabled = false;
            if (btn.GetComponent<SpeedVocaSelectEvent>().IsCorrect)
            {
                // Cleared here; OnInitButtons sets it again for the next round.
                btn.GetComponent<SpeedVocaSelectEvent>().IsCorrect = false;
                StartCoroutine(OnCorrectWordActiveFalse(btn));
            }
            else
            {
                btn.SetActive(false);
            }
        }
        OnCorrectButtonAnimationEnd();
    }

    private IEnumerator OnCorrectWordActiveFalse(GameObject btn)
    {
        yield return new WaitForSeconds(0.4f);
        btn.SetActive(false);
    }

    private IEnumerator OnCorrectButtonAnimation()
    {
        float time = 0.4f;
        // Each cycle fades to 0.5 alpha and back over 0.8 seconds; the flag is checked only
        // between cycles, so blinking ends up to 0.8 seconds after the flag is cleared.
        while(_isCorrectAnimationState)
        {
            TweenAlpha.Begin(_correctButton.transform.Find("Background").gameObject, time, 0.5f, 0);
            yield return new WaitForSeconds(time);
            TweenAlpha.Begin(_correctButton.transform.Find("Background").gameObject, time, 1.0f, 0);
            yield return new WaitForSeconds(time);
        }
        // Restores full alpha on every button once blinking ends.
        foreach (GameObject btn in SelectButtons)
        {
            btn.transform.Find("Background").gameObject.GetComponent<UISprite>().alpha = 1.0f;
        }
        yield return null;
    }

    private void OnCorrectButtonAnimationEnd()
    {
        _isCorrectAnimationState = false;
    }
}
