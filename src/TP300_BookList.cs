/*
 * Shows a paged list of books fetched from the server with request "tp3020", drawn into a fixed
 * pool of 30 book items and 6 background rows built once in Awake. BookListInit stores the search
 * filters and starts initSceneData, whose response goes through SetDataForItems to either an empty
 * state or SetDataGrid. In edit mode the user ticks checkboxes, and MyBookListEditSelect gathers
 * the ticked books into selBookArr to delete them (tp3021 plus their local folders) or to download
 * them one at a time. Each download step runs OKPressedWifi, initDownLoad, DownLoadFileList,
 * OnDownloadFinished and startMybookAdd, which advances selgoodscodeidx and loops back until the
 * list is reloaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;


using System.IO;
using System.Net.Sockets;

using com.timecontents.tp.client;
using static ExtensionMethods;

public class TP300_BookList : MonoBehaviour {

	/// <summary>
	/// Copy of the caller's search filters, sent again with every page request.
	/// </summary>
	private Hashtable						htSearch = new Hashtable();
	/// <summary>
	/// Taken from the "my_yn" filter; "Y" shows every checkbox in edit mode and sends a first empty
	/// result to the category menu.
	/// </summary>
	private string 							MyYn = "N";

	private GameObject 	root;

    private GameObject 	GridScroll;
	private GameObject 	GridScrollBack;
    private GameObject 					UIBookPanel;
	private UIScrollBar 				ScrollBarPos;
	private GameObject 					btnMore;

	/// <summary>
	/// Pool of 30 book items, filled in the order of the server's page; 30 is also the page size
	/// used to count pages.
	/// </summary>
	private ArrayList					arrItemList;
	/// <summary>
	/// Six background rows spaced 220 units apart, one row per five books.
	/// </summary>
	private ArrayList					arrBackItemList;
	private GameObject 					ItemList;

	private int							page_num;
	private int							total_page;
	private int							totalCount;
	/// <summary>
	/// Stays false until a result passes the my-list empty check; once true, later empty results
	/// show the empty grid instead of switching menu.
	/// </summary>
	private bool						status;

	/// <summary>
	/// Reapplied after every redraw so edit mode survives paging and reloads.
	/// </summary>
	private bool 						editFlag;
	/// <summary>
	/// Rebuilt on each selection; each entry holds goods_code, product_name and product_version.
	/// </summary>
	private ArrayList					selBookArr = new ArrayList();
	/// <summary>
	/// Index into selBookArr of the book currently being downloaded.
	/// </summary>
	private int 						selgoodscodeidx;
	private string						sel_goods_code;
	
	private Hashtable					HashData;		
	/// <summary>
	/// Tips from the first tp3061 response of a download batch.
	/// </summary>
	private ArrayList                   htTip;
	/// <summary>
	/// Index of the tip shown last, kept so the next pick can differ from it.
	/// </summary>
	private int							tipIdx;
	/// <summary>
	/// Product ids that raised a download error, one per line, reset per batch.
	/// </summary>
	private string 						DownErrorList;

	void Awake(){
		
		status = false; 
		// The background sprite stays hidden until a page has more than 10 books.
		GameObject.Find("BG").GetComponent<UISprite>().enabled = false;

        GridScroll 		= GameObject.Find("UIGrid");
		GridScrollBack	= GameObject.Find("UIBackGrid");
        UIBookPanel 	= GameObject.Find("UIBookPanel");
		ScrollBarPos	= GameObject.Find("ScrollBar").GetComponent<UIScrollBar>();

		btnMore			= GameObject.Find("PagingPref");
		// The paging control is shown again only when a result spans more than one page.
		btnMore.SetActive(false);

		// May be null; the no-result notices check for that.
		root			= GameObject.FindGameObjectWithTag("UIRoot");

		StartItemCreate();
    }

	void StartItemCreate(){
		arrItemList		= new ArrayList();
		arrBackItemList	= new ArrayList();

		for (int i=0; i<30; i++) {
			ItemList 		= Instantiate(Resources.Load("Prefabs/TP300_Books")) as GameObject;
			ItemList.name	= "item_" + i.ToString();
			ItemList.transform.parent = GridScroll.transform;
			ItemList.transform.localScale = Vector3.one;
			ItemList.transform.localPosition = new Vector3(0, 0, -1);
			
			// Checkboxes are hidden by shrinking them rather than deactivating; other methods read
			// localScale.x to tell whether one is shown.
			ItemList.transform.Find("Checkbox").localScale  = new Vector3(0.0001f,0.0001f,1f);
			
			arrItemList.Add(ItemList);		
			ItemList.SetActive(false);
		}
		// Six rows cover the 30-item pool at five books each; row j sits at y = -220*j, so row 5
		// is at -1100.
		for(int j=0; j<6; j++){
			ItemList				= Instantiate(Resources.Load("Prefabs/TP300_line")) as GameObject;
			ItemList.name			= "itemback_" + j.ToString();
			ItemList.transform.parent = GridScroll.transform;
			ItemList.transform.localScale = Vector3.one;
			// This second assignment leaves the back grid as the row's final parent.
			ItemList.transform.parent = GridScrollBack.transform;
			ItemList.transform.localPosition = new Vector3(-455, -220*j, -2);
			arrBackItemList.Add(ItemList);
			ItemList.SetActive(false);
		}
	}

	void BookListInit(Hashtable search){
		page_num = 1;
		// Hashtable's copy constructor copies the entries, so later changes to the caller's table
		// do not alter paging requests.
		Hashtable firstSearch		= new Hashtable(search);
		htSearch					= firstSearch;

		GridScroll.GetComponent<UIGrid>().Reposition();
		UIBookPanel.GetComponent<UIScrollView>().ResetPosition();
		GameObject.Find("ScrollBar").GetComponent<UIScrollBar>().value = 0;

		StartCoroutine("initSceneData");
    }

	IEnumerator initSceneData(){
		StartCoroutine("StartIndicator");

		Hashtable ht_Data = new Hashtable();
		// page_number is added first, so a search table that also holds "page_number" makes Add
		// throw on the duplicate key.
		ht_Data.Add("page_number", 		page_num);
		
		foreach( object key in htSearch.Keys ) {
			// MyYn changes only when the filters carry my_yn; otherwise the earlier value stays.
			if(key.ToString() == "my_yn"){
				MyYn = htSearch[key].ToString();
			}

			ht_Data.Add(key.ToString(), 	htSearch[key].ToString());
		}

		if(ht_Data.getObject("search_word","").ToString() != ""){
			// Strips every '|' from the search word, so "a|b" is sent as "ab".
			ht_Data["search_word"] = ht_Data["search_word"].ToString().Replace("|","");
		}

		WWW www = WWWFactory.create("tp3020", ht_Data);
		WWWRetry retry = new WWWRetry(www, "tp3020", ht_Data);
		yield return StartCoroutine(WWWFactory.isResult (retry));
		// The outcome is read from retry.WWW, not from the www created above.
		www = retry.WWW;

		if (!string.IsNullOrEmpty(www.error)) { 
			StartCoroutine("StopIndicator");
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			// Throwing ends this coroutine after the popup, so no list is drawn.
			throw new Exception(www.error);
		} else {
			Hashtable ht_output	= JSonUtils.JSONStringToHashtable( www.text);
			StartCoroutine("StopIndicator");

			BattleSocketManager.ChangeChannelState(SessionStateType.CHAPTER_LIST);

			if(ht_output["result_code"].ToString() == "0000"){
				// A missing total_count counts as 0 and leads to the empty-result path.
				totalCount	= int.Parse(ht_output.getObject("total_count","0").ToString());
				// Goes through SendMessage, so SetDataForItems runs on this GameObject's
				// components.
				SendMessage("SetDataForItems", ht_output["list"]);

			}else{
				CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);

				// A failed first load of the user's own list also switches to the category menu.
				if(MyYn == "Y"){
					if(!status){
						MyBookListNodata();
					}
				}
			}
		}
	}

	/// <summary>
	/// Chooses between the empty state and the filled grid from totalCount. On a first empty
	/// my-list result it calls MyBookListNodata and leaves status false; any other empty result
	/// shows two inert rows and tells the UI root there is no result.
	/// </summary>
	void SetDataForItems(IList list){
		if(totalCount < 1){
			ListGridInit();
			if(MyYn == "Y"){
				if(!status){
					MyBookListNodata();
					return;
				}
			}
			status = true;

			// Two blank rows are shown with their colliders off.
			for(int j=0; j<2; j++){
				GameObject ItemList = arrBackItemList[j] as GameObject;
				ItemList.SetActive(true);
				((BoxCollider) ItemList.GetComponent<BoxCollider>()).enabled = false;
			}

			if(root != null){
				root.SendMessage("setNoResult", true);
			}
			GridScroll.GetComponent<UIGrid>().Reposition();
			UIBookPanel.GetComponent<UIScrollView>().ResetPosition();
			GameObject.Find("ScrollBar").GetComponent<UIScrollBar>().value = 0;
			return;
		}else{
			if(root != null){
				root.SendMessage("setNoResult", false);
			}
		}
		status = true;
		StartCoroutine("SetDataGrid", list);
		
	}

	/// <summary>
	/// Expects at most 30 entries, the pool size. Each entry fills the item at the same index, then
	/// the rows, paging control, checkboxes and background are set from the count.
	/// </summary>
	void SetDataGrid(IList list){
		ListGridInit();
		int i = 0;

		GameObject 					ItemList;
		string[]		IconState	= new string[3];
		string 			_loginfromFlag		= PlayerPrefs.GetString("LOGIN_TYPE");

		foreach(Hashtable ht in list) {
			ItemList				= arrItemList[i] as GameObject;

			ItemList.SetActive(true);
			// The item is renamed to its goods code; selection, the installed-book check and click
			// handling all read the name as that code.
			ItemList.name			= ht.getObject("goods_code","").ToString();

			ItemList.BroadcastMessage("LoadText", ht);
			ItemList.BroadcastMessage("LoadTextureFromFileOrWWW", ht);
			ItemList.transform.Find("txt_version").GetComponent<UILabel>().text = (ht.getObject("goods_version","1")).ToString();


			// Guest logins mark every book as owned.
			if(_loginfromFlag.Equals("guest")){
				ItemList.transform.Find("txt_myyn").GetComponent<UILabel>().text = "Y";
			}else{

				ItemList.transform.Find("txt_myyn").GetComponent<UILabel>().text = ht.getObject("my_yn","N").ToString();
			}

			//sample_yn
			if(PlayerPrefs.GetString("LOGIN_TYPE").Equals("normal")){
				// Normal logins never show the locked overlay; other logins unlock only sample
				// books.
				ItemList.transform.Find("enable_false_sprite").GetComponent<UISprite>().enabled = false;
			}else{
				if(ht.getObject("sample_yn","").ToString() == "Y"){
					ItemList.transform.Find("enable_false_sprite").GetComponent<UISprite>().enabled = false;	
				}else{
					ItemList.transform.Find("enable_false_sprite").GetComponent<UISprite>().enabled = true;
				}
			}

			IconState[0]			= ht.getObject("complete_yn","").ToString();
			IconState[1]			= ht.getObject("sample_yn","").ToString();
			IconState[2]			= ht.getObject("recommend_yn","").ToString();

			// Order is complete, sample, recommend; the receiver shows the label of the first "Y"
			// in that order.
			ItemList.SendMessage("setBookListData", IconState);
			ItemList.SendMessage("setBookPayState", ht);
			i++;
		}

		// One background row per five books, rounded up, with at least two on page 1 or on an
		// emptied page; for example 7 books need 2 rows and 11 books need 3.
		int bj				= Mathf.CeilToInt((float)i/5);
		if((page_num == 1 || i == 0) && bj < 2){
			bj = 2;
		}

		float lastY			= 0;

		for(int j=0; j<bj; j++){
			ItemList		= arrBackItemList[j] as GameObject;
			ItemList.SetActive(true);
			((BoxCollider) ItemList.GetComponent<BoxCollider>()).enabled = true;
		}

		// The paging control goes 120 below the last row: with two rows the last is at -220, so
		// lastY is -340.
		lastY				= (arrBackItemList[bj-1] as GameObject).transform.localPosition.y-120;

		// Rounds up, so 61 books give 3 pages and 0 books give 0.
		total_page			= Mathf.CeilToInt(totalCount/30f);
		
		if(total_page > 1) {
			btnMore.SetActive(true);
			btnMore.transform.Find("txt_curpage").GetComponent<UILabel>().text	= page_num.ToString();
			btnMore.transform.Find("txt_totalpage").GetComponent<UILabel>().text = total_page.ToString();
			btnMore.transform.localPosition = new Vector3(btnMore.transform.localPosition.x, lastY, 
			                                              btnMore.transform.localPosition.z);
		}

		// Clears the check mark of every shown checkbox.
		MyBookListEditSelectReject(false);
		
		GridScroll.GetComponent<UIGrid>().Reposition();
		UIBookPanel.GetComponent<UIScrollView>().ResetPosition();
		GameObject.Find("ScrollBar").GetComponent<UIScrollBar>().value = 0;

		// More than 10 books means more than two rows, and only then is the background sprite
		// shown.
		if(i > 10){
			GameObject.Find("BG").GetComponent<UISprite>().enabled = true;
		}else{
			GameObject.Find("BG").GetComponent<UISprite>().enabled = false;
		}

		// Reapplies edit mode, which also hides every check mark again.
		BookListEdit(editFlag);

	}

	/// <summary>
	/// Hides all pooled items, rows, the background sprite and the paging control before a redraw.
	/// </summary>
	void ListGridInit(){
		for(int i=0; i<arrItemList.Count; i++){
			(arrItemList[i] as GameObject).SetActive(false);
		}
		for(int j=0; j<arrBackItemList.Count; j++){
			(arrBackItemList[j] as GameObject).SetActive(false);
		}
		GameObject.Find("BG").GetComponent<UISprite>().enabled = false;
		
		btnMore.SetActive(false);
	}

	void StartIndicator(){
		LoadingManager.IndicatorStart( LoadingManager.Hash(
			"Controller_Name",	"Prefabs/LoadingIndicatorController"
			));
	}

	void StopIndicator(){
		LoadingManager.IndicatorStop();
	}

	/// <summary>
	/// Moves one page and reloads, bounded by 1 and total_page; "next" on page 3 of 3 does nothing.
	/// </summary>
	void setPageNextPrev(string flag){
		if(flag == "next"){
			if(page_num == total_page){
				return;
			}else{
				page_num++;
				StartCoroutine("initSceneData");
			}
		}else if(flag == "prev"){
			if(page_num == 1){
				return;
			}else{
				page_num--;
				StartCoroutine("initSceneData");
			}
		}
	}

	/// <summary>
	/// Sets the check mark to flag only on checkboxes currently shown (scale above 0.01).
	/// </summary>
	void MyBookListEditSelectReject(bool flag){
		for(int i=0; i<arrItemList.Count; i++){
			if((arrItemList[i] as GameObject).transform.Find("Checkbox").localScale.x > 0.01f){
				(((arrItemList[i] as GameObject).transform.Find("Checkbox")).transform.Find("Checkmark").GetComponent<UISprite>() as UISprite).enabled = flag;
			}
		}
	}
	
	/// <summary>
	/// Turning edit on shows every checkbox for the user's own list; otherwise it hides the
	/// checkbox of books ContentsHelper.ExistsProduct reports for the item's code and version that
	/// are also marked owned. Turning it off hides all checkboxes.
	/// </summary>
	void BookListEdit(bool flag){
		editFlag	= flag;
		
		for(int i=0; i<arrItemList.Count; i++){
			(((arrItemList[i] as GameObject).transform.Find("Checkbox")).transform.Find("Checkmark").GetComponent<UISprite>() as UISprite).enabled = false;
			//  check 버튼을 무조건 hidden 먼저

			if(flag){
				if(MyYn == "Y"){
					(arrItemList[i] as GameObject).transform.Find("Checkbox").localScale  = new Vector3(1,1,1);
				}else{

					string _homever	= (((arrItemList[i] as GameObject).transform.Find("txt_version")).GetComponent<UILabel>().text).ToString();

					string _cid= ((arrItemList[i] as GameObject).gameObject.name).ToString();
					string _mYn		= (((arrItemList[i] as GameObject).transform.Find("txt_myyn")).GetComponent<UILabel>().text).ToString();

					if(ContentsHelper.ExistsProduct(_cid, _homever) && _mYn == "Y")
					{
						(arrItemList[i] as GameObject).transform.Find("Checkbox").localScale  = new Vector3(0.0001f,0.0001f,1f);
					}else{
						(arrItemList[i] as GameObject).transform.Find("Checkbox").localScale  = new Vector3(1,1,1);
					}
				}
				
			}else{
				(arrItemList[i] as GameObject).transform.Find("Checkbox").localScale  = new Vector3(0.0001f,0.0001f,1f);
			}
		}
	}

	/// <summary>
	/// Collects active items whose checkbox is shown and ticked into selBookArr; "del" then deletes
	/// and "down" downloads, with a message when nothing is ticked.
	/// </summary>
	void MyBookListEditSelect(string flag){
		selBookArr = new ArrayList();
		Hashtable selBookData = new Hashtable();
		for(int i=0; i<arrItemList.Count; i++){
			if((arrItemList[i] as GameObject).gameObject.activeSelf){
				if((arrItemList[i] as GameObject).transform.Find("Checkbox").localScale.x > 0.01f){
					if((((arrItemList[i] as GameObject).transform.Find("Checkbox")).transform.Find("Checkmark").GetComponent<UISprite>() as UISprite).enabled){
						selBookData = new Hashtable();
						selBookData.Add("goods_code", (arrItemList[i] as GameObject).name);
						selBookData.Add("product_name", (((arrItemList[i] as GameObject).transform.Find("Label")).GetComponent<UILabel>().text).ToString());
						selBookData.Add("product_version", (((arrItemList[i] as GameObject).transform.Find("txt_version")).GetComponent<UILabel>().text).ToString());

						selBookArr.Add(selBookData);
					}
				}
			}
		}

		if(flag == "del"){
			if(selBookArr.Count < 1){
				CommonFunction.MessageBox("LIB_POPUP_MSG_NO_DELETE_BOOK");
			}else{
				StartCoroutine("startMybookDelete");
			}
		}else if(flag == "down"){
			if(selBookArr.Count < 1){
				CommonFunction.MessageBox("LIB_POPUP_MSG_SELECT_BOOK");
			}else{
				StartCoroutine("MyBookListDownload");
			}
		}
	}


	/// <summary>
	/// Sends every selected book in one tp3021 request under target_list.
	/// </summary>
	IEnumerator startMybookDelete(){
		StartCoroutine("StartIndicator");
		
		Hashtable ht_Data = new Hashtable();
		ht_Data.Add("target_list",	 	selBookArr);

		WWW www = WWWFactory.create("tp3021", ht_Data);
		WWWRetry retry = new WWWRetry(www, "tp3021", ht_Data);
		yield return StartCoroutine(WWWFactory.isResult (retry));
		www = retry.WWW;

		if (!string.IsNullOrEmpty(www.error)) { 
			StartCoroutine("StopIndicator");
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			throw new Exception(www.error);
		} else {
			Hashtable ht_output	= JSonUtils.JSONStringToHashtable(www.text);
			StartCoroutine("StopIndicator");
			
			if(ht_output["result_code"].ToString() == "0000"){
				// On success the current page is reloaded and each deleted book's folder under
				// Consts.contentsRootPath is removed.
				StartCoroutine("initSceneData");
				
				foreach(Hashtable t in selBookArr) {
					string deleteFile	= Consts.contentsRootPath + t["goods_code"].ToString();
					if(Directory.Exists(deleteFile)){
						CommonFunction.DeleteDirectory(deleteFile);
					}
				}
			}else{
				CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			}
		}
	}



	/// <summary>
	/// Resets the batch counters and tips, then starts the download loop. On a carrier data
	/// network, or when NetworkCheck has no instance, a popup asks first and its OK calls
	/// OKPressedWifi.
	/// </summary>
	void MyBookListDownload(){
		
		string message = "LIB_POPUP_MSG_NETWORK";
		selgoodscodeidx	= 0;
		tipIdx			= 0;
		DownErrorList	= "";
		htTip			= new ArrayList();

		if(NetworkCheck.getInstance != null) {
			if(NetworkReachability.ReachableViaCarrierDataNetwork.ToString().Equals(NetworkCheck.getInstance.getNetwork())){
				PopupManager.SelectWindow( PopupManager.Hash(
					"Controller_Name",	"Prefabs/SelectWindowController",
					"Event_OK_Target",	gameObject,
					"Event_OK_Message",	"OKPressedWifi",
					"Event_Cancel_Target",	gameObject,
					"Event_Cancel_Message",	"CancelPressed",
					"Set_Label",			message
					));
			}else{
				OKPressedWifi();
			}
		} else {
			
			PopupManager.SelectWindow( PopupManager.Hash(
				"Controller_Name",	"Prefabs/SelectWindowController",
				"Event_OK_Target",	gameObject,
				"Event_OK_Message",	"OKPressedWifi",
				"Event_Cancel_Target",	gameObject,
				"Event_Cancel_Message",	"CancelPressed",
				"Set_Label",			message
				));
		}

	}

	/// <summary>
	/// Runs one step of the download loop for the book at selgoodscodeidx, or reloads the list once
	/// every book has been handled.
	/// </summary>
	void OKPressedWifi(){
		BattleSocketManager.ChangeChannelState(SessionStateType.CHAPTER_DOWN);

		if(selgoodscodeidx < selBookArr.Count){
			// Removing before adding keeps one subscription per handler, since this runs once per
			// book.
			ContentsHelper.OnDownloadFinished -= new EventHandler<ContentsHelperEventArgs>(OnDownloadFinished);
			ContentsHelper.OnError -= new EventHandler<ContentsHelperEventArgs>(OnError);
			ContentsHelper.OnDownloadFinished += new EventHandler<ContentsHelperEventArgs>(OnDownloadFinished);
			ContentsHelper.OnError += new EventHandler<ContentsHelperEventArgs>(OnError);
			HashData			= (Hashtable)selBookArr[selgoodscodeidx];
			sel_goods_code		= HashData["goods_code"].ToString();
			StartCoroutine("initDownLoad");
		}else{
			StartCoroutine("initSceneData");
		}

	}

	/// <summary>
	/// Asks tp3061 for the current book's file URL, keeps its tips if none are stored yet, then
	/// starts the download.
	/// </summary>
	IEnumerator initDownLoad(){
		StartCoroutine("StartIndicator");
		
		Hashtable ht_Data 		= new Hashtable();
		ht_Data.Add("goods_code",  		 sel_goods_code); 
		
		WWW www = WWWFactory.create("tp3061", ht_Data);
		WWWRetry retry = new WWWRetry(www, "tp3061", ht_Data);
		yield return StartCoroutine(WWWFactory.isResult (retry));
		www = retry.WWW;
		if (!string.IsNullOrEmpty(www.error)) { 
			StartCoroutine("StopIndicator");
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			throw new Exception(www.error);
		} else {
			StartCoroutine("StopIndicator");
			Hashtable ht_output 		= JSonUtils.JSONStringToHashtable( www.text);
			if(ht_output["tip_list"] != null){
				// Tips are stored only once per batch, because htTip is emptied only when a batch
				// starts.
				if(htTip == null || htTip.Count < 1){
					SendMessage("setTipList", ht_output["tip_list"]);
				}
			}

			yield return new WaitForSeconds(0.5f);
			// A missing file_url is passed on as an empty string.
			SendMessage("DownLoadFileList", ht_output.get("file_url",""));
		}
	}


	/// <summary>
	/// Returns to the main scene after a network failure popup.
	/// </summary>
	void NetworkOKPressed(){
		if(SceneManager.getInstance() != null) {
			SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
		}
	}

	void setTipList(IList lst){
		int i = 0;
		foreach(Hashtable ht in lst) {
			// Reads by index i, which moves in step with the foreach, so each entry is added once
			// in order.
			htTip.Add((Hashtable)lst[i]);
			
			i++;
		}
	}
	
	/// <summary>
	/// Builds a one-product download list from the current selection and the server's URL, opens
	/// the progress window titled with the book's name, shows a tip and starts the download.
	/// </summary>
	void DownLoadFileList(string fileUrl){
		Hashtable SelgoodsData			= new Hashtable();
		SelgoodsData["product_id"]		= HashData["goods_code"].ToString();
		SelgoodsData["product_version"]	= HashData["product_version"].ToString();
		SelgoodsData["product_url"]		= fileUrl;
		
		List<Hashtable> ContentsList = new List<Hashtable>();
		ContentsList.Add(SelgoodsData);
		
		LoadingManager.ProgressbarWindow( LoadingManager.Hash(
			"Controller_Name",	"Prefabs/TP300_ProgressbarController",
			"Event_FullGage_Target",	gameObject,
			"Event_FullGage_Message",	"ProgressbarFullGage",
			"Set_Label",				HashData["product_name"].ToString()
			));

		setTipContents();
		
		ContentsHelper.DownloadProducts(ContentsList);
	}


	void setTipContents(){
		for(int i=0; i<20; i++){
			// Makes up to 20 tries to pick a tip different from the last one; with a single tip it
			// stays on index 0. With an empty tip list no text is set.
			int tipIdx2		= UnityEngine.Random.Range(0, htTip.Count);
			if(tipIdx != tipIdx2){
				tipIdx		= tipIdx2;
				break;
			}
		}
		
		ExtensionFunction.VisibleOnButtonSprite(GameObject.Find("Btn_tip_next").GetComponent<UIButton>());
		if(htTip.Count > 0){
			GameObject.Find("txt_tip_contents").GetComponent<UILabel>().text = ((Hashtable)htTip[tipIdx]).getObject("message","").ToString();
		}
	}

	
	/// <summary>
	/// Records the failing product id; the batch carries on.
	/// </summary>
	private void OnError(object sender, ContentsHelperEventArgs e)
	{
		DownErrorList = DownErrorList + e._product_id + "\n";
	}
	
	void OnDownloadFinished(object sender, ContentsHelperEventArgs e)
	{
		// Unsubscribes so this book's handlers are gone before OKPressedWifi subscribes again for
		// the next one.
		ContentsHelper.OnDownloadFinished 	-= new EventHandler<ContentsHelperEventArgs>(OnDownloadFinished);
		ContentsHelper.OnError 				-= new EventHandler<ContentsHelperEventArgs>(OnError);
		
		StartCoroutine("startMybookAdd");
	}

	/// <summary>
	/// ContentsHelper's events are static, so the handlers are removed to stop them reaching this
	/// destroyed component.
	/// </summary>
	void OnDestroy(){
		ContentsHelper.OnDownloadFinished 	-= new EventHandler<ContentsHelperEventArgs>(OnDownloadFinished);
		ContentsHelper.OnError 				-= new EventHandler<ContentsHelperEventArgs>(OnError);
	}

	/// <summary>
	/// Registers the downloaded book with tp3031, then moves to the next selected book.
	/// </summary>
	IEnumerator startMybookAdd(){
		StartCoroutine("StartIndicator");
		
		Hashtable ht_Data = new Hashtable();
		ht_Data.Add("goods_code",  		 sel_goods_code); 
		
		WWW www = WWWFactory.create("tp3031", ht_Data);
		WWWRetry retry = new WWWRetry(www, "tp3031", ht_Data);
		yield return StartCoroutine(WWWFactory.isResult (retry));
		www = retry.WWW;
		if (!string.IsNullOrEmpty(www.error)) { 
			StartCoroutine("StopIndicator");
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			throw new Exception(www.error);
		} else {
			Hashtable ht_output	= JSonUtils.JSONStringToHashtable(www.text);
			StartCoroutine("StopIndicator");
			if(ht_output["result_code"].ToString() == "0000"){
			
				// Both result codes advance to the next book, so a refused add does not stop the
				// batch; only a network error ends it.
				selgoodscodeidx++;
				OKPressedWifi();
			}else{
				selgoodscodeidx++;
				OKPressedWifi();
			}
		}
	}

	/// <summary>
	/// Receives the progress window's full-gauge message and does nothing.
	/// </summary>
	void ProgressbarFullGage(){
		
	}

	/// <summary>
	/// Asks the UI root to switch to the category menu button.
	/// </summary>
	void MyBookListNodata(){
		GameObject.FindGameObjectWithTag("UIRoot").SendMessage("MenuButtonControl", "btn_category");
	}

}
