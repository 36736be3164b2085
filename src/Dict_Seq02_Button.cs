/*
 * Handles a tap on one sequence 2 answer button. It sets DICT_SE02_BTN_STATE to Y, lets
 * Dictation_Sequence2 judge the button through ButtonEvent, and reads the flag back. N counts as
 * correct: the combo rises and the button hides. Any other value counts as wrong: in game mode it
 * costs gauge time, otherwise it advances the tutorial.
 */
using UnityEngine;

public class Dict_Seq02_Button : MonoBehaviour {

	public GameObject Sequence02;         

	public GameObject TimeGauage;

	public static int iSe02ComboCount; // 콤보를 세는 변수

    /// <summary>
    /// Penalty passed to MinusTimeGauage; before each use it is replaced with 1.1 in BASIC mode or
    /// 0.9 otherwise.
    /// </summary>
    float _minusSecond = 0.5f;
	void Start(){
		Sequence02 = GameObject.Find("Dictation_Sequence2");
		TimeGauage = GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause");
	}

	void OnClick(){

		// Set to Y first because SendMessage runs synchronously, so the value read back afterwards
		// comes from this ButtonEvent alone.
		PlayerPrefs.SetString( "DICT_SE02_BTN_STATE", "Y");			
		Sequence02.SendMessage("ButtonEvent", gameObject);

		if (PlayerPrefs.GetString("DICT_SE02_BTN_STATE").ToString() == "N") {
			ComboManager.getInstance.CorrectAnswer();
			iSe02ComboCount = ComboManager.getInstance.comboCount;


			gameObject.SetActive(false);
		}
		else {
			ComboManager.getInstance.IncorrectAnswer();
			//감점 해주기
			if(PlayerPrefs.GetString("DICT_GAME_MODE").ToString() == "GAME") {
				if(PlayerPrefs.GetString ("DICTATION_MODE").Equals("BASIC")) {
					_minusSecond = 1.1f;
				} else {
					_minusSecond = 0.9f;
				}

				TimeGauage.SendMessage("MinusTimeGauage", _minusSecond);
			}
			else {
				GameObject Tutorial = GameObject.FindGameObjectWithTag("Dictation_Tutorial");
				PlayerPrefs.SetString( "DICT_TUTO_NEXT_KEY", "SE02_INCORRECT");
				Tutorial.SendMessage("MainMentNext");
			}
		}
	}
}
