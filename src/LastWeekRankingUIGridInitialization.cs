/*
 * Builds ranking rows under a UIGrid from the list the controller sends. SetDataForObject receives
 * the list, start index, end index, total and list type. For each row in that range it
 * instantiates a prefab, broadcasts the row's hashtable to the prefab's components, moves the
 * email label to just after the name label, and finally lays out the grid. SetDataForItems does
 * the same for a whole list using only the non-battle prefabs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LastWeekRankingUIGridInitialization : MonoBehaviour
{
	public GameObject itemPrefabs;
	public GameObject myItemPrefabs;
	public GameObject itemBattlePrefabs;
	public GameObject myItemBattlePrefabs;

	void SetDataForItems(IList list) {
		
		GameObject 	obj;
		Hashtable	info;
		string 		rank = "";
		for(int i=0; i < list.Count; i++)
		{
			// Entry 0 gets myItemPrefabs; every other entry gets itemPrefabs.
			if(i == 0) {
				obj 				= Instantiate(myItemPrefabs) as GameObject;
			} else {
				obj 				= Instantiate(itemPrefabs) as GameObject;
			}
			
			info 				= list[i] as Hashtable; 
			rank 				= info.getObject("rank", "").ToString();
			
			// Ranks 1, 2 and 3 receive LoadNumberTop3 instead of LoadNumber.
			if(rank.Equals("1") || rank.Equals("2") || rank.Equals("3")) {
				obj.BroadcastMessage("LoadNumberTop3",info); //Ranking
			} else {
				obj.BroadcastMessage("LoadNumber",info); //Ranking
			}	

			obj.BroadcastMessage("LoadTextureFromFileOrWWW",info); //Picture

			obj.BroadcastMessage("LoadNumberWithComma",info); //ExpTotal

			obj.BroadcastMessage("LoadText",info); //Name Horizontal Position setting

			obj.transform.parent 			= transform;
			obj.transform.localScale 		= Vector3.one;
			obj.transform.localPosition 	= new Vector3(0, 0, -1);
			
			
			GameObject[] name_labels = GameObject.FindGameObjectsWithTag("name_label");;
			GameObject[] email_labels = GameObject.FindGameObjectsWithTag("email_label");;

			
			// i indexes the scene-wide tag lookups, so this expects the i-th name and email labels
			// found to belong to the i-th row.
			UILabel name_label = name_labels[i].GetComponent<UILabel>();
			UILabel email_label = email_labels[i].GetComponent<UILabel>();
			
			// Puts the email label just to the right of the name, 10 units past its right end.
			float nameLabelWidth = name_label.width + name_label.transform.localPosition.x + 10;
			email_label.transform.localPosition = new Vector3(nameLabelWidth, email_label.transform.localPosition.y, email_label.transform.localPosition.z);
			
			obj.name 						= i.ToString();
			
			Destroy(obj.GetComponent<UIPanel>());
			
		}

		GetComponent<UIGrid>().Reposition(); 		 
		 
	}

	void SetDataForObject(object[] obj) {
		
		IList 	list  	= (IList) 	obj[0];	

		int 	_start  = (int) 	obj[1];
		int 	_limit 	= (int) 	obj[2];
		int 	_total 	= (int) 	obj[3];
		string 	_chapter_kind 	= obj[4].ToString();

		// The end index is clamped to the total, e.g. 60 with 45 entries becomes 45.
		if (_total < _limit) 
			_limit = _total;

		int 			p = 0;
		GameObject 		go = null;
		Hashtable 		info;
		string 			rank = "";
		
		// The range is half-open: start 20 and end 40 build entries 20 to 39.
		for(int i = _start; i < _limit; i++)
		{		
			// List type B selects the battle prefabs. Index 0, reached only when start is 0, gets
			// the my-item variant.
			if(_chapter_kind.Equals("B"))
			{
				if(i == 0) {
					go = Instantiate(myItemBattlePrefabs) as GameObject;
				} else {
					go = Instantiate(itemBattlePrefabs) as GameObject;
				}
			}
			else
			{
				if(i == 0) {
					go = Instantiate(myItemPrefabs) as GameObject;
				} else {
					go = Instantiate(itemPrefabs) as GameObject;
				}
			}
			
			info 				= list[i] as Hashtable; 
			rank 				= info.getObject("rank", "").ToString();
			
			if(rank.Equals("1") || rank.Equals("2") || rank.Equals("3")) {
				go.BroadcastMessage("LoadNumberTop3",info); //Ranking
			} else {
				go.BroadcastMessage("LoadNumber",info); //Ranking
			}	
			
			go.BroadcastMessage("LoadTextureFromFileOrWWW",info); //Picture
			
			go.BroadcastMessage("LoadNumberWithComma",info); //ExpTotal
			
			go.BroadcastMessage("LoadText",info); // Name Text
			
			go.transform.parent 			= transform;
			go.transform.localScale 		= Vector3.one;
			go.transform.localPosition 		= new Vector3(0, 0, -1);
			
			GameObject[] name_labels = GameObject.FindGameObjectsWithTag("name_label");;
			GameObject[] email_labels = GameObject.FindGameObjectsWithTag("email_label");;
			
			// p counts the rows made in this call, so it indexes the tag lookups from 0 whatever
			// start is; the old rows must already be gone for the indices to line up.
			UILabel name_label = name_labels[p].GetComponent<UILabel>();
			UILabel email_label = email_labels[p].GetComponent<UILabel>();
			
			// For example, a name at x 50 that is 120 wide puts the email at x 180.
			float nameLabelWidth = name_label.width + name_label.transform.localPosition.x + 10;
			email_label.transform.localPosition = new Vector3(nameLabelWidth, email_label.transform.localPosition.y, email_label.transform.localPosition.z);
			
			// Rows are named by their list index.
			go.name 						= i.ToString();
			p++;
			
			Destroy(go.GetComponent<UIPanel>());
		}	

		GetComponent<UIGrid>().Reposition();  
		 
	}	

	
}
