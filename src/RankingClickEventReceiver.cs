/*
 * Handles a click on the ranking popup's buttons. OKBtn and CloseBtn both play the click sound and
 * send DestroyRoot to the object tagged RankingChange, and any other targetName only plays the
 * sound.
 */
using UnityEngine;

public class RankingClickEventReceiver : MonoBehaviour {
	
	public  string targetName;
	
	void OnClick(){		
		SoundManager.PlaySound (Sound.EFF_BTN_CLK);
				
		if("OKBtn".Equals(targetName)){
			GameObject clickTarget = GameObject.FindGameObjectWithTag("RankingChange");//차일드 말고 할려면 이렇게.. 
			
			if(clickTarget != null){
				clickTarget.SendMessage("DestroyRoot");//지워라잉 !
			}
			
		}else if("CloseBtn".Equals(targetName)){
			GameObject clickTarget = GameObject.FindGameObjectWithTag("RankingChange");//차일드 말고 할려면 이렇게.. 
			
			if(clickTarget != null){
				clickTarget.SendMessage("DestroyRoot");//지워라잉
			}
		}
	}
}
