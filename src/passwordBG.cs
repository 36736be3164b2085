/*
 * Hides passwdBG while the input is selected and shows it again on deselect if the value is empty.
 */
using UnityEngine;

public class passwordBG : MonoBehaviour {
	
	public GameObject passwdBG;
	public UIInput pwdInput;
	public UILabel pwdLabel;
	void OnSelect (bool isSelected){
		
		if (isSelected) {
			passwdBG.SetActive(false);
			
		}
		
		else {
			if(gameObject.GetComponent<UIInput>().value == "" || gameObject.GetComponent<UIInput>().value == null){
				passwdBG.SetActive(true);
			}else{
				passwdBG.SetActive(false);
			}
		}
		
	}
}
