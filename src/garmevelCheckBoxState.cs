using UnityEngine;

public class garmevelCheckBoxState : MonoBehaviour {

	public GameObject InputBox;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Turning the box off clears the field, so a hidden value is never carried into the sign-up.
	/// </summary>
	void OnActivate(bool isStated)
	{
		if (isStated) {
						InputBox.GetComponent<UIInput>().enabled = true;
				}
				else
				{
						InputBox.GetComponent<UIInput>().enabled = false;
						InputBox.GetComponent<UIInput>().text = "";
				}
	}
}
