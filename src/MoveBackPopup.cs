/*
 * On click, hides the particle object if one is set, plays the click sound and tweens
 * registStep01to03 horizontally to PrevStep's negated x with a bounce.
 */
using UnityEngine;

public class MoveBackPopup : MonoBehaviour 
{
	public GameObject PrevStep;
	public GameObject particle;
	
	/// <summary>
	/// 확인 콜백.
	/// </summary>
	private void OnClick()
	{
		StopParticle();
		
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		
		TweenPosition.Begin(GameObject.Find("registStep01to03"), 0.5f, new Vector3(-PrevStep.transform.localPosition.x,0,0)).method = UITweener.Method.BounceOut;
	}
	
	private void StopParticle()
	{
		if(particle != null)
		{
			particle.SetActive(false);
		}
	}
}
