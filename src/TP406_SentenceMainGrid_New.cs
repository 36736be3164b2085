/*
 * Holds a chapter's code, number and layout values, and collects the children of its TP406_SubGrid
 * child into SubItems.
 */
using UnityEngine;
using System.Collections;

public class TP406_SentenceMainGrid_New : MonoBehaviour
{
	//챕터 번호
	public string Chapter_code;
	public string Chapter_no;	
	//문장
	public System.Collections.ArrayList SubItems;
	
	public float PositionY;
	public float CurrentHeight;
	
	public void OnSubItemSet()
	{
		// Filled only while null, so later calls keep the first list even if the children change.
		if(SubItems == null)
		{
			SubItems = new ArrayList();
			foreach (Transform child in this.transform.Find("TP406_SubGrid").gameObject.transform) 
			{
				SubItems.Add(child.gameObject);
			}

		}
	}

}
