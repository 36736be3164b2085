/*
 * Shows the mailBG placeholder only while the email field is empty and unfocused. At start, it is
 * shown only when no login email was saved.
 */
using UnityEngine;

public class emailBG : MonoBehaviour {
	
	public GameObject mailBG;

	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetString("LOGIN_EMAIL") == null || PlayerPrefs.GetString("LOGIN_EMAIL") == "")
		{
			mailBG.SetActive(true);
		}else{
			mailBG.SetActive(false);
		}
	}
	

	void Update () {
		
	}
	
	void OnSelect (bool isSelected){
		
		if (isSelected) {
			mailBG.SetActive(false);
		}
		
		else {
			if(gameObject.GetComponent<UIInput>().text == "" || gameObject.GetComponent<UIInput>().text == null){
				mailBG.SetActive(true);
			}else{
				mailBG.SetActive(false);
			}
		}
		
	}
}
