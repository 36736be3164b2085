/*
 * Fills a UIGrid with friend-search result rows. Each Hashtable of data becomes an instance of the
 * prefab held in ValueManager's gameObjectValues; the instance receives the data by broadcast
 * messages, is parented under this object and is named by number, and the grid is repositioned at
 * the end. SetDataForItems takes a whole list, and SetDataForObject takes a slice given as list,
 * start and end. After each row is added, its area label is moved to sit just right of its name
 * label.
 */
using UnityEngine;
using System.Collections;

public class SearchFriendUIGridInitialization : MonoBehaviour {
	private GameObject itemPrefabs;
	
	/// <summary>
	/// Adds one row for each entry in list; if itemPrefabs is null, nothing is created but the grid
	/// is still repositioned.
	/// </summary>
	void SetDataForItems(IList list){
		
		if(ValueManager.getInstance!=null)
			itemPrefabs = ValueManager.getInstance.gameObjectValues;
		
		int i = 0;
		
		if(itemPrefabs!=null)
		{
			foreach(Hashtable data in list)
			{
				GameObject item;
				item = Instantiate(itemPrefabs) as GameObject;
				// LoadText is sent without DontRequireReceiver, so a prefab lacking that handler
				// makes Unity log an error; the other two messages are optional.
				item.BroadcastMessage("LoadTextureFromFileOrWWW",data,SendMessageOptions.DontRequireReceiver);
				item.BroadcastMessage("LoadText",data);
				item.BroadcastMessage("setActive",data,SendMessageOptions.DontRequireReceiver);
				item.transform.parent = gameObject.transform;
				item.transform.localScale = Vector3.one;
				
				GameObject[] objNameLabel = GameObject.FindGameObjectsWithTag("search_name_label");
				GameObject[] objAreaLabel = GameObject.FindGameObjectsWithTag("search_area_label");							
				// Pairs the i-th tagged name label with the i-th tagged area label, counting rows
				// from 0 in this call.
				UILabel lblSearchName  = objNameLabel[i].GetComponent<UILabel>();							
				UILabel lblSearchArea = objAreaLabel[i].GetComponent<UILabel>();							
				// The area label goes 8 units past the name's end: a name 120 wide at x 30 places
				// it at 158.
				float iNameWidth = lblSearchName.GetComponent<UILabel>().width + lblSearchName.transform.localPosition.x+8;							
				lblSearchArea.transform.localPosition = new Vector3(iNameWidth,lblSearchArea.transform.localPosition.y,lblSearchArea.transform.localPosition.z);
				
				item.name = i.ToString();
				i++;
				// Dropping the row's own UIPanel lets the grid's panel draw it.
				Destroy(item.GetComponent<UIPanel>());
			}
		}
		GetComponent<UIGrid>().Reposition();
	}
	
	/// <summary>
	/// obj holds the list, a start index and an exclusive end index, the last two as boxed ints;
	/// rows are added for list[start] through list[end - 1].
	/// </summary>
	void SetDataForObject(object[] obj){
		
		IList list = (IList)obj[0];
		int start = (int)obj[1];
		int end = (int)obj[2];
		
		if(ValueManager.getInstance!=null)
			itemPrefabs = ValueManager.getInstance.gameObjectValues;
		
		int i = 0;
		for(int index=start; index < end ; index++)
		{
			GameObject item;
			item = Instantiate(itemPrefabs) as GameObject;
			Hashtable data = list[index] as Hashtable; //데이타 
			
			item.BroadcastMessage("LoadTextureFromFileOrWWW",data,SendMessageOptions.DontRequireReceiver);
			item.BroadcastMessage("LoadText",data);
			item.BroadcastMessage("setActive",data,SendMessageOptions.DontRequireReceiver);
			item.transform.parent = gameObject.transform;
			item.transform.localScale = Vector3.one;
			
			
			GameObject[] objNameLabel = GameObject.FindGameObjectsWithTag("search_name_label");
			GameObject[] objAreaLabel = GameObject.FindGameObjectsWithTag("search_area_label");							
			UILabel lblSearchName  = objNameLabel[i].GetComponent<UILabel>();							
			UILabel lblSearchArea = objAreaLabel[i].GetComponent<UILabel>();							
			float iNameWidth = lblSearchName.GetComponent<UILabel>().width + lblSearchName.transform.localPosition.x+8;							
			lblSearchArea.transform.localPosition = new Vector3(iNameWidth,lblSearchArea.transform.localPosition.y,lblSearchArea.transform.localPosition.z);
			
			// Named by list index, so with start 20 the first row is named "20".
			item.name = index.ToString();
			i++;
			// Position is reset here; Reposition below places the rows.
			item.transform.localPosition = new Vector3(0f,0f,0f);
			Destroy(item.GetComponent<UIPanel>());
		}
		GetComponent<UIGrid>().Reposition();
	}
}
