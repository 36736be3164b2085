/*
 * Sizes the speech-bubble layout to the screen once at startup. The bubble width comes from the
 * camera's orthographic size and the screen width. The character, label and both buttons are then
 * placed relative to that width and to the bubble's left edge.
 */
using UnityEngine;

public class AdjustUI : MonoBehaviour
{
	public Camera _camera;
	public UISprite mentBG;
	public UISprite mentCharacter;
	public UILabel mentLabel;

	public GameObject btnSkip, btnNext;

	void Start()
	{
		// For example, orthographicSize 1 on a 1000-pixel screen gives 970 units, so the bubble
		// starts at -485.
		float _widthResizeValue = _camera.orthographicSize * Screen.width * 0.97f;
		mentBG.transform.localPosition = new Vector3(-(_widthResizeValue * 0.5f), mentBG.transform.localPosition.y, 0);
		mentBG.GetComponent<UISprite>().width = (int)_widthResizeValue;
		mentCharacter.transform.localPosition = new Vector3(mentBG.transform.localPosition.x, mentCharacter.transform.localPosition.y, mentCharacter.transform.localPosition.z);
		mentLabel.transform.localPosition = new Vector3(mentBG.transform.localPosition.x + 287f, mentLabel.transform.localPosition.y, mentLabel.transform.localPosition.z);
		mentLabel.width = (int)(_widthResizeValue - 520f);
		btnSkip.transform.localPosition = new Vector3(_widthResizeValue * 0.5f - 100f, 280, btnSkip.transform.localPosition.z);
		btnNext.transform.localPosition = new Vector3(_widthResizeValue * 0.5f - 100f, -260f, -1f);
	}
}
