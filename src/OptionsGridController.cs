/*
 * Builds the language list in the option menu from Nations.ArrNationLanguageList: one NationPrefab
 * checkbox per entry, laid out by a two-column UIGrid, plus one separator line for every pair of
 * entries. SetPosition sizes the grid from the screen width first, and each checkbox's name
 * encodes its language code for the click receivers to parse.
 */
using UnityEngine;
using System.Collections;
using System;


public class OptionsGridController: MonoBehaviour {

	private GameObject ObjNation;
	private GameObject ObjLine;

	private UIGrid grdNation;
	private UIGrid grdLine;

	public GameObject LineParent;
	public GameObject NationParent;
	public Camera OrthroCamera;

	private float screenWidth;
	private float screenHeight;

	private ArrayList arrNationList;


	void Start()
	{

		//prefab object setting
		arrNationList = new ArrayList ();

		
		ObjNation = Resources.Load ("Prefabs/NationPrefab") as GameObject;
		ObjLine = Resources.Load ("Prefabs/TP300_Img_viewbooktitle_line") as GameObject;

		grdNation = NationParent.GetComponent<UIGrid>();
		grdLine = LineParent.GetComponent<UIGrid>();

		GetOptionNationList ();
		GetOptionNationLine ();

	}

	void GetOptionNationLine()
	{
		int arrNationLanguageListSize = 0;


		foreach(object aList in Nations.ArrNationLanguageList())
		{


			string[] LangContent = (string[])aList;

			// One line per two entries, since the grid has two columns: indices 0, 2 and 4 put
			// lines at the prefab's y, y-65 and y-130.
			if(arrNationLanguageListSize % 2 == 0)
			{
				GameObject LineObject =  UnityEngine.GameObject.Instantiate(ObjLine) as UnityEngine.GameObject;
				LineObject.name = "CheckLine" + arrNationLanguageListSize.ToString();
				LineObject.transform.parent = LineParent.transform;
				LineObject.transform.localScale = new Vector3(Screen.width * OrthroCamera.orthographicSize, ObjLine.transform.localScale.y,ObjLine.transform.localScale.z);
				LineObject.transform.localPosition = new Vector3(ObjLine.transform.localPosition.x, ObjLine.transform.localPosition.y - (arrNationLanguageListSize*65/2f), -2);
			}

			arrNationLanguageListSize ++;
			

		}
		
	}

	void GetOptionNationList()
	{

		GameObject parentObject = NationParent;
		GameObject childObjectTmp = ObjNation;

		int itemCount = 0; 

		ArrayList nationLanguageList = Nations.ArrNationLanguageList();

		SetPosition ();

		foreach(object aList in nationLanguageList)
		{

			string[] LangContent = (string[])aList;

			GameObject childObject =  UnityEngine.GameObject.Instantiate(childObjectTmp) as UnityEngine.GameObject;
			// Named Checkbox<index>_<code>, for example Checkbox3_Thai; the click receivers split
			// this name to recover the code.
			childObject.gameObject.transform.name = "Checkbox" + itemCount.ToString()  + "_" + ((string)(LangContent [1]));
			childObject.transform.parent = parentObject.transform;
			childObject.transform.localScale = Vector3.one;
			childObject.transform.localPosition = new Vector3(parentObject.transform.localPosition.x,parentObject.transform.localPosition.y,-2);

			((string)(LangContent [1])).ToUpper ();


			if(((string)(LangContent [5])).ToString() == "1")
			{
				childObject.transform.Find ("Label").GetComponent<UILabel> ().text = ((string)(LangContent [7])).ToString().ConvertToArabic();
			}
			else
			{
				childObject.transform.Find ("Label").GetComponent<UILabel> ().text = ((string)(LangContent [7])).ToString();
			}

			// An entry whose element 4 is not "1" gets no active collider, so it is shown but
			// cannot be clicked.
			if(((string)(LangContent [4])).ToString()  == "1")
			{
				childObject.GetComponent<BoxCollider> ().enabled = true;
			}else
			{
				childObject.GetComponent<BoxCollider> ().enabled = false;
			}

			arrNationList.Add(childObject);
			itemCount = itemCount + 1;
		}

		grdNation.Reposition ();
		grdLine.Reposition ();

	}

	private void SetPosition()
	{
		// With width 800 and size 1, width is 804, the grid starts at x -332 and each cell is 382
		// wide, giving two columns across the view.
		float width =   Screen.width * OrthroCamera.orthographicSize + 4;
		LineParent.transform.localPosition = new Vector3 (0, - 79, -2);
		NationParent.transform.localPosition = new Vector3 ((-width/2) + 70, -47, -2);
		NationParent.GetComponent<UIGrid>().cellWidth= width/2 - 20;
		

	}

}
