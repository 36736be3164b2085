/*
 * Instantiates friend-row prefabs under a UIGrid, fills each one from a Hashtable by message, then
 * moves each row's area label to just right of its name label. SetDataForItems builds a row for
 * every entry in a list; SetDataForObject builds only a given index range. Each row loses its
 * UIPanel, and the grid is repositioned once at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MyFriendUIGridInitialization : MonoBehaviour
{
    public GameObject itemPrefabs;

    private void SetDataForItems(IList list)
    {
        int i = 0;
        float x;

        GameObject[] objMembernames;
        GameObject[] objRegions;

        UILabel Membername;
        UILabel Region;

        foreach (Hashtable data in list)
        {
            GameObject fGrid = (GameObject)Object.Instantiate(itemPrefabs);

            fGrid.BroadcastMessage("LoadTextureFromFileOrWWW", (Hashtable)data, SendMessageOptions.DontRequireReceiver);
            fGrid.BroadcastMessage("LoadText", (Hashtable)data);

            fGrid.transform.parent = this.transform;
            fGrid.transform.localScale = Vector3.one;
            fGrid.transform.localPosition = new Vector3(0f, 0f, -1f);

            // Tagged labels are searched scene-wide after each new row, and the i-th found label
            // is taken as belonging to the i-th row, so the pairing depends on the order
            // FindGameObjectsWithTag returns.
            objMembernames = GameObject.FindGameObjectsWithTag("name_label");
            objRegions = GameObject.FindGameObjectsWithTag("area_label");
            Membername = objMembernames[i].GetComponent<UILabel>();
            Region = objRegions[i].GetComponent<UILabel>();
            // Area label x = name width + name x + 5; for example, width 120 at x 150 puts it at
            // 275.
            x = Membername.width + Membername.transform.localPosition.x + 5;

            Region.transform.localPosition = new Vector3(x, Region.transform.localPosition.y, Region.transform.localPosition.z);

            fGrid.name = "fItem";
            i++;

            // Object.Destroy takes effect at the end of the frame, after the row is set up.
            Object.Destroy(fGrid.GetComponent<UIPanel>());
        }
        this.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// obj holds the list, a start index and an exclusive end index; a start of 10 and an end of 20
    /// build rows 10 through 19.
    /// </summary>
    private void SetDataForObject(object[] obj)
    {
        IList fiCardList = (IList)obj[0];
        Hashtable fCardItem;
        int ilistIndex = (int)obj[1];
        int iMaxIndex = (int)obj[2];
        int i = 0;
        float x;

        GameObject[] objMembernames;
        GameObject[] objRegions;

        UILabel Membername;
        UILabel Region;

        for (i = ilistIndex; i < iMaxIndex; i++)
        {
            GameObject fGrid = (GameObject)Object.Instantiate(itemPrefabs);

            fCardItem = fiCardList[i] as Hashtable;


            fGrid.BroadcastMessage("LoadTextureFromFileOrWWW", fCardItem, SendMessageOptions.DontRequireReceiver);
            fGrid.BroadcastMessage("LoadText", fCardItem);
            fGrid.transform.parent = this.transform;
            fGrid.transform.localScale = Vector3.one;

            objMembernames = GameObject.FindGameObjectsWithTag("name_label");
            objRegions = GameObject.FindGameObjectsWithTag("area_label");
            // The last tagged labels, in creation order, belong to the row just created.
            Membername = objMembernames[objMembernames.Length - 1].GetComponent<UILabel>();
            Region = objRegions[objRegions.Length - 1].GetComponent<UILabel>();
            x = Membername.width + Membername.transform.localPosition.x + 5;

            // Unlike SetDataForItems, this path also lowers the area label by 5 units.
            Region.transform.localPosition = new Vector3(x, Region.transform.localPosition.y - 5, Region.transform.localPosition.z);

            fGrid.name = "fItem";

            fGrid.transform.localPosition = new Vector3(0f, 0f, -1f);
            Destroy(fGrid.GetComponent<UIPanel>());
        }

        this.GetComponent<UIGrid>().Reposition();
    }
}
