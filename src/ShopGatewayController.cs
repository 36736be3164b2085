/*
 * On start, restarts background music if any looping `AudioSource` on `SoundManager` is stopped:
 * it replays the source saved under "StoredSoundName", or else picks one of two BGM tracks at
 * random.
 */
using UnityEngine;

public class ShopGatewayController :MonoBehaviour {

	public GameObject MainContents;

	private string B2C_HOMEPAGE_URL = null;

	void Start()
	{
		bool flag = true;
		AudioSource[] audios = SoundManager.Instance.GetComponents<AudioSource>();
		foreach (AudioSource audio in  audios) 
		{
			// One idle looping source is enough to clear `flag`. If no source loops, nothing is
			// played.
			if(audio.loop && !audio.isPlaying)
			{
				flag = false;
			}
		}

		if(!flag)
		{
			string StoredSoundName = PlayerPrefs.GetString("StoredSoundName");
			if(!string.IsNullOrEmpty(StoredSoundName))
			{
				AudioSource aso = SoundManager.StoredAudioSource[StoredSoundName] as AudioSource;
				if(aso != null) {
					aso.Play();
				}
			} else {
				SoundManager.PlaySoundRandomly(true, Sound.BGM_COM_BC,Sound.BGM_COM_LH);
			}
		}
	}
}
