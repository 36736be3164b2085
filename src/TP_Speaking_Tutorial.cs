/*
 * Runs the step-by-step tutorial screen of a speaking exercise. Start sizes three message panels
 * from the camera's orthographic size and the screen size, and pulses the next buttons. Other
 * objects drive the flow by SendMessage: GameTutorialSelect or GameTutorialStart either begin at
 * step 1 or go straight to the game. SetMessage shows the step in idx, toggles panels, sends
 * commands to the UIRoot-tagged object and loads localized text, then advances idx;
 * tutorialRecordRestart and tutorialLast rewind it. The static mode flag is set in Start and
 * cleared when the tutorial is torn down.
 */
using UnityEngine;
using System.Collections;
using System;

public class TP_Speaking_Tutorial : MonoBehaviour {

	private string strCorrectSentence;
	private string[] arrExSentenceWords;
	private string[] arrButtonWords;
	
	private ArrayList listLabelObj;
	private ArrayList listButtonObj;

	public Camera camera;
	
	public GameObject TimeGauage;

	// 1 °³ŔÎ
	public GameObject MentBG;
	public GameObject MentCharactor;
	public GameObject MentBtnSkip;	
	public GameObject MentBtnNext;
	public GameObject MentLabel;

	public GameObject MainMent;
	public GameObject MainMentBG;
	public GameObject MainMentCharactor;
	public GameObject MainMentBtnSkip;	
	public GameObject MainMentBtnNext;
	public GameObject MainMentLabel;
	
	// 2 °řĹë
	public GameObject NonCharMentBG;
	public GameObject NonCharMentLabel;
	public GameObject NoncharMentBtnNext;
	
	public GameObject Sprite_Tutorial_Score;
	
	string strTutoKey;
	
	/// <summary>
	/// Static, so other scripts can test whether this tutorial is live without holding a reference
	/// to it.
	/// </summary>
	public static bool isSentenceMakingBasicTutorialMode = false;

	void Start()
	{		
		isSentenceMakingBasicTutorialMode = true; 
		
		// The event is static, so this subscription must be removed in OnDestroy; otherwise the
		// event keeps a reference to this component after it is gone.
		GameScore_Multiscreen.StepScoreEnd += new EventHandler(StepScoreEnd);

		// Ć©Ĺä¸®ľó ˝şĹĚ ĂĘ±âČ­
		MainMent.SetActive(false);
		NonCharMentBG.transform.parent.gameObject.SetActive(false);
		MainMentBtnSkip.SetActive(false);
		Sprite_Tutorial_Score.SetActive(false);

		// 1 °³ŔÎ Ć©Ĺä¸®ľó ˇřÇÄ żäĽŇ ą× ·ąŔĚľĆżô ĂĘ±âČ­ //
		MentBG.transform.localPosition = new Vector3(-camera.orthographicSize * Screen.width / 2 + 110, -66, 1);
		MentBG.GetComponent<UISprite>().width = (int)(camera.orthographicSize * Screen.width - 220f);
		MentBG.GetComponent<UISprite>().height = 222;

		MentCharactor.transform.localPosition = new Vector3(MentBG.transform.localPosition.x, -43, 0);

		MentBtnSkip.transform.localPosition = new Vector3(MentBG.transform.localPosition.x + 75, -248, 0);
		// Skip sits 75 in from the panel's left edge; Next sits 55 in from its right edge.
		MentBtnNext.transform.localPosition = new Vector3(MentBG.transform.localPosition.x + MentBG.GetComponent<UISprite>().width - 55, -248, 0);
		
		MentLabel.transform.localPosition = new Vector3(MentCharactor.transform.localPosition.x + MentCharactor.GetComponent<UISprite>().width + 20, 1, 0);
		// The text fills the panel minus the character sprite and 50 units of padding.
		MentLabel.GetComponent<UILabel>().width = (int)(MentBG.GetComponent<UISprite>().width - MentCharactor.GetComponent<UISprite>().width - 50);

		// 2 °řĹë ĹŘ˝şĆ® ąÚ˝Ă // 
		
		MainMentBG.transform.localPosition = new Vector3(-camera.orthographicSize * Screen.width / 2 + 20, 0, 1);
		MainMentBG.GetComponent<UISprite>().width = (int)(camera.orthographicSize * Screen.width - 40f);
		MainMentBG.GetComponent<UISprite>().height = 222;

		MainMentCharactor.transform.localPosition = new Vector3(MainMentBG.transform.localPosition.x, 22, 0);
		// Placed 100 units in from the top-right corner of the half-extents computed from the
		// screen width and height.
		MainMentBtnSkip.transform.localPosition = new Vector3(camera.orthographicSize * Screen.width / 2  - 100, camera.orthographicSize * Screen.height / 2 - 100, -2);
		MainMentBtnNext.transform.localPosition = new Vector3(MainMentBG.transform.localPosition.x + MainMentBG.GetComponent<UISprite>().width - 106, MainMentBG.transform.localPosition.y, -3);
		
		MainMentLabel.transform.localPosition = new Vector3(MainMentCharactor.transform.localPosition.x + MainMentCharactor.GetComponent<UISprite>().width + 20, MainMentBG.GetComponent<UISprite>().height/2 - 40, 0);
		// A further 130 is reserved so the text does not run under the Next button placed 106 in
		// from the right edge.
		MainMentLabel.GetComponent<UILabel>().width = (int)(MainMentBG.GetComponent<UISprite>().width - MainMentCharactor.GetComponent<UISprite>().width - 50 - 130);
		
		NonCharMentBG.transform.localPosition = new Vector3(-camera.orthographicSize * Screen.width / 2 + 20, 0, -2);
		NonCharMentBG.GetComponent<UISprite>().width = (int)(camera.orthographicSize * Screen.width - 40f);
		NonCharMentBG.GetComponent<UISprite>().height = 222;

		NonCharMentLabel.transform.localPosition = new Vector3(NonCharMentBG.transform.localPosition.x + 40, NonCharMentBG.GetComponent<UISprite>().height/2 - 50, -3);
		NonCharMentLabel.GetComponent<UILabel>().width = (int)(camera.orthographicSize * Screen.width - 250);
		
		NoncharMentBtnNext.transform.localPosition = new Vector3(NonCharMentBG.transform.localPosition.x + NonCharMentBG.GetComponent<UISprite>().width - 106, NonCharMentBG.transform.localPosition.y, -2.5f);
		
		// Runs for as long as this object is active, so all three Next buttons keep pulsing
		// whichever panel is shown.
		StartCoroutine("EffectButton");
	}

	// ÇĐ˝Ŕ ˛ŢŔÎ ÄŮĹŮ´önected şą»ç
	
	IEnumerator SavePlayingLog(string jobId, Hashtable ht_input)
	{
		// The request is wrapped in WWWRetry, and the result is read back from retry after the
		// wait instead of from the original request. A non-empty error is thrown, which ends the
		// coroutine.
		WWW www = WWWFactory.create(jobId, ht_input);
		var retry = new WWWRetry(www, jobId, ht_input);
		
		yield return StartCoroutine(WWWFactory.isResult(retry));
		
		www = retry.WWW;
		
		if (!String.IsNullOrEmpty(www.error))
			throw new Exception(www.error);
	}

	private void PlayCorrectSound()
	{	
		// A missing entry or one that is not an AudioSource becomes null through as and is
		// skipped. Otherwise the tutorial BGM fades to silence over 0.6 s.
		AudioSource audioMain = SoundManager.StoredAudioSource[Sound.BGM_STU_TT.Name()] as AudioSource;
		if(audioMain != null)SoundManager.TweenVolumeTo(audioMain, 0, 0.6f);
	}
	
	private void PlayMentSound()
	{	
		AudioSource audioBgm = SoundManager.StoredAudioSource[Sound.BGM_STU_TT.Name()] as AudioSource;
		// Fades the same tutorial BGM back to full volume over 0.6 s.
		if(audioBgm != null)SoundManager.TweenVolumeTo(audioBgm, 1, 0.6f);
	}
	
	/// <summary>
	/// A 0.8 s cycle: magenta for 0.4 s, then white for 0.4 s.
	/// </summary>
	IEnumerator EffectButton()
	{
		while(true)
		{
			TweenColor.Begin(MainMentBtnNext,0.4f,Color.magenta);
			TweenColor.Begin(MentBtnNext,0.4f,Color.magenta);
			TweenColor.Begin(NoncharMentBtnNext,0.4f,Color.magenta);
			
			yield return new WaitForSeconds(0.4f);
			
			TweenColor.Begin(MainMentBtnNext,0.4f,Color.white);
			TweenColor.Begin(MentBtnNext,0.4f,Color.white);
			TweenColor.Begin(NoncharMentBtnNext,0.4f,Color.white);
			
			yield return new WaitForSeconds(0.4f);
		}
	}
	
	void StepScoreEnd(object sender, EventArgs e)
	{
	}
	
	/// <summary>
	/// The next step to show: TutorialStatus sets it to 1, SetMessage shows the step and increments
	/// it, and the rewind methods overwrite it.
	/// </summary>
	int idx;
	
	public GameObject UITutorialPanel;
	public GameObject UIRootPanel;
	
	void SetMessage()
	{
		// Default key, used by steps that set none (5, 7, 8). Those steps hide the tutorial panel,
		// so the text update below is skipped for them.
		string currKey = "TUTO_LNS_MSG_1";
		
		Sprite_Tutorial_Score.SetActive(false);
		
		if(idx == 1)
		{
			MainMent.SetActive(false);
			NonCharMentBG.transform.parent.gameObject.SetActive(false);
			MainMentBtnSkip.SetActive(false);
			
			// The personal message box is enabled through MentBG's grandparent, not MentBG itself.
			MentBG.transform.parent.transform.parent.gameObject.SetActive(true);
			
			currKey = "TUTO_LNS_MSG_1";			
			GameObject.FindGameObjectWithTag("UIRoot").SendMessage("setTutorialData");
		}			
		else if(idx == 2)
		{
			MainMent.SetActive(true);
			NonCharMentBG.transform.parent.gameObject.SetActive(false);
			MainMentBtnSkip.SetActive(true);
			
			MentBG.transform.parent.transform.parent.gameObject.SetActive(false);
			
			currKey = "TUTO_LNS_MSG_2";
		}
		else if(idx == 3)
		{
			// Step 3 keeps step 2's layout and changes only the text.
			currKey = "TUTO_LNS_MSG_3";
		}
		else if(idx == 4)
		{
			MainMent.SetActive(false);
			NonCharMentBG.transform.parent.gameObject.SetActive(true);
			MainMentBtnSkip.SetActive(true);
			
			MentBG.transform.parent.transform.parent.gameObject.SetActive(false);
			
			currKey = "TUTO_LNS_MSG_4";
		}
		else if(idx == 5)
		{
			StartCoroutine("PlayCorrectSound");	
			
			// Steps 5, 7 and 8 hide the tutorial and hand control to UIRoot, either to play the
			// content sound or to start recording.
			UITutorialPanel.SetActive(false);
			
			GameObject.FindGameObjectWithTag("UIRoot").SendMessage("ContentsSoundPlay");
		}		
		else if(idx == 6)
		{
			StartCoroutine("PlayMentSound");	
			
			currKey = "TUTO_LNS_MSG_5";
			MainMent.SetActive(true);
			NonCharMentBG.transform.parent.gameObject.SetActive(false);
			MainMentBtnSkip.SetActive(true);
			
			MentBG.transform.parent.transform.parent.gameObject.SetActive(false);
			UITutorialPanel.SetActive(true);
		}
		else if(idx == 7)
		{
			StartCoroutine("PlayCorrectSound");	
			
			UITutorialPanel.SetActive(false);
			
			GameObject.FindGameObjectWithTag("UIRoot").SendMessage("RecordStart");
		}
		else if(idx == 8)
		{
			StartCoroutine("PlayCorrectSound");	
			
			UITutorialPanel.SetActive(false);
			
			GameObject.FindGameObjectWithTag("UIRoot").SendMessage("RecordStart");
		}		
		else if(idx == 9)
		{
			StartCoroutine("PlayMentSound");
			
			currKey = "TUTO_LNS_MSG_7";
			UITutorialPanel.SetActive(true);
		}	
		else if(idx == 10)
		{
			StartCoroutine("PlayMentSound");
			currKey = "TUTO_LNS_MSG_8";
			Sprite_Tutorial_Score.SetActive(true);
			UITutorialPanel.SetActive(true);
		}
		
		// Text is written only while the panel is visible. The label is found by the name
		// "Mentlabel" on every call, and both its key and its localized value are set.
		if(UITutorialPanel.activeSelf)
		{
			UILocalize uil = GameObject.Find("Mentlabel").GetComponent<UILocalize>();	
			uil.key = currKey;
			uil.value = Localization.Get(uil.key, true);
		}
		
		// After step 10 is shown, idx becomes 11. The next call matches no step and then ends the
		// tutorial here.
		if(idx > 10)
		{
			this.tutorialSkip();
		}
		else
		{
			idx ++;
		}
	}
	
	/// <summary>
	/// Sets idx to 10 while showing MSG_7, so the next SetMessage shows step 10 with MSG_8 and the
	/// score sprite.
	/// </summary>
	void tutorialLast()
	{			
		StartCoroutine("PlayMentSound");
		idx = 10;
		UITutorialPanel.SetActive(true);
		
		string currKey = "TUTO_LNS_MSG_7";

		if(UITutorialPanel.activeSelf)
		{
			UILocalize uil = GameObject.Find("Mentlabel").GetComponent<UILocalize>();	
			uil.key = currKey;
			uil.value = Localization.Get(uil.key, true);
		}
	}
	
	/// <summary>
	/// Sets idx to 8 while showing MSG_6, so the next SetMessage runs step 8 again and restarts
	/// recording.
	/// </summary>
	void tutorialRecordRestart()
	{
		idx = 8;
		StartCoroutine("PlayMentSound");
		UITutorialPanel.SetActive(true);
		
		string currKey = "TUTO_LNS_MSG_6";

		if(UITutorialPanel.activeSelf)
		{
			UILocalize uil = GameObject.Find("Mentlabel").GetComponent<UILocalize>();	
			uil.key = currKey;
			uil.value = Localization.Get(uil.key, true);
		}
	}
	
	void tutorialSkip()
	{	
		// Called by hand to clear the flag, stop the BGM and unsubscribe while the object still
		// exists. Unity calls OnDestroy again on destruction, and removing a handler that is not
		// subscribed does nothing.
		OnDestroy();
		
		StartSpeaking();	
	}
	
	bool activeState;
	
	void GameTutorialSelect(string flag)
	{
		// "Y" skips the tutorial; any other value, including null, runs it.
		if(flag == "Y")
			activeState = false;
		else
			activeState = true;
		
		TutorialStatus();
	}
	
	void GameTutorialStart()
	{
		activeState = true;
		
		TutorialStatus();
	}
	
	/// <summary>
	/// Either starts the BGM, shows the panel and runs step 1, or goes straight to the game.
	/// </summary>
	void TutorialStatus()
	{
		if(activeState == true)
		{
			SoundManager.PlaySound(Sound.BGM_STU_TT, true);
			UITutorialPanel.SetActive(true);
			idx = 1;
			
			this.SetMessage();
		}
		else
		{
			this.StartSpeaking();
		}
	}
	
	void StartSpeaking()
	{
		UITutorialPanel.SetActive(false);
		
		// GameStart is sent to the UIRoot-tagged object, not UIRootPanel.
		GameObject.FindGameObjectWithTag("UIRoot").SendMessage("GameStart");
	}
	
	void OnDestroy()
	{
		isSentenceMakingBasicTutorialMode = false; 
		
		AudioSource audioMain = SoundManager.StoredAudioSource[Sound.BGM_STU_TT.Name()] as AudioSource;
		if(audioMain != null)audioMain.Stop();
		
		GameScore_Multiscreen.StepScoreEnd -= new EventHandler(StepScoreEnd);
	}
}
