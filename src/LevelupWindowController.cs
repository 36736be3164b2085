/*
 * Runs a level-up popup: Start plays the level-up sound after half a second, and callers set its
 * label and level.
 */
using UnityEngine;
using System.Collections;

public class LevelupWindowController : MonoBehaviour {
	public UILabel wordLabel;
	// Use this for initialization
	IEnumerator Start () {
		yield return StartCoroutine (LevelupSoundPlay());
	}

	IEnumerator LevelupSoundPlay() {
		yield return new WaitForSeconds (0.5f);
		SoundManager.PlaySound (Sound.EFF_SHP_LEL_UP);
	}

	public void setWordLabel(string word) {
		wordLabel.text = word;
	}
	
	/// <summary>
	/// Children receive the next level, e.g. "4" sends 5.
	/// </summary>
	public void setLevel (string lv) {
		Hashtable ht = new Hashtable ();
		ht.Add ("level_number", int.Parse (lv) + 1);
		gameObject.BroadcastMessage ("LoadNumber", ht);
		gameObject.BroadcastMessage ("LoadBackground", int.Parse (lv) + 1);
	}
	
	void destroyRoot() {
		Destroy (gameObject);
	}
}
