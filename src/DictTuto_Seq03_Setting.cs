using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Dict tuto seq03 setting.
/// </summary>
public class DictTuto_Seq03_Setting : MonoBehaviour
{
	ArrayList listLabelObj;
	/// <summary>
	/// Visibility flags matched to arrExSentenceWords by index; "false" marks a word the player has
	/// to spell.
	/// </summary>
	ArrayList arrLabelState;
	
	ArrayList listButtonObj;
	ArrayList listBGLCR;
	
	string[] arrExSentenceWords;
	/// <summary>
	/// The hidden words in sentence order; iLoopWords indexes into it.
	/// </summary>
	ArrayList arrActiveFalseWords;
	string strSentence = "";

	/// <summary>
	/// strChar holds the current hidden word as spelled, which is the order answers are checked in;
	/// alphabet holds the same letters sorted, which is the order the buttons are shown in.
	/// </summary>
	string strChar;
	char[] alphabet;
	
	float fLabelPosition_x;
	float fLabelPosition_y;
	float fBtnPosition_x;
	float fBtnPosition_y;
	float fMaxWidth = 1000f;
	
	
	public GameObject Prefab_Label;
	public GameObject Prefab_Button;
	
	public GameObject Label_Width;
	public GameObject parent_Ex_Sentence;
	public GameObject parent_Ex_Button;
	public GameObject InputBox;
	
	public Camera cameraOthSize;
	public GameObject TopLabelBG;
	public GameObject BottomBG;
	
	/// <summary>
	/// iLoopCount is the index in strChar of the next letter expected; iLoopWords is the index of
	/// the current hidden word.
	/// </summary>
	int iLoopCount;
	int iLoopWords;

	public GameObject TutorialMain;

	void InitData(){
		ComboManager.getInstance.Init ();
		Prefab_Label = Resources.Load ("Prefabs/Dict_Make_Label") as GameObject; 
		Prefab_Button = Resources.Load ("Prefabs/Dict_Make_SE03_Button") as GameObject; 
		
		// Only the second word, "am", is flagged hidden, so one word is spelled in this step.
		arrExSentenceWords = new string[4] {"I", "am", "a", "student"};
		strSentence = "I am a student.";
		
		arrLabelState = new ArrayList ();
		arrLabelState.Add ("true");
		arrLabelState.Add ("false");
		arrLabelState.Add ("true");
		arrLabelState.Add ("true");
		
		TopLabelBG.transform.localPosition = new Vector3(-cameraOthSize.orthographicSize * Screen.width / 2 + 95f, 285f, 0);
		TopLabelBG.transform.localScale = new Vector3(1, 1, 1);
		TopLabelBG.GetComponent<UISprite> ().width = (int)(cameraOthSize.orthographicSize * Screen.width - 20-95f);
		TopLabelBG.GetComponent<UISprite> ().height =150;
		
		// The bottom background is sized from the camera's orthographic size times the screen
		// width; the letter buttons are laid out from its position and width.
		BottomBG.transform.localPosition = new Vector3(-cameraOthSize.orthographicSize *Screen.width / 2 + 70f, -233f,1f);
		BottomBG.transform.localScale = new Vector3(1, 1, 1);
		BottomBG.GetComponent<UISprite> ().width = (int)(cameraOthSize.orthographicSize * Screen.width - 70f);
		BottomBG.GetComponent<UISprite> ().height = 255;
		
		InputBox.transform.localPosition = new Vector3(-cameraOthSize.orthographicSize * Screen.width / 2 + 100f + 80f, -19f,0f);
		InputBox.transform.Find ("Background").transform.localScale = new Vector3(1, 1, 0);
		InputBox.transform.Find ("Background").GetComponent<UISprite> ().width = (int)(cameraOthSize.orthographicSize * Screen.width - 100-160f);
		InputBox.transform.Find ("Background").GetComponent<UISprite> ().height = 114;
		// Puts the input label at half the background's width.
		InputBox.transform.Find ("Label").transform.localPosition = new Vector3( InputBox.transform.Find ("Background").GetComponent<UISprite> ().width/2,
		                                                                         0,0);
		
		// Row width for the sentence is the header width less 50 units.
		fMaxWidth = TopLabelBG.GetComponent<UISprite> ().width - 50;
		
		Label_Width.GetComponent<UILabel> ().text = strSentence;
		
		DeleteLabelObject ();
		
		MakeExampleSentence ();
		MakeRandomSequenceButton ();
	}
	
	void DeleteLabelObject(){

		if (listLabelObj != null) {
			foreach (GameObject obj in listLabelObj) {
				NGUITools.Destroy (obj);
			}
		}

		if (listBGLCR != null) {
			foreach(GameObject obj in listBGLCR){
				NGUITools.Destroy(obj);
			}
		}
		
		if (listButtonObj != null) {
			foreach (GameObject obj in listButtonObj) {
				NGUITools.Destroy (obj);
			}
		}
	}
	
	// set sentence
	void MakeExampleSentence(){
		listLabelObj = new ArrayList();
		arrActiveFalseWords = new ArrayList();
		
		fLabelPosition_x = 0;
		fLabelPosition_y = 0;
		
		// calculate sentence for maker
		float fWord_Width = (arrExSentenceWords.Length-1) * 30;
		for (int i = 0; i < arrExSentenceWords.Length; i++) {
			GameObject labelObj = (GameObject)Instantiate (Prefab_Label);
			labelObj.GetComponent<UILabel> ().text = arrExSentenceWords [i].ToString ();
			labelObj.transform.parent = parent_Ex_Sentence.transform;
			
			labelObj.GetComponent<UILabel> ().MakePixelPerfect ();
			labelObj.GetComponent<UILabel> ().UpdateNGUIText ();
			
			Vector3 size = NGUIText.CalculatePrintedSize (labelObj.GetComponent<UILabel> ().text);
			fWord_Width += size.x;					
			NGUITools.Destroy (labelObj);
		}
		
		// 수직이 없는경우
		if (fWord_Width < fMaxWidth) {
			for (int i = 0; i < arrExSentenceWords.Length; i++) {
				GameObject labelObj = (GameObject)Instantiate (Prefab_Label);
				listLabelObj.Add (labelObj);
				labelObj.GetComponent<UILabel> ().text = arrExSentenceWords [i].ToString ();
				labelObj.transform.parent = parent_Ex_Sentence.transform;
				
				labelObj.GetComponent<UILabel> ().MakePixelPerfect ();
				labelObj.GetComponent<UILabel> ().UpdateNGUIText ();
				
				Vector3 size = NGUIText.CalculatePrintedSize (labelObj.GetComponent<UILabel> ().text);
				labelObj.transform.localPosition = new Vector3 (fLabelPosition_x - fMaxWidth / 2 + 40f, fLabelPosition_y, -1);

				fLabelPosition_x = fLabelPosition_x + (size.x+30);	
				if(fLabelPosition_x > fMaxWidth){
					fLabelPosition_x = 0;
					fLabelPosition_y = fLabelPosition_y -  size.y - 30;
					labelObj.transform.localPosition = new Vector3 (fLabelPosition_x - fMaxWidth / 2 + 40f,
					                                                fLabelPosition_y, -1);
					fLabelPosition_x = fLabelPosition_x + (size.x+30);	
				}
				
				// Hidden words are recorded in sentence order and get an underline at their final
				// position, since the wrap above may have moved the label.
				if(arrLabelState[i].ToString() == "true"){
					labelObj.SetActive (true);
				}else{
					labelObj.SetActive (false);
					arrActiveFalseWords.Add (arrExSentenceWords [i].ToString());
					MakeEmptyLabelBG(labelObj, size);
				}
			}
			// 수직이 있는경우
		} else {
			int iPackageCount = 0;
			iPackageCount = Mathf.CeilToInt(fWord_Width / fMaxWidth);	
			// Start y for a multi-row block: 2 rows give 1*30/2 + 1*10 = 25 (integer arithmetic).
			fLabelPosition_y = (iPackageCount-1)*30/2 + (iPackageCount-1)*10;
			
			for (int i = 0; i < arrExSentenceWords.Length; i++) {
				GameObject labelObj = (GameObject)Instantiate (Prefab_Label);
				listLabelObj.Add (labelObj);
				labelObj.GetComponent<UILabel> ().text = arrExSentenceWords [i].ToString ();
				labelObj.transform.parent = parent_Ex_Sentence.transform;
				
				labelObj.GetComponent<UILabel> ().MakePixelPerfect ();
				labelObj.GetComponent<UILabel> ().UpdateNGUIText ();
				
				Vector3 size = NGUIText.CalculatePrintedSize (labelObj.GetComponent<UILabel> ().text);
				
				// Place on the current row and wrap this same label if its width passes the row
				// end; rows step down by the label height plus 20.
				if (fLabelPosition_x <= fMaxWidth) {
					labelObj.transform.localPosition = new Vector3 (fLabelPosition_x - fMaxWidth / 2 + 40f, fLabelPosition_y, -1);

					fLabelPosition_x = fLabelPosition_x + (size.x+30);	
					if(fLabelPosition_x > fMaxWidth){
						fLabelPosition_x = 0;
						fLabelPosition_y = fLabelPosition_y -  size.y - 20;
						labelObj.transform.localPosition = new Vector3 (fLabelPosition_x - fMaxWidth / 2 + 40f,
						                                                fLabelPosition_y, -1);
						fLabelPosition_x = fLabelPosition_x + (size.x+30);	
					}
					
					if(arrLabelState[i].ToString() == "true"){
						labelObj.SetActive (true);
					}else{
						labelObj.SetActive (false);
						arrActiveFalseWords.Add (arrExSentenceWords [i].ToString());
						MakeEmptyLabelBG(labelObj, size);
					}

				} else {
					// Reached when the previous word alone overran the row, so this word starts a
					// new row.
					fLabelPosition_x = 0;
					fLabelPosition_y = fLabelPosition_y -  size.y - 20;
					labelObj.transform.localPosition = new Vector3 (fLabelPosition_x - fMaxWidth / 2 + 40f,
					                                                fLabelPosition_y, -1);
					
					if(arrLabelState[i].ToString() == "true"){
						labelObj.SetActive (true);
					}else{
						labelObj.SetActive (false);
						arrActiveFalseWords.Add (arrExSentenceWords [i].ToString());
						MakeEmptyLabelBG(labelObj, size);
					}
					fLabelPosition_x = fLabelPosition_x + (size.x+30);	
				}
			}
		}	
	}

	/// <summary>
	/// Draws a 3-unit-high underline prefab where a hidden word sits: it is size.x+10 wide, starts
	/// 5 units left of the label's x, and sits 3 units above the label's half-height below its y.
	/// </summary>
	void MakeEmptyLabelBG(GameObject Obj, Vector3 size){
		listBGLCR = new ArrayList ();
		float l_x;
		float l_y;
		float l_width;
		
		l_x = Obj.transform.localPosition.x;
		l_y = Obj.transform.localPosition.y;
		l_width = size.x + 0;
		
		GameObject label1 = (GameObject)Instantiate (Resources.Load("Prefabs/Dict_Label_BgUnderLine") as GameObject);
		label1.transform.parent = parent_Ex_Sentence.transform;
		label1.transform.localScale = new Vector3 (1, 1, 1);
		label1.GetComponent<UISprite> ().width = (int)(l_width+10);
		label1.GetComponent<UISprite> ().height = 3;
		label1.transform.localPosition = new Vector3 (l_x-5, l_y - (size.y/2) + 3, 0);
	}

	// random sequence
	void MakeRandomSequenceButton(){
		listButtonObj = new ArrayList();
		
		fBtnPosition_x = 0;
		fBtnPosition_y = 72;
		
		// iLoopWords must be less than arrActiveFalseWords.Count; BtnLabelToInputText only
		// advances it while words remain.
		strChar = arrActiveFalseWords[iLoopWords].ToString();
		alphabet = strChar.ToCharArray();
		Array.Sort<char>(alphabet);
		
		// Up to 8 letters form one row on the bottom background; longer words use rows of 8 that
		// start from its left side.
		if (alphabet.Length <= 8) {
			fBtnPosition_x = BottomBG.transform.localPosition.x + BottomBG.GetComponent<UISprite> ().width / 2;
			fBtnPosition_y = BottomBG.transform.localPosition.y;
			if(alphabet.Length != 1){
				// Moves the row start left by its approximate width: for 4 letters the x is bg.x +
				// width/2 - (283+3) + 60, i.e. 226 left of the centre. A single letter sits at the
				// centre.
				fBtnPosition_x = BottomBG.transform.localPosition.x + BottomBG.GetComponent<UISprite> ().width/2
								- ((71*alphabet.Length)-1+(1*(alphabet.Length-1))) + 60;
			}
		}else{
			fBtnPosition_x = BottomBG.transform.localPosition.x + 53 + 15;
			fBtnPosition_y = BottomBG.transform.localPosition.y + 50;
		}
		
		for (int i = 0; i < alphabet.Length; i++) {
			if(alphabet.Length <= 8){
				GameObject labelObj = (GameObject)Instantiate (Prefab_Button);
				listButtonObj.Add (labelObj);
				labelObj.transform.Find ("Label").GetComponent<UILabel> ().text = alphabet [i].ToString (); 
				labelObj.transform.parent = parent_Ex_Button.transform;
				
				labelObj.transform.localScale = Vector3.one;
				
				labelObj.transform.localPosition = new Vector3 (fBtnPosition_x,
				                                                fBtnPosition_y, -1);
				
				// Each button steps right by its background width plus 2.
				fBtnPosition_x = fBtnPosition_x + (labelObj.transform.Find ("Background").GetComponent<UISprite>().width + 2);

				int depth = NGUITools.CalculateNextDepth(labelObj);
				Bounds bnd = NGUIMath.CalculateRelativeWidgetBounds(labelObj.transform);
				Vector3 center = bnd.center + Vector3.back * (depth * 0.25f);
				labelObj.GetComponent<BoxCollider>().center = new Vector3(center.x+0, 0, 0);
				labelObj.GetComponent<BoxCollider>().size = new Vector3(bnd.size.x+0, bnd.size.y, 0);		
			}else{
				GameObject labelObj = (GameObject)Instantiate (Prefab_Button);
				listButtonObj.Add (labelObj);
				labelObj.transform.Find ("Label").GetComponent<UILabel> ().text = alphabet [i].ToString (); 
				labelObj.transform.parent = parent_Ex_Button.transform;
				
				labelObj.transform.Find ("Label").GetComponent<UILabel> ().MakePixelPerfect ();
				labelObj.transform.localScale = Vector3.one;
				
				// Every 8th letter after the first row goes back to the left start and drops one
				// background height plus 7 units.
				if(i%8 == 0 && i != 0){
					fBtnPosition_x = BottomBG.transform.localPosition.x + 53 + 15;
					fBtnPosition_y = fBtnPosition_y - labelObj.transform.Find ("Background").GetComponent<UISprite>().height-7;
				}
					
				labelObj.transform.localPosition = new Vector3 (fBtnPosition_x,
				                                                fBtnPosition_y, -1);
				
				fBtnPosition_x = fBtnPosition_x + (labelObj.transform.Find ("Background").GetComponent<UISprite>().width + 2);

				int depth = NGUITools.CalculateNextDepth(labelObj);
				Bounds bnd = NGUIMath.CalculateRelativeWidgetBounds(labelObj.transform);
				Vector3 center = bnd.center + Vector3.back * (depth * 0.25f);
				labelObj.GetComponent<BoxCollider>().center = new Vector3(center.x+0, 0, 0);
				labelObj.GetComponent<BoxCollider>().size = new Vector3(bnd.size.x+0, bnd.size.y, 0);
			}
		}
	}

	//input and next
	void BtnLabelToInputText(string strText){
		// Skips the letter check once every letter has been entered.
		if (iLoopCount < strChar.Length) {
			
			// Compares against the unsorted word, so with buttons in sorted order the player must
			// tap the letters in spelling order; equal letters on different buttons count the
			// same.
			if(strChar[iLoopCount].ToString() == strText){
				ComboManager.getInstance.CorrectAnswer();
				PlayerPrefs.SetString("DICT_SE03_BTN_STATE", "N");
				InputBox.GetComponent<UIInput> ().value = InputBox.GetComponent<UIInput> ().value + strText;
				iLoopCount++;
			}else{
				ComboManager.getInstance.IncorrectAnswer();		
				PlayerPrefs.SetString("DICT_SE03_BTN_STATE", "Y");
				PlayerPrefs.SetString ("DICT_TUTO_NEXT_KEY", "SE03_INCORRECT");
				TutorialMain.SendMessage("MainMentNext");
			}
		}

		// Word complete: reset the position and clear the input before moving on.
		if (iLoopCount == strChar.Length) {
			iLoopCount = 0;
			InputBox.GetComponent<UIInput> ().value = "";
			
			// Shows the first hidden label; this works because labels and arrActiveFalseWords
			// follow the same sentence order.
			foreach (GameObject obj in listLabelObj) {
				if (!obj.activeSelf) {
					obj.SetActive (true);
					obj.GetComponent<UILabel> ().pivot = UIWidget.Pivot.Center;
					iTween.PunchScale (obj, iTween.Hash ("x", 0.5, "y", 0.5));
					break;
				}
			}
			
			// The current word's buttons are destroyed before the next set is built.
			foreach (GameObject obj in listButtonObj) {
				NGUITools.Destroy (obj);
			}

			// The last hidden word is done, so the end key is stored before the message is sent.
			if(arrActiveFalseWords.Count - 1 == iLoopWords){
				PlayerPrefs.SetString ("DICT_TUTO_NEXT_KEY", "SE03_END");
				TutorialMain.SendMessage("MainMentNext");
			}else{
				iLoopWords++;
				// Moves on to the next hidden word, and MakeRandomSequenceButton rebuilds strChar
				// and alphabet from it.
				alphabet = null;
				strChar = null;
				MakeRandomSequenceButton ();
			}
		}
	}
}
