/*
 * Plays a clip when ListenPlay arrives and polls each frame until it stops. It then destroys the
 * temporary audio object and sends Study02End to the object tagged Voca_Tutorial.
 */
using UnityEngine;

public class VocaTutorialListenToStudy02 : MonoBehaviour {
	
	/// <summary>
	/// Starts true so Update does nothing until ListenPlay starts a clip; it stays true if bgSound
	/// is unset.
	/// </summary>
	private bool isEnd = true;
		
	public AudioClip bgSound;
	GameObject _audio;
	
	void ListenPlay() {
		if (bgSound != null) {
			_audio = PlayClipAtPoint(bgSound, Camera.main.transform.position, 1, 1);	
			isEnd = false;
		}
	}
	
	void Update () {
		if (isEnd == false) {
			// The clip stopping, not a timer, ends the step; isEnd is set so Study02End is sent
			// once.
			if (_audio.GetComponent<AudioSource>().isPlaying == false && _audio != null) { 
				Destroy(_audio);
				isEnd = true;
								
				GameObject tuto = GameObject.FindGameObjectWithTag("Voca_Tutorial");
				if(tuto != null){
					tuto.SendMessage("Study02End");	
				}
			}			
		}
	}
	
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
