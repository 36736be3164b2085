/*
 * Stretches the bubble to the scaled screen width at startup, as with the character layout but
 * without a character sprite. The label therefore starts only 50 units inside the bubble's left
 * edge and is 250 units narrower than the bubble.
 */
using UnityEngine;

public class AdjustUINoCharacter : MonoBehaviour
{
	public Camera _camera;
	public UISprite mentBG;
	public UILabel mentLabel;

	public GameObject btnSkip, btnNext;

	void Start()
	{
		float _widthResizeValue = _camera.orthographicSize * Screen.width * 0.97f;
		mentBG.transform.localPosition = new Vector3(-(_widthResizeValue * 0.5f), mentBG.transform.localPosition.y, 0);
		mentBG.GetComponent<UISprite>().width = (int)_widthResizeValue;
		mentLabel.transform.localPosition = new Vector3(mentBG.transform.localPosition.x + 50f, mentLabel.transform.localPosition.y, mentLabel.transform.localPosition.z);
		// At a bubble width of 970 units, the label is 720 wide.
		mentLabel.width = (int)(_widthResizeValue - 250f);
		btnSkip.transform.localPosition = new Vector3(_widthResizeValue * 0.5f - 100f, 280, btnSkip.transform.localPosition.z);
		btnNext.transform.localPosition = new Vector3(_widthResizeValue * 0.5f - 100f, -260f, btnNext.transform.localPosition.z);
	}
}
