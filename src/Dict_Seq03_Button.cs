/*
 * Sends this button's Label text to its grandparent sequence object through BtnLabelToInputText.
 * If DICT_SE03_BTN_STATE then reads N, it records the combo count and hides the button.
 */
using UnityEngine;

public class Dict_Seq03_Button : MonoBehaviour {

	
	public GameObject Sequence_03;
	public static int iSe03ComboCount; // 콤보를 세는 변수
	public GameObject TimeGauage;
	
	void OnClick()
	{
		TimeGauage = GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause");
		
		Sequence_03 = this.gameObject.transform.parent.transform.parent.gameObject;		
		Sequence_03.SendMessage("BtnLabelToInputText", gameObject.transform.Find("Label").GetComponent<UILabel>().text);

		if (PlayerPrefs.GetString("DICT_SE03_BTN_STATE").ToString() == "N") {
			iSe03ComboCount = ComboManager.getInstance.comboCount; 

			gameObject.SetActive(false);
		}
	}
}
