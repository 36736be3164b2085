/*
 * Builds one grid cell for each Hashtable in the list it receives by message. Cells are named "0",
 * "1" and so on in list order, and the grid is repositioned once after all are added.
 */
using UnityEngine;
using System.Collections;

public class CollectionUIGridInitialization : MonoBehaviour
{
	public GameObject itemPrefabs;

	private void SetDataForItems (System.Collections.IList list)
	{
		int uniqId = 0;
		foreach (Hashtable hashtable in list) {  
			GameObject prefab = Instantiate (itemPrefabs);  
			// DontRequireReceiver lets prefabs without a texture loader pass silently.
			prefab.BroadcastMessage ("LoadTextureFromFileOrWWW", hashtable, SendMessageOptions.DontRequireReceiver);

			prefab.transform.parent = transform;
			prefab.transform.localScale = Vector3.one;
			prefab.transform.localPosition = new Vector3 (0f, 0f, -1);
			prefab.name = uniqId.ToString ();
			uniqId++;
			Destroy (prefab.GetComponent<UIPanel> ());
		}
		GetComponent<UIGrid> ().Reposition (); //This repositions the grid. Always use when modifying grids at runtime (adding/removing/disabling etc).
	}
}
