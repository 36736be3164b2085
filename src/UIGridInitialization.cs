/*
 * Fills a UIGrid from a list of Hashtables. Each entry spawns itemPrefabs, whose receivers get the
 * row through LoadTextureFromFileOrWWW and LoadText messages. The grid is repositioned once, after
 * all items are added.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIGridInitialization : MonoBehaviour
{
    public GameObject itemPrefabs;
    
    private void SetDataForItems(System.Collections.IList list)
    {
        // An entry that is not a Hashtable throws an InvalidCastException.
        foreach(Hashtable item in list)
        {
            GameObject new_item = GameObject.Instantiate(itemPrefabs);
            new_item.BroadcastMessage("LoadTextureFromFileOrWWW", item);
            new_item.BroadcastMessage("LoadText", item);

            new_item.transform.parent = transform;
            // Setting transform.parent keeps the world scale, so local scale is reset to one.
            new_item.transform.localScale = Vector3.one;
        }
        GetComponent<UIGrid>().Reposition();
    }
}
