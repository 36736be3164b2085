/*
 * Builds a 26-cell alphabet grid from two message arguments: param[0], a Hashtable passed on to
 * every cell, and param[1], the list of card Hashtables. For each letter it instantiates a cell
 * into the shared item field and lets matchCardCount mark the cell if the list holds a card for
 * that letter. It then either fills the cell or disables its button. Cells are scaled, named by
 * index and laid out with a single Reposition at the end.
 */
using UnityEngine;
using System.Collections;

public class ShopCardUIGridInitialization : MonoBehaviour
{

	public GameObject itemPrefabs;
    string[] arrAlphabet = { "A","B","C","D","E","F","G","H","I","J","K","L","M","N","O","P","Q","R","S","T","U","V","W","X","Y","Z"};
    
    IList _list;
    GameObject item;

    private void SetDataForItems (object[] param)
	{   
        var data = (Hashtable)param[0];
        _list = (IList)param[1];
        
        int uniqId = 0;
        string targetVal = "";
        for (int i = 0 ; i < 26; i++) {    
            item = Instantiate (itemPrefabs);

            targetVal = arrAlphabet[i].ToString().ToUpper();
            // Relies on item already holding the new cell, since matchCardCount reads that field
            // rather than taking a parameter.
            matchCardCount(targetVal);
            // The text of the "Message/Label01" label decides this for each cell. Empty text
            // disables the button's collider and skips loading; otherwise the letter, number and
            // background are broadcast.
            if("".Equals(GameObject.Find("Message/Label01").GetComponent<UILabel>().text.ToString())){
                item.gameObject.GetComponentInChildren<UIButton>().GetComponentInChildren<BoxCollider>().GetComponent<Collider>().enabled = false;
            } else {
                item.BroadcastMessage ("LoadAlphabet", targetVal.ToLower());
                item.BroadcastMessage ("LoadNumberWithComma", data);
                item.BroadcastMessage ("LoadBackground", data);
            }


            item.transform.parent = transform;
            // Screens at or below about 4:3 shrink cells to 0.8. For example, 1024×768 gives 1.333
            // and a 0.8 scale, while 1920×1080 gives 1.78 and full scale.
            if(((float)Screen.width / (float)Screen.height) <= (float)1.333333340){
                item.transform.localScale = new Vector3(0.8f,0.8f,1);
            } else {
                item.transform.localScale = Vector3.one;
            }
            item.transform.localPosition = new Vector3 (0f, 0f, -1);
            // Both the "Button" child and the cell get the index as their name, so the index can
            // be read from whichever of them a click passes on.
            item.transform.Find("Button").name = uniqId.ToString();
            item.name = uniqId.ToString();
            uniqId++;
            Destroy (item.GetComponent<UIPanel> ());
        }
		GetComponent<UIGrid> ().Reposition (); //This repositions the grid. Always use when modifying grids at runtime (adding/removing/disabling etc).
	}

    private void matchCardCount(string mTarget){
        string currChar = "";
        foreach(Hashtable hashtable in _list){
            currChar = hashtable.getObject("card_char", "").ToString();
            // A card counts only if card_count is above zero and card_char equals the uppercase
            // letter exactly. Every matching entry shows the count badge and sends LoadText again.
            if(((int.Parse(hashtable.getObject("card_count", "0").ToString())) > 0) &&
            (mTarget.Equals(currChar))){
                if(item != null){ 
                    item.transform.Find("Button").Find("Count").Find("CountBG").gameObject.SetActive(true);
                    item.BroadcastMessage("LoadText", hashtable);
                }
            }

        }
    }

}
