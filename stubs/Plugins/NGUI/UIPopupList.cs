// Stand-in for NGUI's UIPopupList: a list of items with the chosen one as value.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    [SerializeField] string mSelectedItem;

    public string value { get { return mSelectedItem; } set { mSelectedItem = value; } }
    public string selection { get { return mSelectedItem; } set { mSelectedItem = value; } }
}
