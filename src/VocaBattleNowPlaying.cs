/*
 * Loops a tap-hint animation. A finger sprite slides between its starting spot and a point 290
 * units to the left, enlarging at the midpoint as if lifting. Each time the finger lands, the left
 * and right word images swap their on and off sprites. Every step runs its tweens for 0.2 seconds
 * and waits the same time, so one full cycle takes 0.8 seconds.
 */
using UnityEngine;
using System.Collections;

public class VocaBattleNowPlaying : MonoBehaviour
{
	public GameObject Left;
	public GameObject Right;
	public GameObject Finger;
	
	float _delayTime = 0.2f;
	Vector3 _rightPosition;
	Vector3 _leftPosition;
	Vector3 _centerPosition;
	Vector3 _clickDownScale;
	Vector3 _clickUpScale;
	
	string _leftImgNameON = "img_word_b06_02_on";
	string _leftImgNameOFF  = "img_word_b06_02_off";
	string _rightImgNameON  = "img_word_b06_03_on";
	string _rightImgNameOFF  = "img_word_b06_03_off";
	
	void Start()
	{
		_rightPosition = Finger.transform.localPosition;
		_leftPosition = new Vector3(_rightPosition.x - 290, _rightPosition.y, _rightPosition.z);
		_centerPosition = new Vector3((_rightPosition.x + _leftPosition.x) * 0.5f, _rightPosition.y, _rightPosition.z);
		_clickDownScale = Finger.transform.localScale;
		// Scale used while the finger is over the centre: 1.4 times the resting scale read at
		// Start.
		_clickUpScale = _clickDownScale * 1.4f;
		
		StartCoroutine("MoveFinger");
	}
	
	IEnumerator MoveFinger()
	{
		bool isState = true;
		// isState is never cleared, so the loop runs until the coroutine is stopped or the object
		// is disabled.
		while(isState)
		{
			TweenScale.Begin(Finger.gameObject, _delayTime, _clickDownScale);
			TweenPosition.Begin(Finger.gameObject, _delayTime, _rightPosition);
			yield return new WaitForSeconds(_delayTime);

			Left.GetComponent<UISprite>().spriteName = _leftImgNameOFF;
			Right.GetComponent<UISprite>().spriteName = _rightImgNameON;
			
			TweenScale.Begin(Finger.gameObject, _delayTime, _clickUpScale);
			TweenPosition.Begin(Finger.gameObject, _delayTime, _centerPosition);
			yield return new WaitForSeconds(_delayTime);

			TweenScale.Begin(Finger.gameObject, _delayTime, _clickDownScale);
			TweenPosition.Begin(Finger.gameObject, _delayTime, _leftPosition);
			yield return new WaitForSeconds(_delayTime);

			Left.GetComponent<UISprite>().spriteName = _leftImgNameON;
			Right.GetComponent<UISprite>().spriteName = _rightImgNameOFF;
			
			TweenScale.Begin(Finger.gameObject, _delayTime, _clickUpScale);
			TweenPosition.Begin(Finger.gameObject, _delayTime, _centerPosition);
			yield return new WaitForSeconds(_delayTime);
		}
	}
}
