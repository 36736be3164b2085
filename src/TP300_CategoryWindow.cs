/*
 * Handles the choice of a category group on the library screen. setCategoryData marks the group's
 * toggle and collects the group's child categories from TP300_BookMain.arrCategoryList into
 * comma-joined label and code strings. It then preselects the first child and asks the UIRoot
 * object to search with BookListSearchItem. setCategoryItemList later passes those strings to the
 * menu window as options, so it depends on setCategoryData having filled them. The selected group
 * is kept in the static SelectCategory and in ValueManager.SelectMenuList.
 */
using UnityEngine;
using System.Collections;

public class TP300_CategoryWindow : MonoBehaviour {

	public Transform TopBG;
	public Transform TopBGBar;
	public GameObject category_list;
	public Camera OthroSizeCamera;
	public GameObject menuWindow;

	public static string SelectCategory = "";

	private ArrayList arrCategoryList;

	private string category_label = "";
	private string category_data = "";

	void Awake() {
		// The width is half the screen in integer division; for example, 1281 pixels give 640.
		TopBG.localScale = new Vector3 (Screen.width / 2, TopBG.localScale.y, TopBG.localScale.z);

		TopBGBar.GetComponent<UISprite>().width = TopBG.GetComponent<UISprite>().width;
	}

	void setCategoryData(string _category) {
		print ("_category == " + _category);
		// An empty choice means all categories.
		if (_category.Equals ("")) {
			_category = "goods_category_all";
		}
		GameObject.Find (_category).GetComponent<UIToggle> ().value = true;

		// Shares the list fetched by TP300_BookMain; it is null until that request finishes, and
		// Count below would then throw for any group but all.
		arrCategoryList = TP300_BookMain.arrCategoryList;

		ValueManager.SelectMenuList = _category;
		SelectCategory = _category;

		category_list.transform.Find ("LabelData").GetComponent<UILabel> ().text = "";

		// 서재 선택화면 끄기
		menuWindow.SetActive (false);

		string code = "";
		
		// All categories needs no sub-list, so the dropdown is hidden and the search code stays
		// empty.
		if (SelectCategory.Equals ("goods_category_all")) {
			category_list.SetActive (false);

			// 카테고리 리스트 표시
		} else {
			category_label = "";
			category_data = "";

			for (int i = 0; i < arrCategoryList.Count; i++) {
				
				// Skips top-level rows and keeps those of the chosen group. Example: child rows
				// (x, Alg, 4) and (y, Geo, 2) give label "Alg(4),Geo(2)" and data "x,y" once the
				// trailing commas are cut.
				if (!(arrCategoryList [i] as System.Collections.Hashtable).getObject ("category_code", "").ToString().Equals (
					(arrCategoryList [i] as System.Collections.Hashtable).getObject ("category_group", "").ToString())
				) {
					if( SelectCategory.Equals( (arrCategoryList[i] as System.Collections.Hashtable).getObject ("category_group", "").ToString() ) ) {
						category_label += (arrCategoryList [i] as System.Collections.Hashtable).getObject ("category_name", "").ToString () + "(" + 
														(arrCategoryList [i] as System.Collections.Hashtable).getObject ("cnt", "0").ToString () + "),";
						category_data += (arrCategoryList [i] as System.Collections.Hashtable).getObject ("category_code", "").ToString () + ",";
						
						// LabelData was cleared above, so only the first matching row becomes the
						// shown selection.
						if (category_list.transform.Find ("LabelData").GetComponent<UILabel> ().text.Equals ("")) {
							category_list.transform.Find ("Label").GetComponent<UILabel>().text = (arrCategoryList [i] as System.Collections.Hashtable).getObject ("category_name", "").ToString ();
							category_list.transform.Find ("LabelData").GetComponent<UILabel>().text = (arrCategoryList [i] as System.Collections.Hashtable).getObject ("category_code", "").ToString ();
						}
					}
				}
			}
			
			if (category_data.Equals ("")) {
				category_list.SetActive (false);
			} else {
				category_list.SetActive (true);

				if (category_label.Length > 0) {
					category_label = category_label.Substring (0, category_label.Length - 1);
				}

				if (category_data.Length > 0) {
					category_data = category_data.Substring (0, category_data.Length - 1);
				}
			}


			// The first child code of the group, or empty when the group has none.
			code = category_list.transform.Find ("LabelData").GetComponent<UILabel> ().text;
		}

		GameObject CommonRedirectController	= GameObject.FindGameObjectWithTag("UIRoot");

		if( CommonRedirectController != null){
			Hashtable searchParam = new Hashtable();
			searchParam.Add ("category_group", SelectCategory);
			searchParam.Add ("category_code", code);

			// BookListSearchItem keeps keys across calls, so sending an empty code still
			// overwrites an earlier one.
			CommonRedirectController.SendMessage ("BookListSearchItem", searchParam);
		}
	}

	void setCategoryItemList () {
		// Offers the lists built by setCategoryData to the object tagged menuWindow, with the
		// current code marked as selected.
		GameObject CommonRedirectController	= GameObject.FindGameObjectWithTag("menuWindow");

		if( CommonRedirectController != null){
			string selectedData = category_list.transform.Find ("LabelData").GetComponent<UILabel>().text;
			Hashtable w_Params = new Hashtable();
			w_Params.Add("ItemLabel", category_label);
			w_Params.Add("ItemData", category_data);
			w_Params.Add("MaxCount", "2");
			w_Params.Add("SelectData", selectedData);
			
			ValueManager.SelectMenuList = SelectCategory;

			CommonRedirectController.SendMessage ("ShowMenuWindowWindow", w_Params);
		}
	}

}
