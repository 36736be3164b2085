/*
 * Shows a slider value as a rounded percentage, so 0.456 becomes "46%".
 */
using UnityEngine;

public class SliderChangeListener : MonoBehaviour 
{
	private UILabel label;
	private void Awake() {
		label = GetComponent<UILabel>();
	}

	private void OnSliderChange(float val)
	{
		label.text = Mathf.RoundToInt(val * 100.0f) + "%";
	}
}
