/*
 * Fills a UIGrid with flag items from Nations.ArrNationLanguageList. Start loads the item prefab
 * and positions the parent, then GetNationFlagList creates up to len items beginning at index
 * start. Each item gets flag sprites named from the entry's image field, and its collider is
 * enabled only when the entry's use flag is "1". A paging prefab is added when the list holds more
 * entries than len, and the grid is then re-laid out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NationFlagList : MonoBehaviour {

	UIGrid grdNationFlagList;
	GameObject NationFlag;
	public GameObject NationFlagParent;
	/// <summary>
	/// len caps how many items are built in one pass, and start is the first list index used.
	/// </summary>
	int len = 15;
	int start = 0;
	private IList list;
	private int count;

	object[] param = new object[5];
	private const int RANGE = 5;
	bool _isCheck = false;
	int curPage;
	int totPage;
	ArrayList arrNationInfo;

	void Awake()
	{
		curPage = 1;
	}

	// Use this for initialization
	void Start () {
		arrNationInfo = new ArrayList ();
		NationFlag = Resources.Load("Prefabs/NationFlagItem") as GameObject;
		grdNationFlagList = NationFlagParent.GetComponent<UIGrid> ();

		GameObject NationList = GameObject.Find ("NationList");
		NationFlagParent.transform.localPosition = new Vector3 (-275.4f, 108f, -1f);
		GetNationFlagList();
	}

	void GetNationFlagList()
	{
		ArrayList arrNationList = Nations.ArrNationLanguageList();

		count = arrNationList.Count;

		// 전체 페이지 수 (전체 언어 개수를 5로 나눔)
		totPage = Mathf.CeilToInt(count / 5f);

		// len is clamped to the list size so the loop never reads past the end. With 6 entries,
		// len becomes 6 and no paging button is added.
		if(len > count) {
			len = count;
		}

		if(count > len)
		{
			AddMoreButton();
		}

		GameObject goNationFlagItem;
		for (int i = start; i < start + len; i++) 
		{
			string[] arrNation = ((string[])arrNationList[i]);

			goNationFlagItem =  Instantiate(NationFlag) as GameObject;
			goNationFlagItem.transform.parent = NationFlagParent.transform;
			goNationFlagItem.transform.localScale = Vector3.one;
			goNationFlagItem.transform.localPosition = new Vector3 (NationFlagParent.transform.localPosition.x, NationFlagParent.transform.localPosition.y, -2f);
			// Field 2 is the flag image name, so an entry with x gets sprites flag_x and
			// flag_bg_x.
			goNationFlagItem.transform.Find("NationBG").GetComponent<UISprite>().spriteName = "flag_" + arrNation[2];
			goNationFlagItem.transform.Find("NationLabelImg").GetComponent<UISprite>().spriteName = "flag_bg_" + arrNation[2];
			arrNationInfo.Add(goNationFlagItem);

			BoxCollider boxCollider = goNationFlagItem.GetComponent<BoxCollider>();
			// Field 4 is the use flag; any value other than "1" leaves the flag unclickable.
			if (arrNation[4] != "1") {
				boxCollider.enabled = false;
				boxCollider.isTrigger = false;
			} else {
				boxCollider.enabled = true;
				boxCollider.isTrigger = false;
			}
		}

		// Called after all items are added so the grid lays them out together.
		grdNationFlagList.Reposition ();
	}


	void AddMoreButton()
	{
		GameObject PagingObj = Instantiate(Resources.Load("Prefabs/NationPaging")) as GameObject;
		PagingObj.transform.parent = NationFlagParent.transform;
		PagingObj.transform.localPosition = new Vector3 (295f, -365f, -1f);
	}
}
