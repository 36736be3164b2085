/*
 * Builds the three-column category grid. CategoryListInit clears old cells and background lines,
 * resets the scroll bar, and starts a coroutine that fetches the category list from the server.
 * The result reaches SetDataForCategoryItems by SendMessage. That method makes a cell for each
 * child category under the subject, course or test grid, then adds background lines to match the
 * longest column. Each cell's name and hidden group label carry the data that TP300_CategoryClick
 * reads when the cell is tapped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;

public class TP300_CategoryList : MonoBehaviour {
	private GameObject partScroll;
	private GameObject courseScroll;
	private GameObject testScroll;
	private UIScrollBar ScrollBarPos;
	private GameObject backScroll;
	private GameObject root;

	void Awake(){
		partScroll = GameObject.Find("UIGridPart");
		courseScroll = GameObject.Find("UIGridCourse");
		testScroll = GameObject.Find("UIGridTest");
		ScrollBarPos = GameObject.Find("ScrollBar").GetComponent<UIScrollBar>();
		backScroll = GameObject.Find("BackGrid");
		root = GameObject.FindGameObjectWithTag("UIRoot");
	}

	void CategoryListInit() {
		UIButton[] items = GameObject.Find ("ItemPanel").GetComponentsInChildren<UIButton>();
		foreach( UIButton item in items ){
			Destroy (item.transform.gameObject);
		}

		UISprite[] itemsBack = GameObject.Find ("BackGrid").GetComponentsInChildren<UISprite>();
		foreach( UISprite item in itemsBack ){
			Destroy (item.transform.gameObject);
		}
		
		ScrollBarPos.scrollValue = 0;

		StartCoroutine ("initSceneData");
	}
	
	IEnumerator initSceneData() {
		
		StartCoroutine ("StartIndicator");
		
		Hashtable param = new Hashtable();

		WWW www = WWWFactory.create("tp3000", param);
		WWWRetry retry = new WWWRetry( www, "tp3000", param );
		yield return StartCoroutine( WWWFactory.isResult( retry ) );
		www = retry.WWW;
		
		if (!string.IsNullOrEmpty (www.error)) {
			StopIndicator ();
			// Stops the loading indicator, then throws to end the coroutine, which leaves the
			// cleared grid empty.
			throw new System.Exception(www.error);
		}
		
		Hashtable httpResultHashtable = JSonUtils.JSONStringToHashtable (www.text);
		
		// Delivered by message to this object's scripts, so SetDataForCategoryItems receives the
		// list as IList.
		SendMessage ("SetDataForCategoryItems", httpResultHashtable["list"]);
		
		StartCoroutine ("StopIndicator");
	}

	void StartIndicator() {
		LoadingManager.IndicatorStart (LoadingManager.Hash( new object[] { "Controller_Name", "Prefabs/LoadingIndicatorController" } ) );
	}
	
	void StopIndicator() {
		LoadingManager.IndicatorStop ();
	}
	
	void SetDataForCategoryItems(IList list) {
		
		GameObject.Find("ScrollBar").GetComponent<UIScrollBar>().scrollValue = 0;
		
		// An empty list shows the no-result notice on the UIRoot object and builds nothing.
		if( list.Count < 1 ) {
			// 적합한 데이터가 없습니다
			root.SendMessage("setNoResult", true);
			return;
		}

		GameObject cell;

		int itemCountPart = 0;
		int itemCountCourse = 0;
		int itemCountTest = 0;

		foreach (System.Collections.Hashtable ht in list) {
			// 상위 카테고리 리스트면 스킵
			if (ht.getObject ("category_group", "").ToString () == ht.getObject ("category_code", "").ToString ()) {
				continue;
			}

			cell = Instantiate (Resources.Load ("Prefabs/TP300_Category_item")) as GameObject;
			
			UILabel[] txts = cell.GetComponentsInChildren<UILabel> ();

			// The label is the name plus the count; for example, name Math and cnt 12 give "Math
			// (12)". A cnt of 0 yields the "(0)" that TP300_CategoryClick ignores.
			string category_name_tmp = ht.getObject ("category_name", "").ToString() + " (" + ht.getObject ("cnt", "0").ToString () + ")";
			
			// For Arabic, the parentheses in the name are swapped and the count is written as "
			// )cnt(". Example: "A(B)" splits into A and B), which rejoin as "A)B(", and cnt 3 then
			// gives "A)B( )3(" before ConvertToArabic runs.
			if( PlayerPrefs.GetString("Language").Equals(Language.Arabic.ToString()) ) {
				category_name_tmp = ht.getObject ("category_name", "").ToString();
				
				if( category_name_tmp.IndexOf("(") > -1 ){
					char[] delimiterChars = {'('};
					string[] test = category_name_tmp.Split (delimiterChars);
					
					category_name_tmp = "";
					int test_count = 0;
					foreach( string t in test ){
						category_name_tmp += t.Replace(")", "(");
						if( test_count < test.Length-1 ) {
							category_name_tmp += ")";
						}
						test_count++;
						
					}
				}
				
				category_name_tmp = category_name_tmp + " )" + ht.getObject ("cnt", "0").ToString () + "(";
				category_name_tmp = ExtensionMethods.ConvertToArabic( category_name_tmp );
			}
			txts[0].text = category_name_tmp;
			
			// Rows with any other group are created but are not placed in a grid or counted.
			if(ht.getObject("category_group", "").ToString() == "goods_category_subject") {
				cell.transform.parent = partScroll.transform;
				itemCountPart++;
			} else if(ht.getObject("category_group", "").ToString() == "goods_category_course") {
				cell.transform.parent = courseScroll.transform;
				itemCountCourse++;
			} else if (ht.getObject ("category_group", "").ToString () == "goods_category_test") {
				cell.transform.parent = testScroll.transform;
				itemCountTest++;
			}
			// The cell name holds the category code and the hidden label holds the group;
			// TP300_CategoryClick reads both back.
			cell.name = ht.getObject("category_code", "").ToString ();

			cell.transform.Find("txt_category_group").GetComponent<UILabel>().text = ht.getObject("category_group", "").ToString ();

			cell.transform.localScale = Vector3.one;
			cell.transform.localPosition = new Vector3(0, 0, -1);
		}

		partScroll.GetComponent<UIGrid>().Reposition();
		courseScroll.GetComponent<UIGrid>().Reposition();
		testScroll.GetComponent<UIGrid>().Reposition();

		// One background line for each row of the longest column; for example, column counts 5, 3
		// and 7 give 7 lines.
		int count = Math.Max (itemCountPart, itemCountCourse);
		count = Math.Max (count, itemCountTest);

		for (int i = 0; i < count; i++) {
			GameObject tmp = Instantiate (Resources.Load ("Prefabs/TP300_Img_viewbooktitle_line")) as GameObject;
			tmp.transform.parent = backScroll.transform;
			tmp.transform.localScale = new Vector3(1050, 2, 1);
			tmp.transform.localPosition = new Vector3(0, 0, -1);
		}
		backScroll.GetComponent<UIGrid>().Reposition();
	}
}
