/*
 * Forwards a click on any of the three answer buttons to the VocaCube object. It first clears its
 * VocaMissionController's IsKeyboardPress flag, then sends bridgeValidation with the clicked
 * button's own GameObject so the receiver knows which answer was chosen.
 */
using UnityEngine;

public class VocaMissonClickEventReceiver : MonoBehaviour {

	public string target;
	
	void OnClick(){

		// target.Equals throws if target is null.
		if(target.Equals("Answer_BTN01"))
		{
			GameObject gameObj = GameObject.Find("VocaCube");
			if(gameObj != null)
				{
				gameObj.GetComponent<VocaMissionController>().IsKeyboardPress=false;
				 gameObj.SendMessage("bridgeValidation",gameObject);
			}
		}else if(target.Equals("Answer_BTN02"))
		{
			GameObject gameObj = GameObject.Find("VocaCube");
			if(gameObj != null)
				{	
				gameObj.GetComponent<VocaMissionController>().IsKeyboardPress=false;
				 gameObj.SendMessage("bridgeValidation",gameObject);
			}
		}else if(target.Equals("Answer_BTN03"))
		{
			GameObject gameObj = GameObject.Find("VocaCube");
			if(gameObj != null)
				{
				gameObj.GetComponent<VocaMissionController>().IsKeyboardPress=false;
				 gameObj.SendMessage("bridgeValidation",gameObject);
			}
		
		}

    }
}
