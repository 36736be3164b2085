/*
 * Marks a game tutorial as played when this object starts, choosing it by the inspector type and a
 * mode read from PlayerPrefs, and reports the change to the server in a coroutine. Sentence and
 * listening types always record it. Speaking and vocabulary record it only while the played flag
 * is not Y, and then hand control to other scene objects. IS_TUTORIAL is Y for this object's
 * lifetime and is deleted in OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class TutorialManagerController : MonoBehaviour {

	public Game_Type type;

	public enum Game_Type {
		SENTENCE_MAKING,
		LISTENING,
		SPEAKING,
		VOCABULARY
	}

	private void Start () {

		PlayerPrefs.SetString("IS_TUTORIAL", "Y");
		Hashtable ht = new Hashtable();

		if( type == Game_Type.SENTENCE_MAKING ) {
			// Any mode other than BASIC, including an unset empty one, selects the expert key
			// pair.
			string tutorial_key = PlayerPrefs.GetString("SENTENCE_MODE").Equals("BASIC") ? "SENTENCE_BASIC_TUTORIAL_PLAYED" : "SENTENCE_TUTORIAL_PLAYED";
			string tutorial_input_key = PlayerPrefs.GetString("SENTENCE_MODE").Equals("BASIC") ? "tutorial_wr_basic_yn" : "tutorial_wr_expert_yn";

			ht.Add(tutorial_input_key, "Y");
			setTutorialState(ht, tutorial_key, "Y");
		} else if (type == Game_Type.LISTENING) {
			string tutorial_key = "LISTENING_BASIC_TUTORIAL_PLAYED";
			ht.Add("tutorial_li_basic_yn", "Y");
			setTutorialState(ht, tutorial_key, "Y");
		} else if (type == Game_Type.SPEAKING) {
			string tutorial_key = PlayerPrefs.GetString("SPEAKING_MODE").Equals("BASIC") ? "SPEAKING_BASIC_TUTORIAL_PLAYED" : "SPEAKING_TUTORIAL_PLAYED";
			string tutorial_input_key = PlayerPrefs.GetString("SPEAKING_MODE").Equals("BASIC") ? "tutorial_sp_basic_yn" : "tutorial_sp_expert_yn";
			
			string sPlkey = getTutorialState(tutorial_key);
			if ( !"Y".Equals(sPlkey) ) {
				ht.Add(tutorial_input_key, "Y");
				setTutorialState(ht, tutorial_key ,"Y");
			}
			GameObject UIRootPanel = GameObject.FindGameObjectWithTag("UIRootPanel");
			// The flag read before the write is passed on, so a first run sends a non-Y value even
			// though Y has just been stored.
			UIRootPanel.SendMessage("GameTutorialSelect", sPlkey);
		} else if (type == Game_Type.VOCABULARY) {
			string tutorial_key = PlayerPrefs.GetString("VOCA_MODE").Equals("BASIC") ? "VOCA_BASIC_TUTORIAL_PLAYED" : "VOCA_TUTORIAL_PLAYED";
			string tutorial_input_key = PlayerPrefs.GetString("VOCA_MODE").Equals("BASIC") ? "tutorial_vo_basic_yn" : "tutorial_vo_expert_yn";
			
			string sPlkey = getTutorialState(tutorial_key);
			if ( !"Y".Equals(sPlkey) ) {
				// On a first vocabulary run the VocaTutorial prefab is created in place of
				// starting the game.
				GameObject TutorialObj = 	
					(GameObject)Instantiate(Resources.Load("Prefabs/VocaTutorial"));

				TutorialObj.name = "VocaTutorial";

				ht.Add(tutorial_input_key, "Y");
				setTutorialState(ht, tutorial_key, "Y");
			} else {
				GameObject target = GameObject.Find("VocaCube");
				if ( target != null ) {
					string vc_is_ready_go = PlayerPrefs.GetString("VC_IS_READY_GO");
					// When the tutorial was already played, VocaCube gets SetReadygo if
					// VC_IS_READY_GO is empty or NO, and RestartGame if it is YES; any other value
					// sends nothing.
					if ( vc_is_ready_go.Equals("") || vc_is_ready_go.Equals("NO") ){
						target.SendMessage("SetReadygo");
					} else if ( vc_is_ready_go.Equals("YES") ) {
						target.SendMessage("RestartGame");
					}
				}
			}
		}
	}

	string getTutorialState(string key){
		return PlayerPrefs.GetString(key);
	}

	void setTutorialState(Hashtable ht_input, string key, string value){
		// The local flag is written before the upload starts, so it stays Y whatever the server
		// returns.
		PlayerPrefs.SetString(key, value);

		StartCoroutine(SavePlayingLog(ht_input));
	}

	void save(){
		PlayerPrefs.Save ();
	}

	IEnumerator SavePlayingLog( Hashtable ht_input )
	{
		WWW www = WWWFactory.create("tp1053", ht_input);
		WWWRetry retry = new WWWRetry(www, "tp1053", ht_input);
		
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;
		if(!string.IsNullOrEmpty ( www.error )){
			// A request error is raised as an exception inside the coroutine once
			// WWWFactory.isResult has finished with the retry wrapper.
			throw new System.Exception ( www.error );
		}
	}

	void DestroyRoot() {
		Destroy (this.gameObject);
	}

	void OnDestroy() {
		PlayerPrefs.DeleteKey("IS_TUTORIAL");
	}
}
