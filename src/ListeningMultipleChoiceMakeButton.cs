/*
 * Sizes a choice button to fit its text. It sets the label and widens the background sprite to the
 * label width plus a margin on each side. It then resizes the collider to cover the new background
 * and returns the horizontal space the button takes.
 */
using UnityEngine;

public class ListeningMultipleChoiceMakeButton : MonoBehaviour
{
		public BoxCollider ButtonCollider;
		public GameObject BG;
		public GameObject Label;

		private float _margin = 20;

		public float OnLabelSetting(string text)
		{
				Label.GetComponent<UILabel>().text = text;
				Label.GetComponent<UILabel>().MakePixelPerfect();

				// Reset the x scale to 1 so that the sprite's pixel width set next is the width
				// that is drawn.
				BG.transform.localScale = new Vector3(1, BG.transform.localScale.y, BG.transform.localScale.z);
				// Example: a label 100 wide gives a background 100 + 20 * 2 = 140 wide.
				BG.GetComponent<UISprite>().width = (int)(Label.GetComponent<UILabel>().width + _margin*2);
			
				Label.transform.localPosition = new Vector3(_margin, Label.transform.localPosition.y, Label.transform.localPosition.z);

				// Centring at half the width makes the box span x from 0 to the width.
				ButtonCollider.center = new Vector3(BG.GetComponent<UISprite>().width/2f, ButtonCollider.center.y, ButtonCollider.center.z);
				ButtonCollider.size = new Vector3(BG.GetComponent<UISprite>().width, BG.GetComponent<UISprite>().height, 1);

				// Background width plus one more margin, e.g. 140 + 20 = 160.
				return BG.GetComponent<UISprite>().width + _margin;
		}
}
