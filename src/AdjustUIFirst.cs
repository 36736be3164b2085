/*
 * Lays out the first-screen speech bubble once at startup, leaving a 110-unit margin on each side
 * of the scaled screen width. It then lines up the character, the label and the skip and next
 * buttons along the bubble's bottom row.
 */
using UnityEngine;

public class AdjustUIFirst : MonoBehaviour
{
	public Camera _camera;
	public UISprite mentBG;
	public UISprite mentCharacter;
	public UILabel mentLabel;

	public GameObject btnSkip, btnNext;

	void Start()
	{
		// With orthographicSize 1 and 1000 pixels, the bubble is 780 wide and starts at -390. The
		// label gets 410, and the buttons sit at -320 and 337.
		float _widthResizeValue = _camera.orthographicSize * Screen.width - 220;
		mentBG.transform.localPosition = new Vector3(-_camera.orthographicSize * Screen.width / 2 + 110, mentBG.transform.localPosition.y, 0);
		mentBG.GetComponent<UISprite>().width 
			= (int)_widthResizeValue;
		mentCharacter.transform.localPosition = new Vector3(mentBG.transform.localPosition.x, mentCharacter.transform.localPosition.y, mentCharacter.transform.localPosition.z);
		mentLabel.transform.localPosition = new Vector3(mentBG.transform.localPosition.x + 275f, mentLabel.transform.localPosition.y, mentLabel.transform.localPosition.z);
		mentLabel.width = (int)(_widthResizeValue - 370f);
		btnSkip.transform.localPosition = new Vector3(-_widthResizeValue * 0.5f + 70, -218f, btnSkip.transform.localPosition.z);
		btnNext.transform.localPosition = new Vector3(_widthResizeValue * 0.5f -53, -218, btnNext.transform.localPosition.z);
	}
}
