/*
 * Builds the rows of a weekly ranking grid from lists of Hashtable entries. Each entry gets a
 * cloned prefab, and index 0 gets the "my" prefab variant. Row components are filled through
 * broadcast messages, with the number message picked by rank. Rows are parented under this object
 * and have their UIPanel removed, and the UIGrid is repositioned once after the loop.
 * SetDataForObject takes its list, its index range and a type packed in one object array, and
 * chooses battle prefabs when the type is "B".
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeekRankingUIGridInitialization : MonoBehaviour {
    public GameObject itemPrefabs;
    public GameObject myItemPrefabs;
    public GameObject itemBattlePrefabs;
    public GameObject myItemBattlePrefabs;
    /// <summary>
    /// Labels are matched by position in scene-wide tag searches, so the i-th "name_label" found is
    /// taken as row i's label.
    /// </summary>
    void SetDataForItems(IList list) {
        GameObject item;
        Hashtable hash;
        String rank = "";
        for (int i = 0; i < list.Count; i++) {
            if (i == 0) {
                item = (GameObject)Instantiate(myItemPrefabs);
            } else {
                item = (GameObject)Instantiate(itemPrefabs);
            }
            hash = list[i] as Hashtable;
            rank = hash.getObject ("rank", "").ToString ();
            // Rank is compared as text. "1" to "3" get LoadNumberTop3, and a missing rank becomes
            // "", which falls through to LoadNumber.
            if (rank.Equals ("1") || rank.Equals ("2") || rank.Equals ("3")) {
                item.BroadcastMessage ("LoadNumberTop3", hash);
            } else {
                item.BroadcastMessage ("LoadNumber", hash);
            }
            item.BroadcastMessage("LoadTextureFromFileOrWWW", hash);
            item.BroadcastMessage("LoadNumberWithComma", hash);
            item.BroadcastMessage("LoadText", hash);

            // The parent is set first, so the scale and position that follow are relative to the
            // grid.
            item.transform.parent = transform;
            item.transform.localScale = Vector3.one;

            item.transform.localPosition = new Vector3(0, 0, -1);

            GameObject[] temp = GameObject.FindGameObjectsWithTag("name_label");
            GameObject[] temp2 = GameObject.FindGameObjectsWithTag("email_label");

            UILabel nameLabel = temp[i].GetComponent<UILabel>();
            UILabel emailLabel = temp2[i].GetComponent<UILabel>();

            // The email label starts 10 units past the name label's width, so a 150-wide name puts
            // it at x 160.
            float nameEmailLabelDistance = nameLabel.GetComponent<UILabel>().width + 10;
            emailLabel.transform.localPosition = new Vector3(nameEmailLabelDistance,emailLabel.transform.localPosition.y,emailLabel.transform.localPosition.z);

            // Destroy takes effect after the current frame's update, so the panel is still
            // attached while the rest of this iteration runs.
            Destroy(item.GetComponent<UIPanel>());
        }
        // Called once after every row exists, so the grid lays out the whole set in a single pass.
        GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Expects obj[0] to be an IList, obj[1] to obj[3] to be boxed ints and obj[4] a type string,
    /// because the casts are direct.
    /// </summary>
    void SetDataForObject(object[] obj) {
        IList list = (IList)obj[0];
        //첫번째
        int startPosition = (int)obj[1];
        //디폴트 5개 or 쌓일 리스트
        int oldendPosition = (int)obj[2];
        //한순위 높인 리스트 크기
        int newendPosition = (int)obj[3];
        string type = obj[4].ToString();
        int positionCount = 0;


        // The end index becomes the smaller of the two ends. With start 5, old end 10 and new end
        // 7, only indices 5 and 6 get rows.
        if(newendPosition<oldendPosition) {
            oldendPosition = newendPosition;
        }

        GameObject item;
        Hashtable hash;
        String rank = "";

        if (list.Count > 0)
        {
            for (int i = startPosition; i < oldendPosition; i++)
            {
                if (type.Equals("B")) {
                    // Only index 0 uses a "my" prefab, so a call whose start is past 0 adds none.
                    if (i == 0)
                    {
                        item = (GameObject)Instantiate(myItemBattlePrefabs);
                    }
                    else
                    {
                        item = (GameObject)Instantiate(itemBattlePrefabs);
                    }
                } else {
                    if (i == 0) {
                        item = (GameObject)Instantiate(myItemPrefabs);
                    } else {
                        item = (GameObject)Instantiate(itemPrefabs);
                    }
                }
                
                hash = list[i] as Hashtable;

                rank = hash.getObject ("rank", "").ToString ();
                if (rank.Equals ("1") || rank.Equals ("2") || rank.Equals ("3")) {
                    item.BroadcastMessage ("LoadNumberTop3", hash);
                } else {
                    item.BroadcastMessage ("LoadNumber", hash);
                }
                item.BroadcastMessage("LoadTextureFromFileOrWWW", hash);
                item.BroadcastMessage("LoadNumberWithComma", hash);
                item.BroadcastMessage("LoadText", hash);

                item.transform.parent = transform;
                item.transform.localScale = Vector3.one;

                item.transform.localPosition = new Vector3(0, 0, -1);

                GameObject[] temp = GameObject.FindGameObjectsWithTag("name_label");
                GameObject[] temp2 = GameObject.FindGameObjectsWithTag("email_label");

                 // Labels are taken from this row's own children, so rows from earlier pages are
                 // never picked.
                 UILabel nameLabel = FindTaggedLabel(item, "name_label");
                 UILabel emailLabel = FindTaggedLabel(item, "email_label");

                // The name label is shifted 6 right and 10 down, with z forced to -2.
                nameLabel.transform.localPosition = new Vector3(nameLabel.transform.localPosition.x+6,nameLabel.transform.localPosition.y-10,-2);

                // The email x follows the name label's moved position. A name at x 16 with width
                // 150 puts the email at x 176, and it also drops by 10.
                float nameEmailLabelDistance = nameLabel.width + nameLabel.transform.localPosition.x + 10;
                emailLabel.transform.localPosition = new Vector3(nameEmailLabelDistance,emailLabel.transform.localPosition.y-10, emailLabel.transform.localPosition.z);

                // Naming each row by its list index gives rows from different calls distinct
                // names.
                item.name = i.ToString();

                positionCount++;

                Destroy(item.GetComponent<UIPanel>());
            }
        }
        GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Searches the row's children, including inactive ones and root itself, and returns the first
    /// UILabel carrying the tag, or null when none does.
    /// </summary>
    private static UILabel FindTaggedLabel(GameObject root, string tag) {
        foreach (UILabel label in root.GetComponentsInChildren<UILabel>(true)) {
            if (label.CompareTag(tag)) {
                return label;
            }
        }
        return null;
    }
}
