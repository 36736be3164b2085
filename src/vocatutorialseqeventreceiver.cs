/*
 * Forwards NGUI clicks to the object tagged Voca_Tutorial, choosing the message by targetName.
 * RE01 to RE04 send ValidationAnswer with "1" to "4". Answer_BTN01 and Answer_BTN02 send
 * ValidationSpell with this button's label text. Any other name sends nothing, and nothing is sent
 * when no tagged object exists.
 */
using UnityEngine;

public class VocaTutorialSEQEventReceiver : MonoBehaviour {
	public string targetName;
	
	void OnClick() {
		if (targetName.Equals("RE01")) {			
			GameObject tuto = GameObject.FindGameObjectWithTag("Voca_Tutorial");
			if(tuto != null){
				// "1" is the only value ValidationAnswer accepts as correct.
				tuto.SendMessage("ValidationAnswer","1");
			}
		} else if (targetName.Equals("RE02")) {	
			GameObject tuto = GameObject.FindGameObjectWithTag("Voca_Tutorial");
			if(tuto != null){
				tuto.SendMessage("ValidationAnswer","2");
			}
		} else if (targetName.Equals("RE03")) {
			GameObject tuto = GameObject.FindGameObjectWithTag("Voca_Tutorial");
			if(tuto != null){
				tuto.SendMessage("ValidationAnswer","3");
			}
		} else if (targetName.Equals("RE04")) {
			GameObject tuto = GameObject.FindGameObjectWithTag("Voca_Tutorial");
			if(tuto != null){
				tuto.SendMessage("ValidationAnswer","4");
			}
		} else if (targetName.Equals("Answer_BTN01")) {
			GameObject tuto = GameObject.FindGameObjectWithTag("Voca_Tutorial");
			if(tuto != null){
				// Sends the letter shown on this button, found by GetComponentInChildren, which
				// also checks the object itself; ValidationSpell compares it case-sensitively.
				tuto.SendMessage("ValidationSpell",this.gameObject.GetComponentInChildren<UILabel>().text);
			}
		} else if (targetName.Equals("Answer_BTN02")) {
			GameObject tuto = GameObject.FindGameObjectWithTag("Voca_Tutorial");
			if(tuto != null){
				tuto.SendMessage("ValidationSpell",this.gameObject.GetComponentInChildren<UILabel>().text);
			}
		} 

		
	}
	
}
