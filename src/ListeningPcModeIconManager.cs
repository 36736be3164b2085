/*
 * Loops a press animation for the enter icon. Each cycle tweens the finger down and smaller, then
 * switches the button sprite on. After a short hold it tweens the finger back up and switches the
 * sprite off. Start and stop share the loop flag and start or stop the coroutine by its name.
 */
using UnityEngine;
using System.Collections;

public class ListeningPcModeIconManager : MonoBehaviour
{
		public UISprite ButtonImage;
		public GameObject FingerImage;

		private bool _isLoop;

		private float _delayTime = 0.2f;

		private Vector3 _upPos = new Vector3(1.3f, -0.55f, 0);
		private Vector3 _downPos = new Vector3(1.3f, -0.12f, 0);

		private Vector3 _clickUpScale = new Vector3(1, 1.2f, 1);
		private Vector3 _clickDownScale = new Vector3(0.9f, 1.08f, 1);

		public void StartFingerAnimation()
		{
				_isLoop = true;
				StartCoroutine("FingerAnimation");
		}

		public void StopFingerAnimation()
		{
				_isLoop = false;
				// StopCoroutine by string only stops coroutines started by string, which matches
				// the call in StartFingerAnimation. Stopping this way can cut a cycle short, so
				// the sprite keeps whatever state it had at that moment.
				StopCoroutine("FingerAnimation");
		}

		private IEnumerator FingerAnimation()
		{
				// The flag is read only between cycles, so clearing it alone would let the current
				// cycle finish.
				while(_isLoop)
				{
						TweenScale.Begin(FingerImage.gameObject, _delayTime, _clickDownScale);
						TweenPosition.Begin(FingerImage.gameObject, _delayTime, _downPos);

						// Each full cycle takes 0.2 + 0.15 + 0.2 = 0.55 seconds.
						yield return new WaitForSeconds(_delayTime);

						ButtonImage.GetComponent<UISprite>().spriteName = "ico_enter_on";

						yield return new WaitForSeconds(0.15f);

						TweenScale.Begin(FingerImage.gameObject, _delayTime, _clickUpScale);
						TweenPosition.Begin(FingerImage.gameObject, _delayTime, _upPos);
						ButtonImage.GetComponent<UISprite>().spriteName = "ico_enter_off";

						yield return new WaitForSeconds(_delayTime);
				}

				yield return null;
		}
}
