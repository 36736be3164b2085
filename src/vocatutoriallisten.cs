/*
 * Plays a clip on a temporary object and fills a slider over the clip's length. When the slider
 * reaches 1, the object is destroyed and StartStudy05 is sent to the object tagged Voca_Tutorial.
 * ListenPlay resets the slider and the end flag, so it can run again.
 */
using UnityEngine;

public class VocaTutorialListen : MonoBehaviour {
	public UISlider _slider;
	public AudioClip bgSound;
	float len;
	float avg;
	bool isEnd;
	GameObject _audio;
	
	// Use this for initialization
	void Start () {
		len = bgSound.length;
	}
	
	void ListenPlay() {
		avg = 0;
		isEnd = false;
		_slider.sliderValue = 0;
		if (bgSound != null) {
			_audio = PlayClipAtPoint(bgSound, Camera.main.transform.position, 1, 1);
		}
	}
	
	void Update () {
		if(_audio != null) {
			// Adds the share of the clip played this frame, e.g. 0.02 s of a 2 s clip adds 0.01.
			avg += Time.deltaTime / len;		
			_slider.sliderValue = avg;
			// isEnd keeps StartStudy05 from being sent again on later frames.
			if (_slider.sliderValue == 1 && isEnd == false) {			// 끝나는 부분
				if (_audio != null) { Destroy(_audio); }
				isEnd = true;									// 중복방지
				_audio = null;
				
				GameObject tuto = GameObject.FindGameObjectWithTag("Voca_Tutorial");
				if(tuto != null){
					tuto.SendMessage("StartStudy05");
				}
			}
		}
		
	}
	
	/// <summary>
	/// Returns the new object so the caller can stop the sound by destroying it.
	/// </summary>
	GameObject PlayClipAtPoint(AudioClip clip, Vector3 position, float volume, float pitch) {
		GameObject obj = new GameObject();
		obj.transform.position = position;
		obj.AddComponent<AudioSource>();
		obj.GetComponent<AudioSource>().pitch = pitch;
		obj.GetComponent<AudioSource>().clip = clip;
		obj.GetComponent<AudioSource>().volume = volume;
		obj.GetComponent<AudioSource>().Play();
		return obj;
	}
}
