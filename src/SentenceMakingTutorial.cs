/*
 * Manages the tutorial scene's music, channel state and SENTENCE_MODE preference, setting EXPERT
 * again on leaving.
 */
using UnityEngine;
using com.timecontents.tp.client;

public class SentenceMakingTutorial : MonoBehaviour
{
	void Awake() {

		// Removed while the tutorial runs; OnDestroy restores it.
		PlayerPrefs.DeleteKey("SENTENCE_MODE");

		SoundManager.PlaySound(Sound.BGM_STU_TT, true);
	}

	void Start ()
	{

		BattleSocketManager.ChangeChannelState(SessionStateType.Playing_Chapter);

	}

	void OnDestroy()
	{

		BattleSocketManager.ChangeChannelState(SessionStateType.MoveToTr);

		AudioSource bgmSource = SoundManager.StoredAudioSource [Sound.BGM_STU_TT.Name ()] as AudioSource;

		if (bgmSource != null) {
			bgmSource.Stop ();
		}

		PlayerPrefs.SetString("SENTENCE_MODE", "EXPERT");
	}
}
