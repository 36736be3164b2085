using UnityEngine;
using System.IO;

public class TextFileReadToEnd : MonoBehaviour {

	//★★Text File TermsAndConditions★★
	public GameObject TermsAndConditionsText;

	//★★Text File PrivateAndPolicy★★
	public GameObject PrivateAndPolicyText;

	// Use this for initialization
	void Start () {

		//★★StreamReader★★
		StreamReader readData = null;

		// The paths are relative to the working directory, so they resolve only when the project
		// folder is current, as in the editor.
		FileInfo termsAndConditions = new FileInfo("Assets/Resources/Textures/LoginRegist/termsAndconditions.txt");
		
		FileInfo privateAndPolicy = new FileInfo("Assets/Resources/Textures/LoginRegist/privateAndpolicy.txt");

		//★★Opentext2★★
		TextReader readToEndData = termsAndConditions.Exists ? termsAndConditions.OpenText() : null;

		TextReader readToprivatedata = privateAndPolicy.Exists ? privateAndPolicy.OpenText () : null;

		if (readData != null)
			readData.DiscardBufferedData();
		// Both readers are closed unread, and the labels get fixed text instead of the files'
		// contents.
		if (readToEndData != null)
			readToEndData.Close();

		if (readData != null)
			readData.DiscardBufferedData();
		if (readToprivatedata != null)
			readToprivatedata.Close();

		//★★set value for TermsAndConditionsText Text File★★
		TermsAndConditionsText.GetComponent<UILabel> ().text = "test";
		//★★set value for PrivateAndPolicyText★★
		PrivateAndPolicyText.GetComponent<UILabel> ().text = "test";



	}

	// Update is called once per frame
	void Update () {
	
	}
}
