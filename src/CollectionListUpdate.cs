/*
 * Rebuilds a UIGrid's rows from a list of Hashtables. Rows from the previous call are destroyed
 * first. Then one prefab instance per entry is filled by message and parented here, and the grid
 * and its parent UIScrollView are laid out again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// CollectionListUpdate 순서대로 정렬되는 UIGrid를 초기화
public class CollectionListUpdate : MonoBehaviour
{
    public GameObject itemPrefabs;

    /// <summary>
    /// Rows made by the last call, kept so the next call can destroy them; null before the first
    /// call.
    /// </summary>
    private ArrayList listTemp = null;

    private void SetDataForItems(IList list)
    {
        if (listTemp != null)
        {
            foreach (GameObject obj in listTemp)
            {
                NGUITools.Destroy(obj);
            }
        }
        listTemp = new ArrayList();

        foreach (Hashtable data in list)
        {
            GameObject fGrid = (GameObject)Object.Instantiate(itemPrefabs);

            listTemp.Add(fGrid);
            fGrid.BroadcastMessage("LoadTextureFromFileOrWWW", (Hashtable)data);
            fGrid.BroadcastMessage("LoadText", (Hashtable)data);
            fGrid.transform.parent = this.transform;
            fGrid.transform.localScale = Vector3.one;
        }

        this.GetComponent<UIGrid>().Reposition();

        base.gameObject.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }
}
