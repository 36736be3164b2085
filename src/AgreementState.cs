/*
 * Advances registration from the agreement step once both toggles are on. agreeSelected is reached
 * by message from AgreementEnable. It copies the academy name, homepage and logo into the third
 * step and slides the container so the third step sits where the first was. item_Normal is
 * activated on every call, whatever the toggles hold.
 */
using UnityEngine;

public class AgreementState : MonoBehaviour {

	public GameObject tearmAndConditions;
	public GameObject privateAndPolicy;
	public GameObject CompanyName;
	public GameObject HomePage;
	public GameObject TextureIcon;
    public GameObject item_RALVORIA;
    public GameObject item_Normal;
	public GameObject item_YoungJalWon;
	public GameObject ThirdName;
	public GameObject ThirdHomepage;
	public GameObject ThirdTexxtureIcon;
	public GameObject firstStep;
    public GameObject ThirdStep;
	void agreeSelected()
	{
		bool toggle1 = tearmAndConditions.GetComponent<UIToggle>().value;
		bool toggle2 = privateAndPolicy.GetComponent<UIToggle>().value;
		item_Normal.SetActive(true);
		if(toggle1)
		{
			if(toggle2)
			{
				ThirdName.GetComponent<UILabel> ().text = CompanyName.GetComponent<UILabel> ().text;
				ThirdHomepage.GetComponent<UILabel> ().text = HomePage.GetComponent<UILabel> ().text;
				ThirdTexxtureIcon.GetComponent<UITexture> ().mainTexture = TextureIcon.GetComponent<UITexture> ().mainTexture;
				GameObject registStep01to03 = GameObject.Find ("registStep01to03");
				float step = ThirdStep.transform.localPosition.x - firstStep.transform.localPosition.x;


				TweenPosition tween = TweenPosition.Begin(registStep01to03,0.5f, new Vector3(-step,0,0) );
				tween.method = UITweener.Method.EaseInOut;

				// Both toggles are cleared after moving on, so coming back to this step requires
				// agreeing again.
				tearmAndConditions.GetComponent<UIToggle> ().value = false;
				privateAndPolicy.GetComponent<UIToggle> ().value = false;
				ThirdStep.transform.Find("Panel").GetComponent<UIScrollView>().ResetPosition();
			}

		}
	}
}
