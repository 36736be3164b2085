/*
 * Shows the search input and button while its toggle is on; turning it off hides them and clears
 * the list grid.
 */
using UnityEngine;

public class CheckBoxState : MonoBehaviour {

	public GameObject inputSearchBox;
	public GameObject btnSearch;
	public GameObject grideitemOneList;
	void OnActivate(bool isActivate)
	{
		if(isActivate)
		{
            inputSearchBox.SetActive(true);
			btnSearch.SetActive(true);
		}


		else
		{
			inputSearchBox.SetActive(false);
			btnSearch.SetActive(false);
			grideitemOneList.SendMessage("deleteList");
		}
	}
}
