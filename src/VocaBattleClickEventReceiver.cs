/*
 * Routes button clicks in the battle screen by buttonKey. The left and right letter buttons pass
 * their label object to an ancestor four levels up with SendMessage "CubeAlphabetButton". The cube
 * in and out buttons message the object tagged VocaBattleRoot. Each frame, an object whose name
 * contains an underscore puts its own panel below its child panels.
 */
using UnityEngine;

public class VocaBattleClickEventReceiver : MonoBehaviour {
	public string buttonKey;
	public GameObject Cube;
	public GameObject Common;
	public GameObject SingleCount;
	public GameObject OwnSet;
	public GameObject btnLText;
	public GameObject btnRText;

	GameObject root;

	string[] nameList;

	//=============================================
	void Start ()
	{
		root = GameObject.FindGameObjectWithTag ("VocaBattleRoot");
	}

	//=============================================
	void Update ()
	{
		nameList = this.gameObject.name.Split ( '_' );

		// A name such as "3_END" splits into two parts. The loop also reaches this object's own
		// UIPanel, so that panel is set back to depth 1 afterwards.
		if (nameList.Length > 1 && nameList [1] != null) {
			foreach (UIPanel tmp in this.gameObject.GetComponentsInChildren<UIPanel>()) {
				tmp.depth = 2;
			}
			this.gameObject.GetComponent<UIPanel> ().depth = 1;
		}
	}

	//=============================================
	void OnClick() {

		if("BUTTON_LEFT".Equals(buttonKey)) {
			transform.parent.transform.parent.transform.parent.transform.parent.gameObject.SendMessage ("CubeAlphabetButton", btnLText);
			return;
		}
		if("BUTTON_RIGHT".Equals(buttonKey)) {
			transform.parent.transform.parent.transform.parent.transform.parent.gameObject.SendMessage ("CubeAlphabetButton", btnRText);
			return;
		}
		if("CUBE_IN".Equals(buttonKey)) {
			root.SendMessage ("CubeIn", this.Cube);
			return;
		}
		if("CUBE_OUT".Equals(buttonKey)) {
			root.SendMessage ("CubeOut");
			return;
		}
	}//func
}//class
