/*
 * Writes each UpdateProgressbar value to this object's slider, fetching the slider again on every
 * call.
 */
using UnityEngine;

public class Progressbar : MonoBehaviour 
{
	private UISlider slider;
	void Start () 
	{
		slider = GetComponent<UISlider>();
	}
	
	public void UpdateProgressbar(float val)
	{
		slider = GetComponent<UISlider>();
		slider.value = val;
    }
}
