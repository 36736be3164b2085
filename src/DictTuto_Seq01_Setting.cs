/*
 * Shows three example sentences as word labels in three NGUI boxes, reveals their words one by
 * one, and judges which box the player picks. InitData must run first: it loads the prefabs, sizes
 * the boxes from the camera and screen, sets the row width limit and splits each sentence on
 * spaces. Se01TutoStart then clears any earlier labels, lays out the words of each box with row
 * wrapping, and starts three coroutines that reveal one word per second in a shuffled order.
 * CheckCorrect compares the choice with iCorrectNumber, plays a sound, shows an icon and stops the
 * reveals. It also stores the outcome in PlayerPrefs and sends MainMentNext to the object tagged
 * Dictation_Tutorial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DictTuto_Seq01_Setting : MonoBehaviour
{
	/// <summary>
	/// Its orthographicSize multiplies Screen.width in InitData to turn the screen width into box
	/// positions and widths.
	/// </summary>
	public Camera cameraOthSize;

	/// <summary>
	/// Holds the three sentences passed to InitData; entries 0, 1 and 2 feed boxes 1, 2 and 3.
	/// </summary>
	ArrayList arrDataList;

	/// <summary>
	/// Words of each sentence, split on single spaces, so two spaces in a row give an empty word
	/// and an empty label.
	/// </summary>
	private string[] arrExample01;
	private string[] arrExample02;
	private string[] arrExample03;

	/// <summary>
	/// Label objects of each box, in sentence order; the reveal coroutines and the result handler
	/// read them, and DeleteLabelObject destroys them before a rebuild.
	/// </summary>
	ArrayList listLabelObj01;
	ArrayList listLabelObj02;
	ArrayList listLabelObj03;

	public GameObject Prefab_Label;
	/// <summary>
	/// Layout cursor shared by all three make methods; 30 is the left margin, and each method
	/// resets it to 30 and the row y to 0 when it ends, so the next box starts fresh.
	/// </summary>
	private float fLabelPosition_x = 30;
	private float fLabelPosition_y;
	public GameObject Label_Width;

	public GameObject Parent_ex01;
    public GameObject Parent_ex02;
    public GameObject Parent_ex03;
    public GameObject Ex_01_BG;
	public GameObject Ex_02_BG;
	public GameObject Ex_03_BG;
    public GameObject Ex_01_BG_SUB;
    public GameObject Ex_02_BG_SUB;
    public GameObject Ex_03_BG_SUB;
    public GameObject Toplabel;
    public GameObject Correct_icon;
    public GameObject Incorrect_icon;

    /// <summary>
    /// Reveal order for each box: the label indices in the order the matching ActiveLabel coroutine
    /// reads them.
    /// </summary>
    List<int> iIndexNumber1 = new List<int>();
	List<int> iIndexNumber2 = new List<int>();
	List<int> iIndexNumber3 = new List<int>();

	/// <summary>
	/// Elapsed seconds and total seconds of each reveal; the total equals the word count, so one
	/// word appears per second.
	/// </summary>
	private float fNowTime1;
	private float fWordsCountTime1;

	private float fNowTime2;
	private float fWordsCountTime2;

	private float fNowTime3;
	private float fWordsCountTime3;

	/// <summary>
	/// Box number that counts as the right answer in CheckCorrect.
	/// </summary>
	private int iCorrectNumber = 1;

    /// <summary>
    /// Maximum row width for laying out words; InitData replaces this default with the box width
    /// minus 37.
    /// </summary>
    float fMaxWidth = 1000;
	
	/// <summary>
	/// Order matters: old labels go first, all three boxes are built before any reveal starts, and
	/// the reveal coroutines read the index lists that the make methods fill.
	/// </summary>
	void Se01TutoStart()
	{
        DeleteLabelObject();
        makeLabelObject1();
        makeLabelObject2();
        makeLabelObject3();
		StartCoroutine(ActiveLabel1(listLabelObj01));
		StartCoroutine(ActiveLabel2(listLabelObj02));
		StartCoroutine(ActiveLabel3(listLabelObj03));
	}

	//가로장 데이터 초기화.
	void InitData(ArrayList arrList)
	{
		// Every box gets the same geometry. With orthographicSize 1 and a 1280-pixel screen, x =
		// -640 + 98 = -542 and width = 1280 - 95 - 30 = 1155, so fMaxWidth later becomes 1118.
		Prefab_Label = Resources.Load("Prefabs/Dict_Make_Label") as GameObject;
		Correct_icon = Resources.Load("Prefabs/Dict_Correct") as GameObject;
		Incorrect_icon = Resources.Load("Prefabs/Dict_Incorrect") as GameObject;

		Ex_01_BG.transform.localPosition = new Vector3(cameraOthSize.orthographicSize * -Screen.width / 2 + 98, 0, 1);
		Ex_01_BG.GetComponent<UISprite>().width = (int)(cameraOthSize.orthographicSize * Screen.width-95-30);
		Ex_01_BG.GetComponent<UISprite>().height = 176;
        // The sub background sits 15 units left of its box and 68 units up.
        Ex_01_BG_SUB.transform.localPosition = new Vector3(Ex_01_BG.transform.localPosition.x - 15, 68, 1);

        Ex_02_BG.transform.localPosition = new Vector3(cameraOthSize.orthographicSize * -Screen.width / 2 + 98, 0, 1);
		Ex_02_BG.GetComponent<UISprite>().width = (int)(cameraOthSize.orthographicSize * Screen.width-95-30);
		Ex_02_BG.GetComponent<UISprite>().height = 176;
        Ex_02_BG_SUB.transform.localPosition = new Vector3(Ex_02_BG.transform.localPosition.x - 15, 68, 1);

        Ex_03_BG.transform.localPosition = new Vector3(cameraOthSize.orthographicSize * -Screen.width / 2 + 98, 0, 1);
		Ex_03_BG.GetComponent<UISprite>().width = (int)(cameraOthSize.orthographicSize * Screen.width-95-30);
		Ex_03_BG.GetComponent<UISprite>().height = 176;
        Ex_03_BG_SUB.transform.localPosition = new Vector3(Ex_03_BG.transform.localPosition.x - 15, 68, 1);

        // Each box collider is fitted to the widget bounds under its parent at this moment, before
        // any word labels exist. It is moved along z by 0.25 per depth step; Vector3.back is (0,
        // 0, -1). Its z size is 0.
        int depth1 = NGUITools.CalculateNextDepth(Ex_01_BG);
		Bounds bounds1 = NGUIMath.CalculateRelativeWidgetBounds(Parent_ex01.transform);
		Parent_ex01.GetComponent<BoxCollider>().center = bounds1.center + Vector3.back * (depth1 * 0.25f);
		Parent_ex01.GetComponent<BoxCollider>().size = new Vector3(bounds1.size.x, bounds1.size.y, 0);

        int depth2 = NGUITools.CalculateNextDepth(Ex_02_BG);
		Bounds bounds2 = NGUIMath.CalculateRelativeWidgetBounds(Parent_ex02.transform);
		Parent_ex02.GetComponent<BoxCollider>().center = bounds2.center + Vector3.back * (depth2 * 0.25f);
		Parent_ex02.GetComponent<BoxCollider>().size = new Vector3(bounds2.size.x, bounds2.size.y, 0);

        int depth3 = NGUITools.CalculateNextDepth(Ex_03_BG);
		Bounds bounds3 = NGUIMath.CalculateRelativeWidgetBounds(Parent_ex03.transform);
		Parent_ex03.GetComponent<BoxCollider>().center = bounds3.center + Vector3.back * (depth3 * 0.25f);
		Parent_ex03.GetComponent<BoxCollider>().size = new Vector3(bounds3.size.x, bounds3.size.y, 0);

        // Centres the top label horizontally over the first box, 300 units up.
        Toplabel.transform.localPosition = new Vector3(Ex_01_BG.transform.localPosition.x + (Ex_01_BG.GetComponent<UISprite>().width / 2), 300f,0);

        fMaxWidth = Ex_01_BG.GetComponent<UISprite>().width - 37;
		arrDataList = new ArrayList();
		arrDataList = arrList;

		// Assumes the list holds at least three entries; fewer would throw on the index.
		arrExample01 = arrDataList[0].ToString().Split(' ');
		arrExample02 = arrDataList[1].ToString().Split(' ');
		arrExample03 = arrDataList[2].ToString().Split(' ');

		// Each assignment replaces the previous text, so Label_Width ends up showing the third
		// sentence.
		UILabel Label = Label_Width.GetComponent<UILabel>();
		Label.text = arrDataList[0].ToString();

		Label.text = arrDataList[1].ToString();

		Label.text = arrDataList[2].ToString();
	}

	/// <summary>
	/// The lists are null before the first build, so each one is checked first. Only the label
	/// objects are destroyed; the make methods then replace the lists.
	/// </summary>
	void DeleteLabelObject()
	{
		if(listLabelObj01 != null)
		{
			foreach(GameObject obj in listLabelObj01)
			{
				NGUITools.Destroy(obj);
			}
		}

        if (listLabelObj02 != null)
        {
			foreach(GameObject obj in listLabelObj02)
			{
				NGUITools.Destroy(obj);
			}
		}

        if (listLabelObj03 != null)
        {
			foreach(GameObject obj in listLabelObj03)
			{
				NGUITools.Destroy(obj);
			}
		}
	}

	/// <summary>
	/// Lays out the first sentence. A first pass only measures: it creates, measures and destroys
	/// each label to get the total width. A second pass creates the kept labels hidden and places
	/// them on one row or wraps them into several.
	/// </summary>
	void makeLabelObject1()
	{
        listLabelObj01 = new ArrayList();

        // Starts with the gaps between words: 10 units for each of the n - 1 gaps. For widths 100,
        // 200 and 150 the total is 20 + 450 = 470.
        float fLabelSize = (arrExample01.Length - 1) * 10f;

		for(int i = 0; i < arrExample01.Length; i++)
		{
			GameObject Label = GameObject.Instantiate(Prefab_Label);

			Label.GetComponent<UILabel>().text = arrExample01[i].ToString();
			Label.transform.parent = Parent_ex01.transform;

			// UpdateNGUIText loads this label's font settings into NGUIText's shared state, so
			// CalculatePrintedSize measures with that label's font and size.
			Label.GetComponent<UILabel>().MakePixelPerfect();
			Label.GetComponent<UILabel>().UpdateNGUIText();
			Vector3 textSize = NGUIText.CalculatePrintedSize(Label.GetComponent<UILabel>().text);
		
			fLabelSize += textSize.x;
			NGUITools.Destroy(Label);
		}

		// Fits on one row. X is shifted by -fMaxWidth/2 + 60, so with fMaxWidth 900 the first word
		// sits at 30 - 450 + 60 = -360.
		if(fLabelSize < fMaxWidth)
		{
			for(int i = 0; i < arrExample01.Length; i++)
			{
				GameObject Label = GameObject.Instantiate(Prefab_Label);

				listLabelObj01.Add(Label);

				Label.GetComponent<UILabel>().text = arrExample01[i].ToString();
				Label.transform.parent = Parent_ex01.transform;

				Label.GetComponent<UILabel>().MakePixelPerfect();
				Label.GetComponent<UILabel>().UpdateNGUIText();
				Vector3 textSize = NGUIText.CalculatePrintedSize(Label.GetComponent<UILabel>().text);

				Label.transform.localPosition = new Vector3(fLabelPosition_x - fMaxWidth/2+60, 0, 0);

				Debug.Log("fLabelPosition : "+fLabelPosition_x.ToString()+" textSize.x : "+textSize.x.ToString());

				// Labels start hidden; ActiveLabel1 turns them on later.
				Label.SetActive(false);
				fLabelPosition_x = fLabelPosition_x + textSize.x + 10;
			}
		}
		else
		{
			// Row count is the total width divided by the limit, rounded up. The first row's y
			// centres the block: for 3 rows, integer math gives (2 * 30 / 2) + (2 * 5) = 40, and
			// each new row then drops by the word height plus 10.
			int iLabelReturnSize = 0;
			iLabelReturnSize = Mathf.CeilToInt(fLabelSize/fMaxWidth);

			fLabelPosition_y = ((iLabelReturnSize-1) * 30 / 2) + ((iLabelReturnSize-1) * 5);
			for(int i = 0; i < arrExample01.Length; i++)
			{
				GameObject Label = GameObject.Instantiate(Prefab_Label);

				listLabelObj01.Add(Label);

				Label.GetComponent<UILabel>().text = arrExample01[i].ToString();
				Label.transform.parent = Parent_ex01.transform;

				Label.GetComponent<UILabel>().MakePixelPerfect();
				Label.GetComponent<UILabel>().UpdateNGUIText();
				Vector3 textSize = NGUIText.CalculatePrintedSize(Label.GetComponent<UILabel>().text);
				
				// If the cursor is still within the row, the word is placed there. If that word
				// pushes the cursor to or past the limit, the same label is moved to the start of
				// the next row and the cursor restarts at 30 plus its width.
				if(fLabelPosition_x <= fMaxWidth)
				{
					Label.transform.localPosition = new Vector3(fLabelPosition_x - fMaxWidth/2+60, fLabelPosition_y, 0);

					Label.SetActive(false);
					fLabelPosition_x = fLabelPosition_x + textSize.x + 10;

					if(fLabelPosition_x >= fMaxWidth)
					{
						fLabelPosition_x = 30;
						fLabelPosition_y = fLabelPosition_y - textSize.y - 10;
						Label.transform.localPosition = new Vector3(fLabelPosition_x - fMaxWidth/2+60, fLabelPosition_y, 0);
						fLabelPosition_x = fLabelPosition_x + textSize.x + 10;
					}
				}
				else
				{
					// The cursor already passed the limit, so a new row begins before this word is
					// placed.
					fLabelPosition_x = 30;
					fLabelPosition_y = fLabelPosition_y - textSize.y - 10;
					Label.transform.localPosition = new Vector3(fLabelPosition_x - fMaxWidth/2+60, fLabelPosition_y, 0);
					Label.SetActive(false);

					fLabelPosition_x = fLabelPosition_x + textSize.x + 10;
				}
			}
		}

		// Random.Range with int arguments excludes the maximum, so draws fall in 0..Count-1.
		// Drawing repeats until every index is in the set, and duplicates are ignored. With zero
		// labels the loop does not run.
		HashSet<int> iGetHash = new HashSet<int>();
		
		while(iGetHash.Count < listLabelObj01.Count)
		{
			iGetHash.Add(UnityEngine.Random.Range(0, listLabelObj01.Count));
		}

		// The set's enumeration order becomes the reveal order.
		iIndexNumber1 = new List<int>(iGetHash);

		fLabelPosition_x = 30;
		fLabelPosition_y = 0;
	}

    /// <summary>
    /// Same measure-then-place layout as makeLabelObject1, but for the second sentence under
    /// Parent_ex02.
    /// </summary>
    void makeLabelObject2()
	{
		listLabelObj02 = new ArrayList();

		float fLabelSize = (arrExample02.Length - 1) * 10f;

		for(int i = 0; i < arrExample02.Length; i++)
		{
			GameObject Label = GameObject.Instantiate(Prefab_Label);

			Label.GetComponent<UILabel>().text = arrExample02[i].ToString();
			Label.transform.parent = Parent_ex02.transform;

			Label.GetComponent<UILabel>().MakePixelPerfect();
			Label.GetComponent<UILabel>().UpdateNGUIText();
			Vector3 textSize = NGUIText.CalculatePrintedSize(Label.GetComponent<UILabel>().text);
			
			fLabelSize = fLabelSize + textSize.x;
			NGUITools.Destroy(Label);
		}

		if(fLabelSize < fMaxWidth)
		{
			for(int i = 0; i < arrExample02.Length; i++)
			{
				GameObject Label = GameObject.Instantiate(Prefab_Label);
				listLabelObj02.Add(Label);

				Label.GetComponent<UILabel>().text = arrExample02[i].ToString();
				Label.transform.parent = Parent_ex02.transform;

				Label.GetComponent<UILabel>().MakePixelPerfect();
				Label.GetComponent<UILabel>().UpdateNGUIText();
				Vector3 textSize = NGUIText.CalculatePrintedSize(Label.GetComponent<UILabel>().text);

				Label.transform.localPosition = new Vector3(fLabelPosition_x - fMaxWidth/2+60, 0, 0);

				Label.SetActive(false);
				// On a single row the cursor advances by the word width plus 5 here.
				fLabelPosition_x = fLabelPosition_x + textSize.x + 5;
			}
		}
		else
		{
			int iLabelReturnSize = 0;
			iLabelReturnSize = Mathf.CeilToInt(fLabelSize/fMaxWidth);

			// Same row-count and centring formula as makeLabelObject1.
			fLabelPosition_y = ((iLabelReturnSize-1) * 30 / 2) + ((iLabelReturnSize-1) * 5);

			for(int i = 0; i < arrExample02.Length; i++)
			{
				GameObject Label = GameObject.Instantiate(Prefab_Label);
				listLabelObj02.Add(Label);

				Label.GetComponent<UILabel>().text = arrExample02[i].ToString();
				Label.transform.parent = Parent_ex02.transform;

				Label.GetComponent<UILabel>().MakePixelPerfect();
				Label.GetComponent<UILabel>().UpdateNGUIText();
				Vector3 textSize = NGUIText.CalculatePrintedSize(Label.GetComponent<UILabel>().text);
				
				if(fLabelPosition_x <= fMaxWidth)
				{
					Label.transform.localPosition = new Vector3(fLabelPosition_x - fMaxWidth/2+60, fLabelPosition_y, 0);

					Label.SetActive(false);
					fLabelPosition_x = fLabelPosition_x + textSize.x + 10;

					if(fLabelPosition_x >= fMaxWidth)
					{
						fLabelPosition_x = 30;
						fLabelPosition_y = fLabelPosition_y - textSize.y - 10;

						Label.transform.localPosition = new Vector3(fLabelPosition_x - fMaxWidth/2+60, fLabelPosition_y, 0);
						fLabelPosition_x = fLabelPosition_x + textSize.x + 10;
					}
				}
				else
				{
					fLabelPosition_x = 30;
					fLabelPosition_y = fLabelPosition_y - textSize.y - 10;

					Label.transform.localPosition = new Vector3(fLabelPosition_x - fMaxWidth/2+60, fLabelPosition_y, 0);
					Label.SetActive(false);

					fLabelPosition_x = fLabelPosition_x + textSize.x + 10;
				}
			}
		}

		// Builds the reveal order for box 2 in the same way as box 1.
		HashSet<int> iGetHash = new HashSet<int>();
		
		while(iGetHash.Count < listLabelObj02.Count)
		{
			iGetHash.Add(UnityEngine.Random.Range(0, listLabelObj02.Count));
		}

		iIndexNumber2 = new List<int>(iGetHash);

		fLabelPosition_x = 30;
		fLabelPosition_y = 0;
	}

	/// <summary>
	/// Same layout again for the third sentence under Parent_ex03.
	/// </summary>
	void makeLabelObject3()
	{
		listLabelObj03 = new ArrayList();

		float fLabelSize = (arrExample03.Length - 1) * 10f;

		for(int i = 0; i < arrExample03.Length; i++)
		{
			GameObject Label = GameObject.Instantiate(Prefab_Label);

			Label.GetComponent<UILabel>().text = arrExample03[i].ToString();
			Label.transform.parent = Parent_ex03.transform;

			Label.GetComponent<UILabel>().MakePixelPerfect();
			Label.GetComponent<UILabel>().UpdateNGUIText();
			Vector3 textSize = NGUIText.CalculatePrintedSize(Label.GetComponent<UILabel>().text);
			
			fLabelSize = fLabelSize + textSize.x;
			NGUITools.Destroy(Label);
		}

		if(fLabelSize < fMaxWidth)
		{
			for(int i = 0; i < arrExample03.Length; i++)
			{
				GameObject Label = GameObject.Instantiate(Prefab_Label);
				listLabelObj03.Add(Label);

				Label.GetComponent<UILabel>().text = arrExample03[i].ToString();
				Label.transform.parent = Parent_ex03.transform;

				Label.GetComponent<UILabel>().MakePixelPerfect();
				Label.GetComponent<UILabel>().UpdateNGUIText();
				Vector3 textSize = NGUIText.CalculatePrintedSize(Label.GetComponent<UILabel>().text);

				Label.transform.localPosition = new Vector3(fLabelPosition_x - fMaxWidth/2+60, 0, 0);

				Label.SetActive(false);
				// Single-row words here are also separated by 5.
				fLabelPosition_x = fLabelPosition_x + textSize.x + 5;
			}
		}
		else
		{
			int iLabelReturnSize = 0;
			iLabelReturnSize = Mathf.CeilToInt(fLabelSize/fMaxWidth);

			fLabelPosition_y = ((iLabelReturnSize-1) * 30 / 2) + ((iLabelReturnSize-1) * 5);

			for(int i = 0; i < arrExample03.Length; i++)
			{
				GameObject Label = GameObject.Instantiate(Prefab_Label);
				listLabelObj03.Add(Label);

				Label.GetComponent<UILabel>().text = arrExample03[i].ToString();
				Label.transform.parent = Parent_ex03.transform;

				Label.GetComponent<UILabel>().MakePixelPerfect();
				Label.GetComponent<UILabel>().UpdateNGUIText();
				Vector3 textSize = NGUIText.CalculatePrintedSize(Label.GetComponent<UILabel>().text);
				
				if(fLabelPosition_x <= fMaxWidth)
				{
					Label.transform.localPosition = new Vector3(fLabelPosition_x - fMaxWidth/2+60, fLabelPosition_y, 0);

					Label.SetActive(false);
					fLabelPosition_x = fLabelPosition_x + textSize.x + 10;

					if(fLabelPosition_x >= fMaxWidth)
					{
						fLabelPosition_x = 30;
						fLabelPosition_y = fLabelPosition_y - textSize.y - 10;

						Label.transform.localPosition = new Vector3(fLabelPosition_x - fMaxWidth/2+60, fLabelPosition_y, 0);
						fLabelPosition_x = fLabelPosition_x + textSize.x + 10;
					}
				}
				else
				{
					fLabelPosition_x = 30;
					// When a new row starts here, it drops by the word height plus 5, and the
					// cursor advances by the word width plus 5.
					fLabelPosition_y = fLabelPosition_y - textSize.y - 5;

					Label.transform.localPosition = new Vector3(fLabelPosition_x - fMaxWidth/2+60, fLabelPosition_y, 0);
					Label.SetActive(false);

					fLabelPosition_x = fLabelPosition_x + textSize.x + 5;
				}
			}
		}

		// Builds the reveal order for box 3 in the same way as box 1.
		HashSet<int> iGetHash = new HashSet<int>();
		
		while(iGetHash.Count < listLabelObj03.Count)
		{
			iGetHash.Add(UnityEngine.Random.Range(0, listLabelObj03.Count));
		}

		iIndexNumber3 = new List<int>(iGetHash);

		fLabelPosition_x = 30;
		fLabelPosition_y = 0;

	}
	
	/// <summary>
	/// Each frame adds deltaTime, and the whole part of the elapsed seconds picks the next slot in
	/// iIndexNumber1. So slot k shows once k seconds have passed, and the loop ends after Count
	/// seconds. Setting fNowTime1 from outside ends the loop early.
	/// </summary>
	IEnumerator ActiveLabel1(ArrayList listObj)
	{
		fWordsCountTime1 = listObj.Count;
		fNowTime1 = 0f;

		while(fNowTime1 < fWordsCountTime1)
		{
			fNowTime1 = fNowTime1 + Time.deltaTime;

			// On the last frame the elapsed time can truncate to exactly Count, one past the last
			// slot, so the last slot Count-1 is used instead. For 4 words, 4.01 s reads slot 3.
			if((int)fNowTime1 == listObj.Count)
			{
				GameObject obj = listObj[iIndexNumber1[(int)fNowTime1-1]] as GameObject;

				if(obj != null)
				{
					// The activeSelf check keeps each word from restarting its punch animation on
					// every frame of its second.
					if(!obj.activeSelf)
					{
						obj.SetActive(true);
						// The pivot is centred before the punch so the word scales around its
						// middle.
						obj.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
						iTween.PunchScale(obj, iTween.Hash("x", 0.5, "y", 0.5));
					}
				}
			}
			else
			{
				GameObject obj = listObj[iIndexNumber1[(int)fNowTime1]] as GameObject;

				if(obj != null)
				{
					if(!obj.activeSelf)
					{
						obj.SetActive(true);
						obj.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
						iTween.PunchScale(obj, iTween.Hash("x", 0.5, "y", 0.5));
					}
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Reveals box 2 in the same way as ActiveLabel1, using iIndexNumber2 and its own timer fields.
	/// </summary>
	IEnumerator ActiveLabel2(ArrayList listObj)
	{
		fWordsCountTime2 = listObj.Count;
		fNowTime2 = 0f;

		while(fNowTime2 < fWordsCountTime2)
		{
			fNowTime2 = fNowTime2 + Time.deltaTime;

			if((int)fNowTime2 == listObj.Count)
			{
				GameObject obj = listObj[iIndexNumber2[(int)fNowTime2-1]] as GameObject;
				if(obj != null)
				{
					if(!obj.activeSelf)
					{
						obj.SetActive(true);
						obj.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
						iTween.PunchScale(obj, iTween.Hash("x", 0.5, "y", 0.5));
					}
				}
			}
			else
			{
				GameObject obj = listObj[iIndexNumber2[(int)fNowTime2]] as GameObject;
				if(obj != null)
				{
					if(!obj.activeSelf)
					{
						obj.SetActive(true);
						obj.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
						iTween.PunchScale(obj, iTween.Hash("x", 0.5, "y", 0.5));
					}
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Reveals box 3 in the same way as ActiveLabel1, using iIndexNumber3 and its own timer fields.
	/// </summary>
	IEnumerator ActiveLabel3(ArrayList listObj)
	{
		fWordsCountTime3 = listObj.Count;
		fNowTime3 = 0f;

		while(fNowTime3 < fWordsCountTime3)
		{
			fNowTime3 = fNowTime3 + Time.deltaTime;

			if((int)fNowTime3 == listObj.Count)
			{
				GameObject obj = listObj[iIndexNumber3[(int)fNowTime3-1]] as GameObject;
				if(obj != null)
				{
					if(!obj.activeSelf)
					{
						obj.SetActive(true);
						obj.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
						iTween.PunchScale(obj, iTween.Hash("x", 0.5, "y", 0.5));
					}
				}
			}
			else
			{
				GameObject obj = listObj[iIndexNumber3[(int)fNowTime3]] as GameObject;
				if(obj != null)
				{
					if(!obj.activeSelf)
					{
						obj.SetActive(true);
						obj.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
						iTween.PunchScale(obj, iTween.Hash("x", 0.5, "y", 0.5));
					}
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Every branch sets the same sprite name, so all three boxes end up showing
	/// study_step01_box_off.
	/// </summary>
	void CheckOnTap(int iSelectNumber)
	{
		Ex_01_BG.GetComponent<UISprite>().spriteName = "study_step01_box_off";
		Ex_02_BG.GetComponent<UISprite>().spriteName = "study_step01_box_off";
		Ex_03_BG.GetComponent<UISprite>().spriteName = "study_step01_box_off";

		if(iSelectNumber == 1)
		{
			Ex_01_BG.GetComponent<UISprite>().spriteName = "study_step01_box_off";
		}
		else if(iSelectNumber == 2)
		{
			Ex_02_BG.GetComponent<UISprite>().spriteName = "study_step01_box_off";
		}
		else if(iSelectNumber == 3)
		{
			Ex_03_BG.GetComponent<UISprite>().spriteName = "study_step01_box_off";
		}
	}

	/// <summary>
	/// Numbers other than 1 to 3 still reset the sprites and play a sound but start no result
	/// coroutine.
	/// </summary>
	void CheckCorrect(int iSelectNumber)
	{
		Ex_01_BG.GetComponent<UISprite>().spriteName = "study_step01_box_off";
		Ex_02_BG.GetComponent<UISprite>().spriteName = "study_step01_box_off";
		Ex_03_BG.GetComponent<UISprite>().spriteName = "study_step01_box_off";

		if(iSelectNumber == iCorrectNumber)
		{
            // The returned source may be null, so looping is turned off only when a source exists.
            AudioSource audioSource = SoundManager.PlaySound(Sound.EFF_STU_DT_COR);
            if (audioSource != null)
            {
                audioSource.loop = false;
            }

            if (iSelectNumber == 1)
			{
				StartCoroutine(CorrectInCorrectTimer(Parent_ex01, Ex_01_BG, true, iSelectNumber));
			}
			else if(iSelectNumber == 2)
			{
				StartCoroutine(CorrectInCorrectTimer(Parent_ex02, Ex_02_BG, true, iSelectNumber));
			}
			else if(iSelectNumber == 3)
			{
				StartCoroutine(CorrectInCorrectTimer(Parent_ex03, Ex_03_BG, true, iSelectNumber));	
			}
		}
		else
		{
	        AudioSource audioSource = SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
	        if (audioSource != null)
	        {
	            audioSource.loop = false;
	        }

	        if(iSelectNumber == 1)
			{
				StartCoroutine(CorrectInCorrectTimer(Parent_ex01, Ex_01_BG, false, iSelectNumber));
			}
			else if(iSelectNumber == 2)
			{
				StartCoroutine(CorrectInCorrectTimer(Parent_ex02, Ex_02_BG, false, iSelectNumber));
			}
			else if(iSelectNumber == 3)
			{
				StartCoroutine(CorrectInCorrectTimer(Parent_ex03, Ex_03_BG, false, iSelectNumber));	
			}
		}
	}

	/// <summary>
	/// Reveals words, shows a correct or incorrect icon at the centre of the chosen box, records
	/// the outcome and advances the tutorial. It then waits 3 seconds; from the first second on it
	/// destroys the icon.
	/// </summary>
	IEnumerator CorrectInCorrectTimer(GameObject parentGameObj, GameObject BackgroundObj, bool isCorrect, int iSelect)
	{
		float fTimerCount = 0;

		// The list is new and empty here, so this first destroy loop has nothing to do.
		ArrayList iconItem = new ArrayList();

		if(iconItem != null)
		{
			foreach(GameObject obj in iconItem)
			{
				NGUITools.Destroy(obj);
			}
		}

		// On a correct answer only the chosen box's words are revealed.
		if(iSelect == 1 && (isCorrect == true))
		{
			foreach(GameObject obj in listLabelObj01)
			{
				obj.SetActive(true);
			}
		}
		else if(iSelect == 2 && (isCorrect == true))
		{
			foreach(GameObject obj in listLabelObj02)
			{
				obj.SetActive(true);
			}
		}
		else if(iSelect == 3)
		{
			if(isCorrect == true)
			{
				foreach(GameObject obj in listLabelObj03)
				{
					obj.SetActive(true);
				}
			}
		}

		if(isCorrect == true)
		{
			// Setting elapsed time to each total ends all three reveal loops, so no further words
			// pop in.
			fNowTime1 = fWordsCountTime1;
			fNowTime2 = fWordsCountTime2;
			fNowTime3 = fWordsCountTime3;
			
			BackgroundObj.GetComponent<UISprite>().spriteName = "study_step01_box_off";
			
			GameObject Correct_icon5 = GameObject.Instantiate(Correct_icon);
			iconItem.Add(Correct_icon5);
			Correct_icon5.transform.parent = parentGameObj.transform;
			// The icon's x is the box's left edge plus half its width, which is the box's centre;
			// z -10 keeps it in front.
			Correct_icon5.transform.localPosition = new Vector3(Ex_01_BG.transform.localPosition.x + (Ex_01_BG.GetComponent<UISprite>().width / 2f), 0, -10);
			Correct_icon5.transform.localScale = new Vector3(1,1,1);

			// Stores the outcome under DICT_TUTO_NEXT_KEY so other code can pick it.
			PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE01_CORRECT");
		}
		else if(isCorrect == false)
		{
			BackgroundObj.GetComponent<UISprite>().spriteName = "study_step01_box_off";
			
			GameObject Incorrect_icon5 = GameObject.Instantiate(Incorrect_icon);
			iconItem.Add(Incorrect_icon5);
			Incorrect_icon5.transform.parent = parentGameObj.transform;
			Incorrect_icon5.transform.localPosition = new Vector3(Ex_01_BG.transform.localPosition.x + (Ex_01_BG.GetComponent<UISprite>().width / 2f), 0, -2);
			Incorrect_icon5.transform.localScale = new Vector3(1,1,1);

			// A wrong answer reveals all three sentences in full.
			foreach(GameObject obj in listLabelObj01)
			{
				obj.SetActive(true);
			}
			
			foreach(GameObject obj in listLabelObj02)
			{
				obj.SetActive(true);
			}

			foreach(GameObject obj in listLabelObj03)
			{
				obj.SetActive(true);
			}

			PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE01_INCORRECT");
		}

		// FindGameObjectWithTag returns null when no object has the tag, so an object tagged
		// Dictation_Tutorial must exist or this call throws.
		GameObject.FindGameObjectWithTag("Dictation_Tutorial").SendMessage("MainMentNext");
				
		while(fTimerCount < 3f)
		{
			fTimerCount += Time.deltaTime;

			// The icon stays for the first second; after that the destroy loop runs on every frame
			// until 3 seconds have passed.
			if(fTimerCount > 1f)
			{
				if(iconItem != null)
				{
					foreach(GameObject obj in iconItem)
					{
						NGUITools.Destroy(obj);
					}
				}
			}
			
			yield return null;
		}
		// After the wait, the box sprite is reset and the icon list is destroyed once more.
		BackgroundObj.GetComponent<UISprite>().spriteName = "study_step01_box_off";
		foreach(GameObject obj in iconItem)
		{
			NGUITools.Destroy(obj);
		}
	}
}
