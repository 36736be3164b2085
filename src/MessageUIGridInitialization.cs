/*
 * Builds the rows of a UIGrid from lists of Hashtables, using the prefab stored in
 * ValueManager.gameObjectValues. Each clone receives its row data through the
 * LoadTextureFromFileOrWWW, LoadText and setActive broadcasts, then is parented under this grid,
 * named by its list index and stripped of its UIPanel. The grid is repositioned afterwards, even
 * when no prefab was available. SetDataForItems adds a whole list; SetDataForObject adds a range
 * of one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MessageUIGridInitialization : MonoBehaviour
{ // 초기화 스크립트

    private GameObject itemPrefabs;

    // 리스트 설정
    void SetDataForItems(IList list)
    {
        if (ValueManager.getInstance != null)
        {
            itemPrefabs = ValueManager.getInstance.gameObjectValues;
        }

        // The counter restarts at 0 on each call. Names always count from "0", so a second call
        // adds names that repeat those of earlier rows.
        int index = 0;
        if (itemPrefabs != null)
        {
            // Every element must be a Hashtable; otherwise the foreach cast throws.
            foreach (Hashtable tempHash in list)
            {
                // 생성을 한다.
                GameObject obj = (GameObject)GameObject.Instantiate(itemPrefabs);
                // 이곳에서 설정을 한다.
                obj.BroadcastMessage("LoadTextureFromFileOrWWW", tempHash, SendMessageOptions.DontRequireReceiver);
                // Only the texture broadcast tolerates a missing receiver. A clone without
                // LoadText or setActive handlers logs an error for each.
                obj.BroadcastMessage("LoadText", tempHash);
                obj.BroadcastMessage("setActive", tempHash);

                // Assigning transform.parent keeps the world transform, so scale and local
                // position are reset right after, with z set to -1.
                obj.transform.parent = this.transform;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = new Vector3(0.0f, 0.0f, -1f);
                obj.name = index.ToString();
                index++;

                // 생성된 오브젝트의 패널 스크립트 삭제
                Destroy(obj.GetComponent<UIPanel>());
            }
        }

        // 그리드 리포지션
        GetComponent<UIGrid>().Reposition();
    }

    void SetDataForObject(object[] obj)
    {
        if (ValueManager.getInstance != null)
        {
            itemPrefabs = ValueManager.getInstance.gameObjectValues;
        }

        // obj must hold the list, the start index and the end index, as boxed ints, in that order.
        // The end is exclusive: start 20 and end 30 create ten rows named "20" to "29", matching
        // their list positions. An end past the list count throws.
        IList objs = (IList)obj[0];
        int startIndex = (int)obj[1];
        int endIndex = (int)obj[2];

        if (itemPrefabs != null)
        {
            for (int i = startIndex; i < endIndex; i++)
            {
                // 생성을 한다.
                GameObject go = (GameObject)GameObject.Instantiate(itemPrefabs);
                // An element that is not a Hashtable becomes null here, and the broadcasts then
                // carry null.
                Hashtable tempHash = objs[i] as Hashtable;

                // 이곳에서 설정을 한다.
                go.BroadcastMessage("LoadTextureFromFileOrWWW", tempHash, SendMessageOptions.DontRequireReceiver);
                go.BroadcastMessage("LoadText", tempHash);
                go.BroadcastMessage("setActive", tempHash);

                go.transform.parent = this.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = new Vector3(0.0f, 0.0f, -1f);
                go.name = i.ToString();

                // 생성된 오브젝트의 패널 스크립트 삭제
                Destroy(go.GetComponent<UIPanel>());
            }
        }

        // 그리드 리포지션
        GetComponent<UIGrid>().Reposition();
    }
}
