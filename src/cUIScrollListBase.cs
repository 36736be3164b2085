using UnityEngine;


/// <summary>
/// Base for a scrolling list row; SetIndex points ListItem at the item that now uses this row.
/// </summary>
public class cUIScrollListBase : MonoBehaviour
{
    ///<summary>
    /// 此物件對應的清單項目
    ///</summary>
    public UIListItem    ListItem;
}
