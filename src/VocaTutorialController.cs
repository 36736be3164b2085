/*
 * Runs a step-by-step vocabulary tutorial in BASIC or EXPERT mode. Start reads the mode from the
 * "VOCA_MODE" preference, opens the first hint panel and starts blinking its Next button. Each
 * later step shows a hint panel named "<n>Tutorial" or "Ex<n>Tutorial" under TutorialPanel, or a
 * study screen _Study02 to _Study06 filled by ShowGame with the word and Korean meaning read from
 * cube 0. Listener and button components call back by SendMessage to the object tagged
 * Voca_Tutorial (Study02End, StartStudy05, ValidationAnswer, ValidationSpell). Shared state is
 * level_mode, the answer strings, nextBtn and the spelling index no.
 */
using UnityEngine;
using System.Collections;
using com.timecontents.tp.client;

public class VocaTutorialController : MonoBehaviour
{
	/// <summary>
	/// Texture put on cube 0 by Change2RootCubeLabel to mark it as the target.
	/// </summary>
	public Texture red;
	
	private GameObject TutorialPanel;
	
	/// <summary>
	/// Next button of the hint panel opened most recently; each panel change replaces it, and
	/// EffectButton, ShowNextButton and HiddenNextButton act on whatever it holds at the time.
	/// </summary>
	private UIButton nextBtn;
	
	private GameObject TutorialCube;
	
	private GameObject mainCamera;
	private GameObject Study02,Study03,Study04,Study05,Study06,targetCube;
	/// <summary>
	/// 1-based index into Answer_spell of the letter expected in Study05; StartStudy05 sets it to 1
	/// and ValidationSpell raises it to at most 2.
	/// </summary>
	private int no;
	public UILabel Spell_Answer_Label;
	public UILabel Spell_Label_01;
	public UILabel Spell_Label_02;
	public UISprite S6_RESULT_LABEL_IMAGE;
	/// <summary>
	/// The three arrays line up with cubes 0Cube to 8Cube and are read at indexes 0 to 8, so each
	/// needs nine entries; strArr01 and strKrArr01 pair by index.
	/// </summary>
	private string[] strArr01={"Dog","Bird",   "Lion",   "Cat",     "Bear",    "Cow",    "Dear",   "Fish",    "Pig"    };
	private string[] strArr02={"ject","subject","object","inject",  "reject",  "deject", "project","abject",  "eject"  };
	private string[] strKrArr01={"개","새",     "사자",     "고양이",       "곰",      "소",     "사슴",       "물고기",     "돼지"      };
	private string Answer_spell;
	private string Answer_Hangul;
	private string incorrectMessage;
	/// <summary>
	/// Every mode branch tests for exactly "BASIC" or "EXPERT"; any other value takes no branch,
	/// and in Start that leaves nextBtn unset.
	/// </summary>
	private string level_mode;
	private AudioSource source;
	/// <summary>
	/// Pause and item control, switched off in Start and back on in OnDestroy.
	/// </summary>
	private GameObject timegauageObject;
	//View초기화
	void Start ()
	{
		BattleSocketManager.ChangeChannelState(SessionStateType.STUDY);
		
		timegauageObject = GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause");
		if(timegauageObject!=null)
		timegauageObject.SendMessage("ItemAndPauseDisable");
		
		// Kept so ShowGame and showBottom can fade this background music.
		source = SoundManager.PlaySound(Sound.BGM_STU_TT, true);
		TutorialPanel = GameObject.Find("TutorialPanel");
		mainCamera =  GameObject.FindGameObjectWithTag("MainCamera");
		level_mode = PlayerPrefs.GetString("VOCA_MODE");
		GameObject.Find("ModeLabel").GetComponent<UILabel>().text = level_mode + " Mode";
		// The first letter is given; ValidationSpell appends each correct pick and finishes when
		// the text equals the lowercased answer, e.g. "d" + "o" + "g" = "dog" for "Dog".
		Spell_Answer_Label.text = "d";
		
		Study02 = TutorialPanel.transform.Find("_Study02").gameObject;
		Study03 = TutorialPanel.transform.Find("_Study03").gameObject;
		Study04 = TutorialPanel.transform.Find("_Study04").gameObject;
		Study05 = TutorialPanel.transform.Find("_Study05").gameObject;
		Study06 = TutorialPanel.transform.Find("_Study06").gameObject;
		
		// nextBtn must be set here before EffectButton starts, because that coroutine reads it at
		// once.
		if(level_mode.Equals("BASIC")){
			GameObject Tutorial0 = TutorialPanel.transform.Find("0Tutorial").gameObject;
			Tutorial0.SetActive(true);
			nextBtn = Tutorial0.transform.Find("ParentNext").Find("NextButton").GetComponent<UIButton>();
		} else if(level_mode.Equals("EXPERT")){
			GameObject Tutorial0 = TutorialPanel.transform.Find("Ex1Tutorial").gameObject;
			Tutorial0.SetActive(true);
			nextBtn = Tutorial0.transform.Find("ParentNext").Find("NextButton").GetComponent<UIButton>();
		}
		
		setMessage();
		StartCoroutine("EffectButton");
	}
	
	void setMessage(){
		incorrectMessage = Localization.Get("TUTO_VOCA_MSG_16",true);
	}
	
	void HiddenTitleLabel(){
		// GameObject.Find only returns active objects, so once these labels are hidden a second
		// call gets null and throws.
		GameObject.Find("ModeLabel").SetActive(false);
		GameObject.Find("TutorialLabel").SetActive(false);
		GameObject.Find("TitleLabel").SetActive(false);
	}
	
	void ShowCube(){
		TutorialCube = Instantiate(Resources.Load("Prefabs/VocaTutorialCube")) as GameObject;
		TutorialCube.name = "VocaTutorialCube";
	}
	
	void HiddenCube(){
		Destroy(TutorialCube);
	}
	
	void Change2RootCubeLabel(){
		// Only cube 0 is tinted red, the same cube StartStudy reads by the name "0Cube".
		for(int i =0;i<9;i++){
			if(i==0){
				TutorialCube.transform.Find(i.ToString()+"Cube").GetComponent<Renderer>().material.mainTexture = red;
			}
		    TutorialCube.transform.Find(i.ToString()+"Cube").Find("Label").GetComponent<UILabel>().text = strArr02[i].ToString();
		}
	}
	
	void Change2CubeLabel(){
		for(int i =0;i<9;i++){
		    // Writes the English word to Label and its Korean pair to HLabel, e.g. 0Cube gets
		    // "Dog" and strKrArr01[0].
		    TutorialCube.transform.Find(i.ToString()+"Cube").Find("Label").GetComponent<UILabel>().text = strArr01[i].ToString();
		    TutorialCube.transform.Find(i.ToString()+"Cube").Find("HLabel").GetComponent<UILabel>().text = strKrArr01[i].ToString();
		}
	}
	
	//[튜토리얼]게임시작
	void StartStudy(){
		// The answer comes from whatever cube 0 currently shows; if it is not found, both answer
		// fields keep their previous values.
		targetCube = GameObject.Find("0Cube");
		
		ZoomIn(-0.012f,0,-1.07f);
		if(targetCube != null){
			Answer_spell = targetCube.transform.Find("Label").GetComponent<UILabel>().text;
			Answer_Hangul = targetCube.transform.Find("HLabel").GetComponent<UILabel>().text;
		}
		// BASIC begins with the Study02 listening screen and panel 4; EXPERT jumps to the Study04
		// choice screen with its buttons locked and panel Ex6.
		if(level_mode.Equals("BASIC")){
			ShowGame(Study02);	
			nextSequence(4);
		}else if(level_mode.Equals("EXPERT")){
			ShowGame(Study04);
			setEnableStudy04Btn(false);
			nextSequence(6);
		}
	}
	
	/// <summary>
	/// Opens one more panel without closing any, e.g. 4 gives "4Tutorial" or "Ex4Tutorial", then
	/// moves nextBtn to its ParentNext/NextButton so the blinking follows it.
	/// </summary>
	void nextSequence(int num){
		string tutoStr = "";
		if(level_mode.Equals("BASIC")){
			tutoStr = num+"Tutorial";
		}else if(level_mode.Equals("EXPERT")){
			tutoStr = "Ex"+num+"Tutorial";
		}
		
		GameObject nextTutorial = TutorialPanel.transform.Find(tutoStr).gameObject;
		nextTutorial.SetActive(true);
		
		nextBtn = nextTutorial.transform.Find("ParentNext").Find("NextButton").GetComponent<UIButton>();
	}
	
	void nextSequenceToTutorialHidden(string num){
		string tutoStr = "";
		if(level_mode.Equals("BASIC")){
			tutoStr = num+"Tutorial";
		}else if(level_mode.Equals("EXPERT")){
			tutoStr = "Ex"+num+"Tutorial";
		}
		GameObject OK4 = TutorialPanel.transform.Find(tutoStr).gameObject;
		OK4.SetActive(false);
	}
	
	/// <summary>
	/// Swaps adjacent panels: "7" hides 6Tutorial and shows 7Tutorial (Ex6 and Ex7 in EXPERT); num
	/// must parse as an integer.
	/// </summary>
	void nextSequenceToCurrentHiddenNextVisible(string num){
		int number = int.Parse(num);
		string next = "";
		if(level_mode.Equals("BASIC")){
			next = num+"Tutorial";
			GameObject OK3 = TutorialPanel.transform.Find((number-1).ToString()+"Tutorial").gameObject;
			OK3.SetActive(false);
		}else if(level_mode.Equals("EXPERT")){
			next = "Ex"+num+"Tutorial";
			GameObject OK3 = TutorialPanel.transform.Find("Ex"+(number-1).ToString()+"Tutorial").gameObject;
			OK3.SetActive(false);
		}
		
		GameObject OK4 = TutorialPanel.transform.Find(next).gameObject;
		OK4.SetActive(true);
		nextBtn = OK4.transform.Find("ParentNext").Find("NextButton").GetComponent<UIButton>();
	}
	
	/// <summary>
	/// Panel 100 is shared by all error messages; its Label text is replaced before showing.
	/// </summary>
	void ShowIncorrectMsg(string msg){
		string tutostr = "";
		if(level_mode.Equals("BASIC")){
			tutostr = "100Tutorial";
		}else if(level_mode.Equals("EXPERT")){
			tutostr = "Ex100Tutorial";
		}
		
		GameObject Incorrect100 = TutorialPanel.transform.Find(tutostr).gameObject;
		Incorrect100.transform.Find("Label").GetComponent<UILabel>().text = msg;
		
		Incorrect100.SetActive(true);
	}
	
	void ShowIncorrectRecord(){
		string tutostr = "";
		if(level_mode.Equals("BASIC")){
			tutostr = "101Tutorial";
		}else if(level_mode.Equals("EXPERT")){
			tutostr = "Ex101Tutorial";
		}
		GameObject Incorrect101 = TutorialPanel.transform.Find(tutostr).gameObject;
		Incorrect101.SetActive(true);
	}
	
	// study02 local
	void ShowStudy02(){
		Study04.SetActive(false);
		ShowGame(Study02);
	}
	
	void StartStudy02(){
		if(Study02 != null){
			Study02.SendMessage("ListenPlay");
		}
	}
	
	/// <summary>
	/// Started by VocaTutorialListenToStudy02 when its clip stops; after 0.5 s Study02 gives way to
	/// Study03 and panel 5 (Ex10).
	/// </summary>
	IEnumerator Study02End(){
		yield return new WaitForSeconds(0.5f);
		Study02.SetActive(false);
		ShowGame(Study03);
		
		if(level_mode.Equals("BASIC")){
			nextSequence(5);
		}else if(level_mode.Equals("EXPERT")){
			nextSequence(10);
		}
	}
		
	// study03 local
	void Study03AudioPlay(){
		// The hint panel is hidden before the clip starts so it does not cover the screen while
		// listening.
		if(level_mode.Equals("BASIC")){
			nextSequenceToTutorialHidden("5");
		}else if(level_mode.Equals("EXPERT")){
			nextSequenceToTutorialHidden("12");
		}
		
		if(Study03 != null)	{
			Study03.SendMessage("ListenPlay");
		}
		
	}
	
	// study04 moveEnd
	IEnumerator StartStudy04(){
		// Study03 goes at once; Study04 appears 0.25 s later with its answer buttons locked.
		Study03.SetActive(false);
		yield return new WaitForSeconds(0.25f);
		ShowGame(Study04);
		setEnableStudy04Btn(false);
	}
	
	void setEnableStudy04Btn(bool isCollider){
		if(Study04.activeSelf){
			// Buttons Group01 to Group04 under _ButtonArea; enabling also tweens them back to
			// white. Nothing happens while Study04 is inactive.
			for(int i=1;i<5;i++){
				Study04.transform.Find("_ButtonArea").Find("Group0"+i.ToString()).Find("Button").GetComponent<Collider>().enabled = isCollider;
				if(isCollider){
					TweenColor.Begin(Study04.transform.Find("_ButtonArea").Find("Group0"+i.ToString()).Find("Button").gameObject,0.1f, Color.white);
				}
			}
		}
	}
	
	void setEnableStudy05Btn(bool isCollider){
		if(Study05.activeSelf){
			Spell_Label_01.transform.parent.GetComponent<Collider>().enabled = isCollider;
			Spell_Label_02.transform.parent.GetComponent<Collider>().enabled = isCollider;
					
			if(isCollider){
				TweenColor.Begin(Spell_Label_01.transform.parent.gameObject,0.1f, Color.white);
				TweenColor.Begin(Spell_Label_02.transform.parent.gameObject,0.1f, Color.white);
			}	
		}
	}
	
	// study05 moveEnd
	IEnumerator StartStudy05(){
		Study03.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		if(level_mode.Equals("BASIC")){
			nextSequence(6);
		}else if(level_mode.Equals("EXPERT")){
			nextSequence(14);
		}
		
		// Index 1 because letter 0 is already shown in Spell_Answer_Label.
		no = 1;
		ShowGame(Study05);
		Spell_Label_01.text = Answer_spell[1].ToString();
		Spell_Label_02.text = "a";
		setEnableStudy05Btn(false);
	}
	
	// study06 moveEnd
	void StartStudy06(){
		ShowGame(Study06);
		Study06.SendMessage("Init",Answer_spell);
	}
		
	// study06 local
	void Study06RecPlay(){
		if(level_mode.Equals("BASIC")){
			nextSequenceToTutorialHidden("8");
		}else if(level_mode.Equals("EXPERT")){
			nextSequenceToTutorialHidden("13");	
		}
		HideBottom();
		Study06.SendMessage("StartMp3AndBeepSound");
	}
	
	void Study06End(){
		Study06.SetActive(false);
		ExitTutorial();
	}	
	
	//[튜토리얼]게임Exit
	void ExitTutorial(){
		// Destroy(gameObject) takes effect at the end of the frame, so the VocaCube messages below
		// still go out; OnDestroy then restores pause and stops the music.
		HiddenCube();
		Destroy(gameObject);
		GameObject game = GameObject.Find("VocaCube");
		
		if (game != null){
			game.SendMessage("ZoomOut");
			game.SendMessage("SetReadygo");
		}
	}
	
	void ExitTutorialWithChapterlist(){
		if(SceneManager.getInstance() != null){
			SceneManager.getInstance().LoadScene(Scene.SC_VC.Attribute(), true);	
		}
	}
	

	
	/// <summary>
	/// Only "1" counts as correct; ShowGame puts the Korean meaning on Group01's button. Both
	/// emoticons are reset to transparent first so each click fades in from zero.
	/// </summary>
	void ValidationAnswer(string idx){
		int number = int.Parse(idx);
		
		GameObject CorrectEmoticon = TutorialPanel.transform.Find("_Study04").Find("_AnswerImg").gameObject;
		GameObject IncorrectEmoticon = TutorialPanel.transform.Find("_Study04").Find("_IncorrectImg").gameObject;
		TweenAlpha.Begin(CorrectEmoticon,0f,0f,0f);
		TweenAlpha.Begin(IncorrectEmoticon,0f,0f,0f);
		
		// Correct: buttons lock and hiddenO closes Study04 after 0.3 s and opens panel 8. Wrong:
		// the X fades out, panel 7 opens and the buttons stay locked.
		if(number == 1){
			SoundManager.PlaySound(Sound.EFF_STU_BT_COR);
			TweenAlpha.Begin(CorrectEmoticon,0.3f,1f,0f);
			CorrectEmoticon.SetActive(true);
			setEnableStudy04Btn(false);
			
			StartCoroutine("hiddenO");
		}else{
			SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
			TweenAlpha.Begin(IncorrectEmoticon,0.3f,1f,0f);
			IncorrectEmoticon.SetActive(true);
			
			StartCoroutine("hiddenX");
			
			nextSequence(7);
			setEnableStudy04Btn(false);
		}
	}
	
	IEnumerator hiddenO(){
		yield return new WaitForSeconds(0.3f);
		TweenAlpha.Begin(TutorialPanel.transform.Find("_Study04").Find("_AnswerImg").gameObject,0.3f,0f, 0f);
		Study04.SetActive(false);
		nextSequence(8);
	}
	
	IEnumerator hiddenX(){
		yield return new WaitForSeconds(0.3f);
		TweenAlpha.Begin(TutorialPanel.transform.Find("_Study04").Find("_IncorrectImg").gameObject,0.3f,0f, 0f);
	}
	
	void ValidationSpell(string spell){
		for(int i=1;i<3;i++){
					// Clears the o and x marks on AnswerBtn01 and AnswerBtn02 before judging the
					// new pick.
					TweenAlpha.Begin(TutorialPanel.transform.Find("_Study05").Find("AnswerBtn0"+i.ToString()).transform.Find("o").gameObject,0,0,0);
					TweenAlpha.Begin(TutorialPanel.transform.Find("_Study05").Find("AnswerBtn0"+i.ToString()).transform.Find("x").gameObject,0,0,0);
				}
		// Case-sensitive match with letter no. For "Dog": no 1 expects "o", giving "do"; no
		// becomes 2 and the buttons show "k" and "g"; picking "g" gives "dog", which equals the
		// lowercased answer.
		if(spell.Equals(Answer_spell[no].ToString())){
			SoundManager.PlaySound(Sound.EFF_STU_BT_COR);
			if(no == 1){
				TweenAlpha.Begin(Spell_Label_01.transform.parent.Find("o").gameObject,0.3f,1f, 0f);
			}else if(no == 2){
				TweenAlpha.Begin(Spell_Label_02.transform.parent.Find("o").gameObject,0.3f,1f, 0f);
			}
			Spell_Answer_Label.text+=spell;
			StartCoroutine("hiddenO2");
			if(Answer_spell.ToLower().Equals(Spell_Answer_Label.text)){
				setEnableStudy05Btn(false);
				StartCoroutine("hiddenO2WithNextSeq");
			}else{
				// Capped at 2, since the buttons are only relabelled for the third letter.
				if(no <2){
					no++;
				}
				Spell_Label_01.text = "k";
				Spell_Label_02.text = Answer_spell[2].ToString();
			}
		}else{
			SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
			// The correct letter sits on button 01 when no is 1 and on button 02 when no is 2, so
			// the X goes on the other button, the one picked.
			if(no == 1){
				TweenAlpha.Begin(Spell_Label_02.transform.parent.Find("x").gameObject,0.5f,1f, 0f);
			}else if(no == 2){
				TweenAlpha.Begin(Spell_Label_01.transform.parent.Find("x").gameObject,0.5f,1f, 0f);
			}
			StartCoroutine("hiddenX2");
						
			ShowIncorrectMsg(incorrectMessage);
			setEnableStudy05Btn(false);
		}
		
		
	}
	
	IEnumerator hiddenO2(){
		yield return new WaitForSeconds(0.2f);
		TweenAlpha.Begin(Spell_Label_01.transform.parent.Find("o").gameObject,0.3f,0f, 0f);
		TweenAlpha.Begin(Spell_Label_02.transform.parent.Find("o").gameObject,0.3f,0f, 0f);
	}
	
	/// <summary>
	/// Waits for the check mark to fade, clears the built word, then opens Study06 with panel 8
	/// (Ex17).
	/// </summary>
	IEnumerator hiddenO2WithNextSeq(){
		yield return new WaitForSeconds(0.2f);
		TweenAlpha.Begin(Spell_Label_01.transform.parent.Find("o").gameObject,0.3f,0f, 0f);
		TweenAlpha.Begin(Spell_Label_02.transform.parent.Find("o").gameObject,0.3f,0f, 0f);
		yield return new WaitForSeconds(0.2f);
		Spell_Answer_Label.text = "";
		Study05.SetActive(false);
		StartStudy06();
		
		if(level_mode.Equals("BASIC")){
			nextSequence(8);
		}else if(level_mode.Equals("EXPERT")){
			nextSequence(17);
		}
	}
	
	IEnumerator hiddenX2(){
		yield return new WaitForSeconds(0.2f);
		
		TweenAlpha.Begin(Spell_Label_01.transform.parent.Find("x").gameObject,0.3f,0f, 0f);
		TweenAlpha.Begin(Spell_Label_02.transform.parent.Find("x").gameObject,0.3f,0f, 0f);
	}
	
	/// <summary>
	/// Activates the screen, writes the answer word and meaning into the labels that screen uses,
	/// and scales it up from 1% to full size in 0.2 s.
	/// </summary>
	void ShowGame(GameObject target){
		target.SetActive(true);
		// Net effect: only Study06 mutes the background music, instantly.
		if(target == Study02 || target == Study03){
			
		}else{
			if(target == Study06){
				SoundManager.TweenVolumeTo(source, 0f, 0f);
			}
		}
		if(target == Study06){
			HideBottom();
			Study06.SendMessage("Init",Answer_spell);
		}
		
		// Any screen with a direct Label child gets the English word; Study05 overwrites it below
		// with the Korean meaning.
		if(target.transform.Find("Label") != null)
			target.transform.Find("Label").GetComponent<UILabel>().text = Answer_spell;
		
		if(target == Study02){
			// NGUI colour codes show the word in yellow, then switch back to white.
			target.transform.Find("EngDescription").GetComponent<UILabel>().text = "I Love my [FFFF00]"+Answer_spell+"[FFFFFF]";
		}
		if (target == Study03){
			target.transform.Find("Description").GetComponent<UILabel>().text = Answer_Hangul;
		}
		if (target == Study04){
			target.transform.Find("_ButtonArea").Find("Group01").Find("Button").Find("Label").GetComponent<UILabel>().text = Answer_Hangul;
		}
		if (target == Study05){
			target.transform.Find("Label").GetComponent<UILabel>().text = Answer_Hangul;
		}
		if(target == Study06){
			target.transform.Find("Contents").Find("Label").GetComponent<UILabel>().text = Answer_spell;
			target.transform.Find("Contents").Find("Description").GetComponent<UILabel>().text = Answer_Hangul;
		}
		
		
		// Scale is reset first so a screen shown again still pops in.
		target.transform.localScale = 0.01f*Vector3.one;
		TweenScale.Begin(target, 0.2f, Vector3.one);
	}
	
	//[튜토리얼]NextBtn_ShowHidden
	void ShowNextButton(){
		nextBtn.gameObject.SetActive(true);
	}
	
	void HiddenNextButton(){
		nextBtn.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Alternates magenta and white every 0.4 s. It reads nextBtn on each turn, so it follows panel
	/// changes, and runs until this component is destroyed.
	/// </summary>
	IEnumerator EffectButton(){
		while(true){
			TweenColor.Begin(nextBtn.gameObject,0.4f, Color.magenta);
			yield return new WaitForSeconds(0.4f);
			TweenColor.Begin(nextBtn.gameObject,0.4f, Color.white);
			yield return new WaitForSeconds(0.4f);
		}
	}

	
	IEnumerator showBottom(){
		// Brings the music back to 0.3 volume, which ShowGame set to 0 for Study06.
		SoundManager.TweenVolumeTo(source, 0.3f, 0f);
		
		// The score is fixed at 70: it fails the >= 90 and 80–89 tests, and 70 >= 70 && 70 < 80
		// selects result_title_03.
		int calculateScore = 70;
		Study06.transform.Find("Hidden").gameObject.SetActive(true);
		
		if (calculateScore >= 90) {
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_01";
		} else if(calculateScore >= 80 && calculateScore < 90 ){
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_02";
		} else if (calculateScore >= 70 && calculateScore < 80) {
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_03";
		} else if (calculateScore >= 60 && calculateScore < 70) {
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_04";
		} else if (calculateScore >= 50 && calculateScore < 60) {
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_05";
		} else if (calculateScore >= 0 && calculateScore < 50) {
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_05";
		} else {
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_05";
		}
		
		// Resizes the sprite to the native size of the sprite just chosen.
		S6_RESULT_LABEL_IMAGE.MakePixelPerfect();
		yield return new WaitForSeconds(1.5f);
		
		// Opens panel 10 (Ex20) after the result has shown for 1.5 s.
		if(level_mode.Equals("BASIC")){
			nextSequence(10);
		}else if(level_mode.Equals("EXPERT")){
			nextSequence(20);
		}
		
	}
	void HideBottom(){
		Study06.transform.Find("Hidden").gameObject.SetActive(false);
	}
	void ZoomIn(float x,float y,float z){ 
		// Moves the camera to absolute coordinates, not by an offset, with an ease-in over 0.2 s.
		iTween.MoveTo(mainCamera, iTween.Hash("x", x,"y" , y,"z", z, "easeType" , iTween.EaseType.easeInExpo, "time", 0.2f));
	}
	
	void ZoomOut(){
		iTween.MoveTo(mainCamera, iTween.Hash("x", 0f,"y" ,0f,"z", -2f, "easeType", iTween.EaseType.easeInExpo,"time",0.2f));
	}
	
	void OnDestroy(){
		if(timegauageObject != null){
			timegauageObject.SendMessage("ItemAndPauseEnable");
		}
		
		// Finds the music by its sound name in the shared store, stops it and drops its clip.
		AudioSource audio2 = SoundManager.StoredAudioSource[Sound.BGM_STU_TT.Name()] as AudioSource;
		if (audio2 != null){
			audio2.Stop();
			audio2.clip = null;
		}
	}


}
