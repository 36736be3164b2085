/*
 * Sends a clicked word button to the SentenceMK_LM object's ButtonEvent and learns the result
 * through a PlayerPrefs flag. The flag is set to Y here, and ButtonEvent sets it to N only on a
 * match; SendMessage runs synchronously, so the flag is settled before the check.
 */
using UnityEngine;

public class Sentence_NM_MK_Button : MonoBehaviour
{
	private GameObject _sentence_LM_Main;
	// Use this for initialization
	void Start () {
		_sentence_LM_Main = GameObject.Find("SentenceMK_LM");
	}

    void OnClick()
    {
        PlayerPrefs.SetString("SENTENCE_MAKING_LOW_MODE_BTN_STATE", "Y");

        _sentence_LM_Main.SendMessage("ButtonEvent", gameObject);

        // GetInt yields 0 for a missing key, so the first click ever stores 1.
        int _nClickCount = (int)PlayerPrefs.GetInt("SENTENCE_MAKING_LOW_MODE_CLICK_COUNT");
        _nClickCount++;
        PlayerPrefs.SetInt("SENTENCE_MAKING_LOW_MODE_CLICK_COUNT", _nClickCount);

        if (PlayerPrefs.GetString("SENTENCE_MAKING_LOW_MODE_BTN_STATE").ToString() == "N")
        {
            ComboManager.getInstance.CorrectAnswer();
            
            gameObject.SetActive(false);
        }
        else
        {
            ComboManager.getInstance.IncorrectAnswer();

            if (!Sentence_LM_Tutorial.isSentenceMakingBasicTutorialMode)
            {
                // Wrong presses lower the gauge only outside tutorial mode.
                _sentence_LM_Main.SendMessage("OnButtonMinuseGauge");
            }
        }
    }
}
