/*
 * Drives the library screen. It lays out the header and tab buttons, loads the category list from
 * the server into a static list, and switches between the book list panel and the program window.
 * MenuButtonControl picks a tab. Each tab either builds search parameters and hands them to
 * BookListCommon, which sends them to the book list panel, or opens the program or category view
 * by message. The search methods take a Hashtable, the form SendMessage callers use, and each one
 * rebuilds htSearch before BookListCommon reads it. BookListCommon always ends in MyBookListEdit,
 * which sets button visibility for browse or edit mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using com.timecontents.tp.client;

public class TP300_BookMain : MonoBehaviour {
	public Camera OthroSizeCamera;
	public GameObject BookListScrollBar;

	private GameObject MenuButtons;
	private GameObject ProgramWindow;
	private GameObject BookListPanel;
	private GameObject NoResult;

	private GameObject menuGrayLayer;
	private GameObject MenuPanel;

	private GameObject btn_close;
	private GameObject btn_edit;
	private GameObject btn_search;

	// 레벨
	private GameObject lst_level;
	// 정렬
	private GameObject lst_sort;
	
	// 전체선택
	private GameObject btn_book_all;
	// 전체삭제
	private GameObject btn_book_delete;
	// 다운로드
	private GameObject btn_book_down;
	// 완료
	private GameObject btn_book_finish;

	private GameObject btn_my_button;
	private GameObject btn_program_button;
	private GameObject btn_category_button;

	/// <summary>
	/// Either "list" while a book list is shown or "btn_program" for the program window;
	/// MyBookListEdit hides the level list when it is "list" and MyYn is not "Y".
	/// </summary>
	private string selMenu;
	/// <summary>
	/// "Y" while the user's own library is shown and "N" for program, category and search results;
	/// it is sent as my_yn and picks delete versus download in edit mode.
	/// </summary>
	private string MyYn;

	/// <summary>
	/// Search parameters sent with BookListInit; every search method replaces it with a new table
	/// holding my_yn before BookListCommon runs.
	/// </summary>
	private Hashtable htSearch;

	/// <summary>
	/// Mode the next MyBookListEdit call enters. That method leaves it true on exit, so a second
	/// call switches to edit mode, while BookListCommon and MyBookListEditFinish set it false first
	/// to get browse mode.
	/// </summary>
	private bool editFlag;
	private bool checkFlag;

	// 과목, 단원 리스트
	public static ArrayList arrCategoryList;

	// 하단(내서재, 프로그램, 과목/단원)
	public GameObject btn_tmp_button;

	/// <summary>
	/// Keeps every key passed to BookListSearchItem across calls and is not cleared anywhere in
	/// this class, so a later call that sends only some keys still searches with the earlier ones.
	/// </summary>
	private Hashtable htSearchSortItem = new Hashtable();

	void Awake() {
		Vector3 tmpPos = BookListScrollBar.transform.localPosition;
		// Puts the scroll bar at the right edge: with orthographicSize 1 and a 1280-pixel-wide
		// screen, x = 1 * 1280 * 0.5 - 50 = 590.
		BookListScrollBar.transform.localPosition = new Vector3(OthroSizeCamera.orthographicSize * Screen.width * 0.5f - 50, tmpPos.y, tmpPos.z);

		CommonFunction.BGMPlayStart();

		// 사용 중인 채널에서 이탈
		BattleSocketManager.ChangeChannelState(SessionStateType.SCIENCE);

		editFlag = true;
		checkFlag = false;

		MenuButtons = GameObject.Find ("MenuButtons");

		// Declares a local that hides the selMenu field, so the field is set only later by the
		// menu methods.
		string selMenu = "btn_my";

		// 메인화면 선택 메뉴 가져오기
		if (ValueManager.getInstance != null) {
			// Tab chosen on the main screen; it is reset to btn_my further down after use, so
			// entering again without a new choice opens the own library.
			selMenu = ValueManager.getInstance.MainSelectMenuData.ToString();
			ValueManager.getInstance.isMissionToBookDetail = false;
		}

		// 초기엔 자기서재로 시작
		MyYn = "Y";

		// 프로그램 Object를 가져온다
		ProgramWindow = GameObject.Find ("ProgramWindow");
		BookListPanel = GameObject.Find ("BookListPanel");
		NoResult = GameObject.Find("TP300_ListNoresult");

		MenuPanel = GameObject.Find ("MenuPanel");
		menuGrayLayer = GameObject.Find ("MenuPanelGrayLayer");

		// 헤더 버튼
		btn_close			= GameObject.Find("btn_close");
		btn_edit			= GameObject.Find("btn_edit");
		btn_search			= GameObject.Find("btn_search");

		// 레벨
		lst_level			= GameObject.Find("TP300_PopupList/goods_level");

		// 책장 하단
		btn_book_all		= GameObject.Find("btn_book_all");
		btn_book_delete		= GameObject.Find("btn_book_delete");
		btn_book_down		= GameObject.Find("btn_book_down");
		btn_book_finish		= GameObject.Find("btn_book_finish");
		
		// 책장 하단 리스트 숨김
		btn_book_all.SetActive(false);
		btn_book_delete.SetActive(false);
		btn_book_down.SetActive(false);
		btn_book_finish.SetActive(false);
		lst_level.SetActive(false);

		// 버튼
		btn_my_button		= GameObject.Find("btn_my");
		btn_program_button	= GameObject.Find("btn_program");
		btn_category_button	= GameObject.Find("btn_category");

		// 리스트 없음 트림셋
		NoResult.SetActive (false);

		// 메뉴버튼 컨트롤
		MenuButtonControl (selMenu);

		// 선택영역 초기화
		if(ValueManager.getInstance != null) {
			ValueManager.getInstance.MainSelectMenuData = "btn_my";
		}

		// 버튼 활성화
		btn_my_button.SetActive(true);
		btn_program_button.SetActive(true);
		btn_category_button.SetActive(true);
		btn_edit.SetActive(true);
		btn_search.SetActive(true);
		lst_level.SetActive(true);
		
		// 카테고리 리스트 서버에서 받기
		StartCoroutine("getCategoryList");
	}

	IEnumerator getCategoryList(){
		Hashtable param = new Hashtable();
		
		WWW www = WWWFactory.create ("tp3000", param);
		WWWRetry retry = new WWWRetry( www, "tp3000", param );
		yield return StartCoroutine( WWWFactory.isResult( retry ) );
		www = retry.WWW;
		
		// On failure shows a popup whose OK calls NetworkOKPressed on this object, then throws to
		// end the coroutine without setting the list.
		if (!string.IsNullOrEmpty (www.error)) {
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed" , this.gameObject);
			throw new System.Exception(www.error);
		} else {

			Hashtable httpResultHashtable = JSonUtils.JSONStringToHashtable (www.text);
			// A reply without a list key gives null here, and the ArrayList constructor then
			// throws.
			IList list = httpResultHashtable["list"] as IList;
			
			arrCategoryList = new ArrayList( list );
		}
	}

	void NetworkOKPressed() {
		if(SceneManager.getInstance() != null) {
			SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
		}
	}

	/// <summary>
	/// Shared reset for every tab: it removes any open detail view and hides the no-result notice
	/// and the edit buttons. An unknown name gets only this reset.
	/// </summary>
	private void MenuButtonControl(string tName) {
		GameObject CommonRedirectController	= GameObject.FindGameObjectWithTag("UIRootDetail");
		if( CommonRedirectController != null){
			Destroy(CommonRedirectController);
		}
		
		setNoResult(false);
		
		btn_book_all.SetActive(false);
		btn_book_delete.SetActive(false);
		btn_book_down.SetActive(false);
		btn_book_finish.SetActive(false);

		Hashtable param = new Hashtable();

		if (tName == "btn_my") {
			selMenu = "list";
			MyYn = "Y";
			
			// 학습정보, 정렬
			if( GameObject.Find("TP300_ItemList/goods_level/LabelData") != null){
				UILocalize Level = GameObject.Find("TP300_ItemList/goods_level/Label").GetComponent<UILocalize>();
				
				Level.key = "LIB_BTN_COM_PROGRAM";
				Level.value = Localization.Get( Level.key );
				
				GameObject.Find("TP300_ItemList/goods_level/LabelData").GetComponent<UILabel>().text = "";
				
				UILocalize Sort = GameObject.Find("TP300_ItemList/sort/Label").GetComponent<UILocalize>();
				Sort.key = "LIB_BTN_COM_SORT";
				Sort.value = Localization.Get( Sort.key );
				GameObject.Find("TP300_ItemList/sort/LabelData").GetComponent<UILabel>().text = "";
			}
			btn_my_button.GetComponent<UIToggle>().value = true;
			// param is empty and BookListStart ignores it, so the search holds only my_yn = Y.
			BookListStart( param );
		} else if (tName == "btn_program") {
			selMenu = "btn_program";
			MyYn = "N";
			
			btn_program_button.GetComponent<UIToggle>().value = true;
			
			// 학습정보, 정렬
			if( GameObject.Find("TP300_PopupList/goods_level/LabelData") != null){
				
				UILocalize Level = GameObject.Find("TP300_PopupList/goods_level/Label").GetComponent<UILocalize>();
				
				Level.key = "LIB_BTN_COM_PROGRAM";
				Level.value = Localization.Get( Level.key );
				GameObject.Find("TP300_PopupList/goods_level/LabelData").GetComponent<UILabel>().text = "";
			}
			
			if( GameObject.Find("TP300_ItemList/goods_level/LabelData") != null){
				UILocalize Level = GameObject.Find("TP300_ItemList/goods_level/Label").GetComponent<UILocalize>();
				Level.key = "LIB_BTN_COM_PROGRAM";
				Level.value = Localization.Get( Level.key );
				GameObject.Find("TP300_ItemList/goods_level/LabelData").GetComponent<UILabel>().text = "";
				UILocalize Sort = GameObject.Find("TP300_ItemList/sort/Label").GetComponent<UILocalize>();
				Sort.key = "LIB_BTN_COM_SORT";
				Sort.value = Localization.Get( Sort.key );
				GameObject.Find("TP300_ItemList/sort/LabelData").GetComponent<UILabel>().text = "";
			}
			// This tab loads no book list; ProgramListStart shows the program window instead.
			ProgramListStart();
		} else if (tName == "btn_category") {
			selMenu = "list";
			MyYn = "N";

			btn_category_button.GetComponent<UIToggle>().value = true;

			// This tab reloads no books here; it only asks the object tagged PopupWindow to show
			// the category choice.
			GameObject CategoryPopup	= GameObject.FindGameObjectWithTag("PopupWindow");

			if( GameObject.Find("TP300_PopupList/goods_level/LabelData") != null){
				
				UILocalize Level = GameObject.Find("TP300_PopupList/goods_level/Label").GetComponent<UILocalize>();
				
				Level.key = "LIB_BTN_COM_PROGRAM";
				Level.value = Localization.Get( Level.key );
				GameObject.Find("TP300_PopupList/goods_level/LabelData").GetComponent<UILabel>().text = "";
			}
			lst_level.SetActive(false);

			if( CategoryPopup != null){
				CategoryPopup.SendMessage("CategoryWindowShow"); 
			}
		}

		// An empty name comes from BookListSearch: no tab branch runs, and btn_tmp_button's toggle
		// is turned on in place of the three tabs.
		if (tName.Equals ("")) {
			btn_tmp_button.GetComponent<UIToggle>().value = true;
		}
	}

	private void BookListCommon() {
		btn_close.SetActive(true);
		btn_edit.SetActive(true);
		btn_search.SetActive(true);

		ProgramWindow.SetActive (false);
		BookListPanel.SetActive (true);

		// The caller must already have rebuilt htSearch, since the panel receives this table as
		// its search parameters.
		BookListPanel.SendMessage("BookListInit", htSearch);

		// Forces browse mode: MyBookListEdit sees false, shows the header and tab buttons, and
		// hides the edit buttons.
		editFlag = false;
		if(btn_edit.activeSelf) {
			if(MyYn == "Y") {
				btn_edit.GetComponentInChildren<UISprite>().spriteName = "btn_top_edit";
			} else {
				btn_edit.GetComponentInChildren<UISprite>().spriteName = "btn_top_download";
			}
		}

		MyBookListEdit ();
	}

	/// <summary>
	/// The ht argument is not read; this loads the current library with only my_yn.
	/// </summary>
	private void BookListStart(Hashtable ht) {
		GameObject CommonRedirectController	= GameObject.FindGameObjectWithTag("UIRootDetail");

		if( CommonRedirectController != null){
			Destroy(CommonRedirectController);
		}

		selMenu = "list";

		htSearch = new Hashtable();
		htSearch.Add("my_yn", MyYn);

		BookListCommon ();
	}

	/// <summary>
	/// Merges ht into htSearchSortItem, then copies all kept keys into the search. Example: after
	/// {category_group: g, category_code: c} and then {sort: s}, the search has my_yn,
	/// category_group, category_code and sort. A kept key named my_yn would make the later Add
	/// throw, since Add rejects duplicates.
	/// </summary>
	private void BookListSearchItem(Hashtable ht) {
		selMenu = "list";

		htSearch = new Hashtable();
		htSearch.Add("my_yn", MyYn);

		foreach( object key in ht.Keys ){
			htSearchSortItem[ key.ToString() ] = ht[key].ToString();
		}

		foreach( object key in htSearchSortItem.Keys ){
			htSearch.Add( key.ToString(), htSearchSortItem[key].ToString() );
		}

		BookListCommon ();
	}
	
	/// <summary>
	/// Unlike BookListSearchItem, this uses only the keys of this call plus the current MyYn; a key
	/// named my_yn in ht makes Add throw.
	/// </summary>
	private void BookListSearchProgram(Hashtable ht) {
		GameObject CommonRedirectController	= GameObject.FindGameObjectWithTag("UIRootDetail");
		
		if( CommonRedirectController != null){
			Destroy(CommonRedirectController);
		}

		selMenu = "list";

		htSearch = new Hashtable();
		htSearch.Add("my_yn", MyYn);
		
		foreach( object key in ht.Keys ){
			htSearch.Add( key.ToString(), ht[key].ToString() );
		}
		BookListCommon();
	}

	/// <summary>
	/// Searches outside the own library, so MyYn is forced to N before MenuButtonControl and
	/// BookListCommon read it.
	/// </summary>
	private void BookListSearch(Hashtable ht) {
		GameObject CommonRedirectController	= GameObject.FindGameObjectWithTag("UIRootDetail");
		
		if( CommonRedirectController != null){
			Destroy(CommonRedirectController);
		}

		MyYn = "N";

		selMenu = "list";

		htSearch = new Hashtable();
		htSearch.Add("my_yn", "N");

		foreach( object key in ht.Keys ){
			htSearch.Add( key.ToString(), ht[key].ToString() );
		}

		// The reset comes first so its hiding of NoResult and the edit buttons does not undo what
		// BookListCommon then sets.
		MenuButtonControl ("");
		BookListCommon();
	}

	/// <summary>
	/// Shows the program window in place of the book list, with the edit button and level list
	/// hidden.
	/// </summary>
	private void ProgramListStart() {
		btn_my_button.SetActive(true);
		btn_program_button.SetActive(true);
		btn_category_button.SetActive(true);
		
		btn_close.SetActive(true);
		btn_edit.SetActive(false);
		btn_search.SetActive(true);

		lst_level.SetActive(false);

		ProgramWindow.SetActive (true);
		BookListPanel.SetActive (false);

		ProgramWindow.SendMessage ("ProgramListInit");
	}
	
	void setNoResult(bool flag){
		NoResult.SetActive(flag);
	}
	
	private void ScreenCloseButtonClick() {
		if(SceneManager.getInstance() != null) {
			SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
		}
	}

	/// <summary>
	/// Switches between modes based on editFlag. False gives browse mode. True gives edit mode with
	/// btn_book_all and btn_book_finish, plus btn_book_delete for the own library or btn_book_down
	/// otherwise.
	/// </summary>
	private void MyBookListEdit() {
		bool showFlag = true;
		if( editFlag ){
			showFlag = false;
		}
		btn_edit.SetActive(showFlag);
		btn_search.SetActive(showFlag);
		btn_close.SetActive(showFlag);
		btn_my_button.SetActive(showFlag);
		btn_program_button.SetActive(showFlag);
		btn_category_button.SetActive(showFlag);

		// The level list stays hidden for any list that is not the own library, in both modes.
		if (selMenu.Equals ("list") && !MyYn.Equals ("Y")) {
			lst_level.SetActive (false);
		} else {
			lst_level.SetActive(showFlag);
		}

		btn_book_all.SetActive(editFlag);
		btn_book_finish.SetActive(editFlag);

		if(editFlag) {
			if(MyYn == "Y") {
				btn_book_delete.SetActive(true);
			} else {
				btn_book_down.SetActive(true);
			}
		} else {
			btn_book_down.SetActive(editFlag);
			btn_book_delete.SetActive(editFlag);
		}

		Hashtable ht = new Hashtable();
		ht.Add ("editFlag", editFlag);
		ht.Add ("MyYn", MyYn);

		// Tells the book list panel which mode was just applied, before editFlag is set true for
		// the next call.
		GameObject.Find("BookListPanel").SendMessage ("BookListEdit", editFlag);

		editFlag = true;
	}

	/// <summary>
	/// Leaves edit mode by clearing editFlag first, so MyBookListEdit runs its browse branch.
	/// </summary>
	private void MyBookListEditFinish() {
		editFlag = false;

		GameObject.Find("BookListPanel").SendMessage ("BookListEdit", editFlag);

		MyBookListEdit ();
	}
}
