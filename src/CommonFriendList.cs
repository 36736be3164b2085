/*
 * Builds a ranked friend list inside a scrolling grid. SetDataForItems receives a list of
 * hashtables. For an empty list it shows a no-result prefab. Otherwise it creates one hidden row
 * per entry, keeps rows and data in two parallel lists, adds an add-friend button and starts
 * SetDataGrid. SetDataGrid fills and shows each row, repositions the grid and sets the scroll bar
 * from scrollVal.
 */
using UnityEngine;
using System.Collections;

public class CommonFriendList : MonoBehaviour {
	public GameObject GridScroll;
	public UIScrollBar ScrollBarPos;
	private UIPanel scroll_panel;

	GameObject noResult;
	GameObject btnAddFriend, btnMore;
	GameObject ItemList;
	int scrollVal;

	int page_num;
	int tmp_page_num;
	ArrayList arrItemList;
	ArrayList totalArray = new ArrayList();

	void Awake() {
		scroll_panel = GameObject.FindGameObjectWithTag("scroll_panel").GetComponent<UIPanel>();

		page_num = 0;
		tmp_page_num = 0;
	}
	
	void SetDataForItems(System.Collections.IList list) {
		
		if ( list.Count < 1 ) {
			noResult = Instantiate(Resources.Load("Prefabs/TP300_ListNoresult")) as GameObject;
			noResult.SetActive(true);
			
			noResult.transform.parent = this.GridScroll.transform;
			noResult.transform.localScale = Vector3.one;
			// The offset is fixed inside the grid, and z is taken from the scroll panel found by
			// tag in Awake.
			noResult.transform.localPosition = new Vector3(180, -300, this.scroll_panel.transform.localPosition.z);
		} else {
			arrItemList = new ArrayList();
			totalArray.Clear();
			
			int i = 0;
			foreach ( System.Collections.Hashtable _data in list ) {
				ItemList = Instantiate(Resources.Load("Prefabs/TP407_RankingList")) as GameObject;
				// Rows are named by their zero-based index and stay inactive until SetDataGrid
				// fills them.
				ItemList.name = i.ToString();
				ItemList.transform.parent = this.GridScroll.transform;
				ItemList.transform.localScale = Vector3.one;
				ItemList.transform.localPosition = new Vector3(0, 0, -1);
				
				arrItemList.Add(ItemList);
				// totalArray is cleared whenever arrItemList is rebuilt, so the row indexes in
				// SetDataGrid line up.
				totalArray.Add(_data);
				
				ItemList.SetActive(false);
				i++;
			}
			
			
			// The add-friend button is added to the grid after all rows have been parented to it.
			btnAddFriend = Instantiate(Resources.Load("Prefabs/TP407_AddFriend")) as GameObject;

			btnAddFriend.transform.parent = this.GridScroll.transform;
			btnAddFriend.transform.localScale = Vector3.one;
			btnAddFriend.transform.localPosition = new Vector3(0, 0, -1);
			
			StartCoroutine("SetDataGrid");
		}
	}
	

	
	void SetDataGrid() {
		UISprite[] sprites;
		int j = 1;
		int i = 0;
		GameObject objection;
		foreach ( System.Collections.Hashtable _data in totalArray ) {
			
			// Row i and data entry i match because both lists were filled in the same loop.
			objection = arrItemList[i] as GameObject;
			objection.SetActive(true);
			
			
			//이름
			((UILabel)objection.transform.Find("txt_name").GetComponent<UILabel>()).text = _data.getObject("member_name", "").ToString();
			
			
			
			sprites = objection.GetComponentsInChildren<UISprite>();
			float num = 0;
			
			// Ranks 1 to 3 show a medal sprite named from j, which is the 1-based row position and
			// not the rank value; e.g. the second row shows icon_study_level02. Higher ranks hide
			// that sprite and draw the rank as digits instead.
			if (int.Parse(_data.getObject("rank", "0").ToString()) <= 3) {
				sprites[0].enabled = true;
				sprites[0].spriteName = "icon_study_level0" +j.ToString();
			} else {
				sprites[0].enabled = false;
				num = objection.transform.Find("FriendRanking").GetComponent<CommonNumberToSprite>().NumberToString(_data.getObject("rank", "0").ToString(),"");
			}
			
			num = objection.transform.Find("FriendScore").GetComponent<CommonNumberToSprite>().NumberToString(_data.getObject("hi_score", "0").ToString(),"");
			
			// The score is placed at x = 150 plus the value NumberToString returned for the score;
			// e.g. a return of 40 puts it at 190.
			float xx = 150 + num;
			objection.transform.Find("FriendScore").transform.localPosition = new Vector3(xx, objection.transform.Find("FriendScore").transform.localPosition.y, objection.transform.Find("FriendScore").transform.localPosition.z);
			

			UIButton[] btn = objection.GetComponentsInChildren<UIButton>();
			UISprite[] sp = btn[1].GetComponentsInChildren<UISprite>();
			
			// The user's own row gets the img_study_img10 background and its first button
			// disabled. For every other row, btn_vs is enabled only while session_state is not
			// "ON".
			if (_data.getObject("my_yn", "N").ToString() == "Y") {
				sp[0].spriteName = "img_study_img10";
				ExtensionFunction.DisableButtonSprite(btn[0]);
			} else {
				sp[0].spriteName = "img_kind_bg";
				if (_data.getObject("session_state", "OFF").ToString() != "ON") {
					ExtensionFunction.EnableButtonSprite(objection.transform.Find("btn_vs").GetComponent<UIButton>());
				} else {
					ExtensionFunction.DisableButtonSprite(objection.transform.Find("btn_vs").GetComponent<UIButton>());
				}
			}
			
			i++;
			j++;
		}
		
		// Runs after the rows are activated, so the grid lays out the filled rows.
		this.GridScroll.GetComponent<UIGrid>().Reposition();
		this.ScrollBarPos.scrollValue = scrollVal;
	}
}
