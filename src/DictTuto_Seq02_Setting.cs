/*
 * Runs a sentence-building tutorial step: it lays out the words of a sentence as hidden labels,
 * then shows shuffled word buttons that reveal those labels when pressed. InitData drives setup:
 * it sizes the header background, takes the sentence from the first data item and merges it with
 * the second item into the button word pool, shuffles that pool, clears earlier objects, and
 * builds labels and then buttons. ButtonEvent shows the first hidden label whose text equals the
 * pressed button's text. Once no label is hidden, it writes an end key to PlayerPrefs and sends
 * "MainMentNext" to MaintutoSendMessage.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System;
using System.Collections.Generic;

/// <summary>
/// Dict tuto seq02 setting.
/// </summary>
public class DictTuto_Seq02_Setting : MonoBehaviour
{	
	/// <summary>
	/// Holds the data passed to InitData: element 0 is the example sentence and element 1 holds
	/// extra words that are added to the button pool.
	/// </summary>
	ArrayList arrDataList;
	string strMergeSentence;
	string[] arrExSentenceWords;
	/// <summary>
	/// The sentence words followed by the words of element 1, in shuffled order; the buttons are
	/// laid out in this array's order.
	/// </summary>
	string[] arrButtonWords;
	ArrayList listLabelObj;
	/// <summary>
	/// One "true" or "false" string per label, in the same order as listLabelObj, filled by
	/// CheckAllSetActive.
	/// </summary>
	ArrayList ListLabelObjState;

	ArrayList listButtonObj;
	
	float fLabelPosition_x;
	float fLabelPosition_y;
	float fBtnPosition_x;
	float fBtnPosition_y;
	/// <summary>
	/// This default is replaced in InitData by the header background width minus 37, so line
	/// wrapping follows the screen width.
	/// </summary>
	float fMaxWidth = 1000f;
	float fButton_Default_Width = 108f;
	float fButton_Default_Height = 75f;
	/// <summary>
	/// Horizontal padding added to a button label's measured width to get the button's background
	/// width.
	/// </summary>
	float fButton_In_Label_Margin = 30f;
	float fButton_width;
	
	public GameObject Label_Width;
	public GameObject parent_Ex_Sentence;
	public GameObject parent_Ex_Button;
	public GameObject Prefab_Label;
	public GameObject Prefab_Button;
	
	public Camera cameraOthSize;
	public GameObject TopLabelBG;
	
	public GameObject MaintutoSendMessage;

	/// <summary>
	/// Records each label's visibility as a string before DeleteLabelObject destroys the labels and
	/// buttons, so the states are kept after the objects are gone.
	/// </summary>
	void CheckAllSetActive(){
		int i = 0;

		ListLabelObjState = new ArrayList ();
		foreach (GameObject obj in listLabelObj) {
			if (obj.activeSelf) { 
				ListLabelObjState.Add("true");
			}else{
				ListLabelObjState.Add("false");
			}
			i++;
		}
		
		DeleteLabelObject ();
	}

	void InitData(ArrayList arrList){
		ComboManager.getInstance.Init ();
		Prefab_Label = Resources.Load ("Prefabs/Dict_Make_Label") as GameObject; 
		Prefab_Button = Resources.Load ("Prefabs/Dict_Make_Button") as GameObject; 
		
		// Anchors the header background near the left edge and sizes its width from the camera's
		// orthographic size times the screen width, less 20 and 95 units of margin.
		TopLabelBG.transform.localPosition = new Vector3(-cameraOthSize.orthographicSize * Screen.width / 2 + 95f, 285f, 0);
		TopLabelBG.transform.localScale = new Vector3(1, 1, 1);
		TopLabelBG.GetComponent<UISprite> ().width = (int)(cameraOthSize.orthographicSize * Screen.width - 20 - 95f);
		TopLabelBG.GetComponent<UISprite> ().height = 150;
		
		fMaxWidth = TopLabelBG.GetComponent<UISprite> ().width - 37;
		
		arrDataList = new ArrayList ();
		arrDataList = arrList;
		
		// The sentence is split on single spaces, so two spaces in a row give an empty word and an
		// empty label.
		arrExSentenceWords = arrDataList [0].ToString().Split (' ');
		strMergeSentence = arrDataList [0].ToString() + " " + arrDataList [1].ToString();
		arrButtonWords = strMergeSentence.Split (' ');
		Label_Width.GetComponent<UILabel>().text = arrDataList [0].ToString();
		
		// The shuffle has to run before MakeRandomSequenceButton, because the buttons take their
		// positions from the array's order.
		RandomIndexNumber(arrButtonWords.Length);
		// Destroys objects from any earlier InitData call before new lists replace the references
		// to them.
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
		
		if (listButtonObj != null) {
			foreach (GameObject obj in listButtonObj) {
				NGUITools.Destroy (obj);
			}
		}
	}
	
	// set sentence
	void MakeExampleSentence(){
		listLabelObj = new ArrayList();
		
		fLabelPosition_x = 0;
		fLabelPosition_y = 0;
		
		// calculate sentence for maker
		float fWord_Width = (arrExSentenceWords.Length-1) * 10;
		for (int i = 0; i < arrExSentenceWords.Length; i++) {
			// Measuring pass only: each label is created, measured and destroyed straight away.
			GameObject labelObj = (GameObject)Instantiate (Prefab_Label);
			labelObj.GetComponent<UILabel> ().text = arrExSentenceWords [i].ToString ();
			labelObj.transform.parent = parent_Ex_Sentence.transform;
			
			labelObj.GetComponent<UILabel> ().MakePixelPerfect ();
			// Loads this label's font settings into NGUIText so the next CalculatePrintedSize call
			// measures with them.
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
				// Subtracting fMaxWidth/2 and adding 40 shifts the row so x 0 lands 40 units
				// inside the left edge of the centred area.
				labelObj.transform.localPosition = new Vector3 (fLabelPosition_x - fMaxWidth / 2 + 40f, 0f, -1);
				// Labels start hidden and are shown one at a time by ButtonEvent.
				labelObj.SetActive (false);
				fLabelPosition_x = fLabelPosition_x + (size.x+10);	
			}
			// 수직이 있는경우
		} else {
			int iPackageCount = 0;
			// Row count is the total width divided by the row width, rounded up; e.g. 2500/1000
			// gives 3 rows, and the start y is 2*30/2 + 2*5 = 40 so the block sits around the
			// centre (integer arithmetic).
			iPackageCount = Mathf.CeilToInt(fWord_Width / fMaxWidth);	
			fLabelPosition_y = (iPackageCount-1)*30/2 + (iPackageCount-1)*5;
			
			for (int i = 0; i < arrExSentenceWords.Length; i++) {
				GameObject labelObj = (GameObject)Instantiate (Prefab_Label);
				listLabelObj.Add (labelObj);
				labelObj.GetComponent<UILabel> ().text = arrExSentenceWords [i].ToString ();
				labelObj.transform.parent = parent_Ex_Sentence.transform;
				
				labelObj.GetComponent<UILabel> ().MakePixelPerfect ();
				labelObj.GetComponent<UILabel> ().UpdateNGUIText ();
					
				Vector3 size = NGUIText.CalculatePrintedSize (labelObj.GetComponent<UILabel> ().text);
					
				// Place the label on the current row, then check whether its width went past the
				// row end.
				if (fLabelPosition_x <= fMaxWidth) {
					labelObj.transform.localPosition = new Vector3 (fLabelPosition_x - fMaxWidth / 2 + 40f, fLabelPosition_y, -1);
					labelObj.SetActive (false);
					
					fLabelPosition_x = fLabelPosition_x + (size.x+10);	
					// Overflow moves this same label to the start of the next row. Example with
					// fMaxWidth 1000: x 950 plus a 70-wide word plus 10 gives 1030, so the label
					// moves to x 0, y drops by its height plus 10, and x becomes 80.
					if(fLabelPosition_x > fMaxWidth){
						fLabelPosition_x = 0;
						fLabelPosition_y = fLabelPosition_y -  size.y - 10;
						labelObj.transform.localPosition = new Vector3 (fLabelPosition_x - fMaxWidth / 2 + 40f,
						                                                fLabelPosition_y, -1);
						fLabelPosition_x = fLabelPosition_x + (size.x+10);	
					}
				} else {
					// Reached when the previous word alone was wider than the row, which left x
					// beyond fMaxWidth after its wrap; this word starts a new row.
					fLabelPosition_x = 0;
					fLabelPosition_y = fLabelPosition_y -  size.y - 10;
					labelObj.transform.localPosition = new Vector3 (fLabelPosition_x - fMaxWidth / 2 + 40f,
					                                                fLabelPosition_y, -1);
					labelObj.SetActive (false);
					fLabelPosition_x = fLabelPosition_x + (size.x+10);	
				}
			}
		}	
	}

	// random sequence
	void MakeRandomSequenceButton(){
		listButtonObj = new ArrayList();

		fBtnPosition_x = 0;
		fBtnPosition_y = 0;
		
		for (int i = 0; i < arrButtonWords.Length; i++) {
			GameObject labelObj = (GameObject)Instantiate (Prefab_Button);
			listButtonObj.Add (labelObj);
			labelObj.transform.Find ("Label").GetComponent<UILabel> ().text = arrButtonWords [i].ToString (); 
			labelObj.transform.parent = parent_Ex_Button.transform;
			
			labelObj.transform.Find ("Label").GetComponent<UILabel> ().MakePixelPerfect ();
			labelObj.gameObject.GetComponentInChildren<UILabel>().UpdateNGUIText();
			
			Vector3 size = NGUIText.CalculatePrintedSize (labelObj.transform.Find ("Label").GetComponent<UILabel> ().text);
				
			// The first branch is empty; only when x has reached fMaxWidth is the button moved to
			// the start of a new row before it is placed.
			if(fBtnPosition_x < fMaxWidth){
			}else{				
				fBtnPosition_x = 0;
				fBtnPosition_y = fBtnPosition_y -  fButton_Default_Height - 10;
			}
				
			labelObj.transform.localPosition = new Vector3 (fBtnPosition_x - fMaxWidth / 2,
			                                                fBtnPosition_y,
			                                                0);
			labelObj.transform.localScale = Vector3.one;
				
			// Short words get a fixed 75-unit button: with the 30 margin, a label narrower than 38
			// units (e.g. 20) gives 75, while a 60-unit label gives 60+30 = 90.
			if(size.x + fButton_In_Label_Margin + 40 < fButton_Default_Width){
				fButton_width = 75;
			}else{
				fButton_width = size.x + fButton_In_Label_Margin;
			}
				
			labelObj.transform.Find ("Background").transform.localScale = new Vector3(1,1,1);
			labelObj.transform.Find ("Background").GetComponent<UISprite>().width = (int)fButton_width;
			labelObj.transform.Find ("Background").GetComponent<UISprite>().height = (int)fButton_Default_Height;
			
			// Centres the label inside the background: for a 75-wide button and a 20-wide label
			// the offset is (75-20)/2 = 27.5.
			labelObj.transform.Find ("Label").GetComponent<UILabel>().transform.localPosition = new Vector3((fButton_width-size.x)/2, 0, -1);
			
			// The box collider is fitted to the button's widget bounds so the touch area matches
			// the drawn background; the centre's z is set to 0.
			int depth = NGUITools.CalculateNextDepth(labelObj);
			Bounds bnd = NGUIMath.CalculateRelativeWidgetBounds(labelObj.transform);
			Vector3 center = bnd.center + Vector3.back * (depth * 0.25f);
			labelObj.GetComponent<BoxCollider>().center = new Vector3(center.x+0, 0, 0);
			labelObj.GetComponent<BoxCollider>().size = new Vector3(bnd.size.x+0, bnd.size.y, 0);				
			
			labelObj.SetActive (true);
			
			// The next button starts 10 units after this one's background; if that passes
			// fMaxWidth, this button itself moves to the next row, as with the labels.
			fBtnPosition_x = fBtnPosition_x + (labelObj.transform.Find ("Background").GetComponent<UISprite>().width + 10);	
			if(fBtnPosition_x > fMaxWidth){
				fBtnPosition_x = 0;
				fBtnPosition_y = fBtnPosition_y -  fButton_Default_Height - 10;
				labelObj.transform.localPosition = new Vector3 (fBtnPosition_x - fMaxWidth / 2,
				                                                fBtnPosition_y,
				                                                0);
				fBtnPosition_x = fBtnPosition_x + (labelObj.transform.Find ("Background").GetComponent<UISprite>().width + 10);
			}
		}
	}
	
	// index number
	void RandomIndexNumber(int iMaxNumber){
		// Makes a set of distinct indices 0..iMaxNumber-1, then uses it to swap entries of
		// arrButtonWords.
		List<int> numList = new List<int>();
		HashSet<int> randomSet = new HashSet<int>();

		// UnityEngine.Random.Range with int bounds leaves out the upper bound, so the loop draws
		// until every index from 0 to iMaxNumber-1 has appeared; with 0 it does not run.
		while(randomSet.Count < iMaxNumber)
		{
			randomSet.Add(UnityEngine.Random.Range(0, iMaxNumber));
		}
		
		numList = new List<int>(randomSet);
		
		string tmpData;
		// Swaps each position i with the position at numList[i]; numList holds each index once, so
		// this mixes the words without losing or repeating any.
		for(int i=0; i < arrButtonWords.Length; i++){
			tmpData = arrButtonWords[i];
			arrButtonWords[i] = arrButtonWords[numList[i]];
			arrButtonWords[numList[i]] = tmpData;
		}				
	}

	// button event
	void ButtonEvent(GameObject ButtonObj)
	{ 
		int iInactiveWordsCount = 0;
		// The pressed button is found by its label text, so equal words are treated as the same
		// answer.
		String strButtonWordsData = ButtonObj.transform.Find("Label").GetComponent<UILabel>().text;

		foreach (GameObject obj in listLabelObj) {
			// Shows only the first hidden label with matching text, so a repeated word needs one
			// press per copy; buttons whose words match no label reveal nothing.
			if(obj.GetComponent<UILabel> ().text == strButtonWordsData) {
				if(obj.activeSelf == false){			
					obj.SetActive(true);
					obj.GetComponent<UILabel> ().pivot = UIWidget.Pivot.Center;

					iTween.PunchScale (obj, iTween.Hash ("x", 0.5, "y", 0.5));	
					// Stores "N" in this button-state key each time a label is revealed.
					PlayerPrefs.SetString ("DICT_SE02_BTN_STATE", "N");
					break;
				}
			}
		}

		// Counts the labels still hidden after this press.
		foreach (GameObject obj in listLabelObj) {
			if(!obj.activeSelf){
				iInactiveWordsCount++;
			}
		}
		
		// 완료시 다음
		if (iInactiveWordsCount == 0) {
			// All labels are visible: the end key is stored before the message, so the receiver
			// can read it.
			PlayerPrefs.SetString ("DICT_TUTO_NEXT_KEY", "SE02_END");
			MaintutoSendMessage.SendMessage ("MainMentNext");
		}
	}
}
