/*
 * Forwards its toggle state to the object tagged ConditionSetting, found once at Start. A toggle
 * named Checkbox_PrivateAndPolicy calls OnPrivateState and one named Checkbox_TearmAndConditions
 * calls OnTermState. Any other name, or a missing root, does nothing.
 */
using UnityEngine;

public class ConditionSelectButtonSetting : MonoBehaviour {

	private GameObject _root;
	// Use this for initialization
	void Start () {
		_root = GameObject.FindGameObjectWithTag ("ConditionSetting");
	}

	public void OnActivate(bool isActivate)
	{
		if(_root!=null){
            GameObject obj = gameObject;
            if (obj.name == "Checkbox_PrivateAndPolicy") {
                _root.SendMessage("OnPrivateState", isActivate);
            }
            else if(obj.name == "Checkbox_TearmAndConditions")
                _root.SendMessage("OnTermState", isActivate);
		}
	}

}
