/*
 * Drives the last-week ranking screen: it sizes the layout to the screen, fetches one ranking list
 * from the server and pages through it locally, twenty rows at a time. Start opens the world or
 * campus tab. The tab and filter methods set list_type and service_type and then run LoadData,
 * which clears old rows, requests job tp2120 and passes the result to the grid in a shared
 * five-slot param array. PrevPage and NextPage move start and end indices over the cached list
 * without another request. closeOfThisWeek stores a date in PlayerPrefs before destroying the
 * screen; close only destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LastWeekRankingController : MonoBehaviour
{

	public GameObject 		prefs;
	public GameObject 		grayLayer;
	public UISprite 		worldBtnSprite;
	public UISprite 		campusBtnSprite;
	public UISprite 		battleBtnSprite;
	public UIPanel			scrollPanel;
	public GameObject 		RadioRoot;
	public GameObject 		RadioRoot_battle;

	private UIToggle Checkbox_ALL;		//for reset Checkbox to All Select
	private UIToggle Battle_Checkbox_ALL;		//for reset Checkbox to All Select

	private UIScrollView 	draggablePanel;

	private GameObject   		_grid;
	private UIGrid       		_uigrid;

	private GameObject 			menu;	
	private GameObject 			menu_battle;	

	private GameObject 			mainWindow;
	private GameObject 			menuPanel;
	private UISprite 			mainTitle;
	private UITexture 			texture;

	private int 				count;
	private string 				service_type;

	private string 				list_type;		// A, C, B

	/// <summary>
	/// len is the exclusive end index of the current page, not a count; together with start it
	/// bounds the rows the grid builds.
	/// </summary>
	int len = 20;
	/// <summary>
	/// The slots hold list, start, len, count and list_type, in the order the grid's
	/// SetDataForObject reads them.
	/// </summary>
	object[] param = new object[5];

	private const int 			RANGE = 20;
	private int 				start; 
	private IList				list;

	private bool 				_isCheck = false;

	private int					curPage;
	private int 				totPage;

	private float 				fListBackgroundMarginWidth = 100;

	public Camera 		OrthroCamera;
	public GameObject	_BackGround;
	public GameObject	_ScrollBar;

	void Awake() {
		float screen_margin = 4.0f;
		// The menu backdrops get the screen size scaled by the orthographic size plus 4, e.g. 1280
		// × 1.0 + 4 = 1284 wide.
		float width = Screen.width * OrthroCamera.orthographicSize + screen_margin;
		float height = Screen.height * OrthroCamera.orthographicSize + screen_margin;

		draggablePanel = scrollPanel.GetComponent<UIScrollView>();

		_uigrid            = GameObject.Find("Grid").GetComponent<UIGrid>();

		mainWindow 		   = GameObject.Find("MainWindow");
		menuPanel          = GameObject.Find("MenuPanel");

		menu          	   = GameObject.Find("SelectBox");
		menu_battle        = GameObject.Find("SelectBox_Battle");
		mainTitle 		   = GameObject.Find("MainTitle").GetComponent<UISprite>();

		//리스트 뒤에 포함된 회색박스
		_BackGround.GetComponent<UISprite>().width 	= (int)(Screen.width * OrthroCamera.orthographicSize - fListBackgroundMarginWidth);
		// The width above is screen width times orthographic size less 100 (1280 at size 1 gives
		// 1180), so the scrollbar lands at 1180 / 2 - 22 = 568. The fixed height of 400 becomes a
		// 340-high clip in setGrid.
		_BackGround.GetComponent<UISprite>().height 	= 400;
		//스크롤 위치 변경
		_ScrollBar.transform.localPosition		= new Vector3(_BackGround.GetComponent<UISprite>().width / 2.0f - 22.0f, 87, -1);

		menu.transform.Find("MenuBG").GetComponent<UISprite>().width = (int)width;
		menu.transform.Find("MenuBG").GetComponent<UISprite>().height = (int)height;

		menu_battle.transform.Find("MenuBG").GetComponent<UISprite>().width = (int)width;
		menu_battle.transform.Find("MenuBG").GetComponent<UISprite>().height = (int)height;

		menu.transform.Find("RadioLines").GetComponentInChildren<UISprite>().width = (int)width;
		menu_battle.transform.Find("RadioLines").GetComponentInChildren<UISprite>().width = (int)width;

		// The radio groups sit left of centre by the background width over 2.2, about -536 for a
		// width of 1180.
		RadioRoot.transform.localPosition = new Vector3(-(_BackGround.GetComponent<UISprite>().width / 2.2f),0,0);
		RadioRoot_battle.transform.localPosition = new Vector3(-(_BackGround.GetComponent<UISprite>().width / 2.2f),0,0);

		// These toggles are set back to All whenever a tab switch reloads the list.
		Checkbox_ALL = RadioRoot.transform.Find("Checkbox_ALL").GetComponent<UIToggle>();
		Battle_Checkbox_ALL = RadioRoot_battle.transform.Find("Checkbox_ALL").GetComponent<UIToggle>();

		curPage = 1;
	}

	private void Start() {
		SoundManager.PlaySound(Sound.BGM_COM_BC);

		service_type = "TS";
		// An empty list_type lets the first World or Campus call pass its already-selected check.
		list_type = "";

		// The option defaults to Y when it is absent, so the world tab opens unless the option is
		// N.
		if(ValueManager.getInstance.OnCompanyOption.getObject("world_rank_yn", "Y").ToString().Equals("N"))  {		//if World ranking disabled
			Campus();
		} else {
			World();
		}
	}

	// ========================= 실행 ========================= 

	IEnumerator LoadData (string jobId)
	{
		// Each load resets paging to the first page (start 0, end index 20) and removes the
		// previous list's rows before the request.
		start = 0;
        len = RANGE;

		destroy();

		Hashtable info = new Hashtable();
		// Only page 1 is requested; later pages are sliced from the returned list on the client.
		info.Add("page_number",	1);		// default
		info.Add("list_type",	list_type);
		info.Add("chap_serv_type",  service_type);

		WWW www = WWWFactory.create(jobId, info);
		yield return www;

		if (www.error == null)
		{
			if(string.IsNullOrEmpty(www.error) == false) {
				
				showAlert("Network 오류입니다.\n서버관리자에게 문의하세요.");
				throw new Exception(www.error);
			}

			Hashtable hashtable = JSonUtils.JSONStringToHashtable(www.text);
			
			string result_code = "";
			string result_message = "";
			
			if(hashtable != null) 
			{		
				result_code    = hashtable.getObject("result_code",  "").ToString();
				result_message = hashtable.getObject("result_message",  "").ToString();
				
				// Only result code 0000 counts as success; any other code is shown with the
				// server's message.
				if(result_code.Equals("0000")) 
				{
					list = hashtable["list"] as IList;

					count = list.Count;
					// The page count rounds up, e.g. 45 entries give ceil(2.25) = 3 pages.
					totPage = (int)Mathf.CeilToInt(count / 20.0f);

					param[0] = list;
					param[1] = start;
					param[2] = len;
					param[3] = count;
					param[4] = list_type;

					if (count <= 0)
					{
						mainWindow.transform.Find("NODATA").gameObject.SetActive(true);
					}
					else
					{
						if (count <= 2)
						{
							scrollPanel.GetComponent<UIScrollView>().enabled = false;
							_ScrollBar.gameObject.SetActive(false);
						}
						else
						{
							scrollPanel.GetComponent<UIScrollView>().enabled = true;
							_ScrollBar.gameObject.SetActive(true);
						}
						mainWindow.transform.Find("NODATA").gameObject.SetActive(false);

						_uigrid.SendMessage("SetDataForObject", param);
						setGrid();

						// The paging control is added only when the list is longer than one page.
						if (count > RANGE) AddMoreButton();
					}
				}
				else
				{
					showAlert("에러코드 : " + result_code + "\n" + result_message);
				}
			}
		}
		else
		{
			Debug.Log(www.error);
			showAlert("Network 오류입니다.\n서버관리자에게 문의하세요.");
		}
	}

	// ========================= 액션 ========================= 

	void ALL()
	{
		// The filter methods keep the current tab's list_type, change only service_type and reload
		// from page 1. Unlike the tab methods they have no guard, so calling one again reloads.
		curPage = 1;
		service_type = "TS";
		StartCoroutine("LoadData", "tp2120");
	}
	
	void VO()
	{
		curPage = 1;
		service_type = "VO";
		StartCoroutine("LoadData", "tp2120");
	}
	
	void SENTENCE()
	{
		curPage = 1;
		service_type = "WR";
		StartCoroutine("LoadData", "tp2120");
	}
	
	void LS()
	{
		curPage = 1;
		service_type = "SP";
		StartCoroutine("LoadData", "tp2120");
	}
	
	void LISTEN()
	{
		curPage = 1;
		service_type = "LI";
		StartCoroutine("LoadData", "tp2120");
	}

	void DICTATION()
	{
		curPage = 1;
		service_type = "DI";
		StartCoroutine("LoadData", "tp2120");
	}

	void SPEEDVOCA()
	{
		curPage = 1;
		service_type = "SVO";
		StartCoroutine("LoadData", "tp2120");
	}

	void SENTENCE_BATTLE()
	{
		curPage = 1;
		service_type = "WR2";
		StartCoroutine("LoadData", "tp2120");
	}

	void World()
	{
		// Selecting the tab that is already shown returns without reloading.
		if(list_type.Equals("A")) {
			return;
		}

		list_type = "A";
		service_type = "TS";
		curPage = 1;
		mainTitle.spriteName = "ranking_title_weekly";
		worldBtnSprite.spriteName = "menu_world_on";
		campusBtnSprite.spriteName = "menu_campus_off";
		battleBtnSprite.spriteName = "menu_battle_off";
		Checkbox_ALL.value = true;			//click tab -> set Checkbox_ALL selecting

		StartCoroutine("LoadData", "tp2120");
	}

	void Campus()
	{
		if(list_type.Equals("C")) {
			return;
		}

		list_type = "C";
		service_type = "TS";
		curPage = 1;
		mainTitle.spriteName = "ranking_title_campus";
		worldBtnSprite.spriteName = "menu_world_off";
		campusBtnSprite.spriteName = "menu_campus_on";
		battleBtnSprite.spriteName = "menu_battle_off";
		Checkbox_ALL.value = true;			//click tab -> set Checkbox_ALL selecting
		StartCoroutine("LoadData", "tp2120");
	}
	
	
	void Battle()
	{
		if(list_type.Equals("B")) {
			return;
		}

		list_type = "B";
		service_type = "TS";
		curPage = 1;
		mainTitle.spriteName = "ranking_title_battle";
		worldBtnSprite.spriteName = "menu_world_off";
		campusBtnSprite.spriteName = "menu_campus_off";
		battleBtnSprite.spriteName = "menu_battle_on";
		Battle_Checkbox_ALL.value = true;			//click tab -> set Checkbox_ALL selecting
	
		StartCoroutine("LoadData", "tp2120");
	}

	void destroy()
	{
		// Rows are removed only when prefs is assigned. DestroyImmediate removes them at once, so
		// the grid's same-frame tag lookups and the MoreButton lookup by name do not find the old
		// objects.
		if(prefs != null) {

			foreach (GameObject go in GameObject.FindGameObjectsWithTag("RankingItem"))
			{
				GameObject.DestroyImmediate(go);
			}
			GameObject.DestroyImmediate(GameObject.Find("MoreButton"));
		}
	 }

	private void StartIndicator()
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash(new object[]{"Controller_Name", "Prefabs/LoadingIndicatorController"}));
	}
	
	private IEnumerator DismissIndicator() {

		yield return new WaitForSeconds(.5f);
		LoadingManager.IndicatorStop();
	}

	void setGrid() {

		_uigrid.repositionNow = true;
		draggablePanel.ResetPosition();

		scrollPanel.transform.localPosition  = new Vector3(0, 0, 0);

		// The clip is centred 82 units below the panel origin, as wide as the background and 60
		// units shorter than it.
		scrollPanel.baseClipRegion =  new Vector4(0, -82, _BackGround.GetComponent<UISprite>().width, _BackGround.GetComponent<UISprite>().height - 60);
		scrollPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);

		scrollPanel.Refresh();
	}

	void closeOfThisWeek() {

		// Stores the coming Saturday at the current time of day (Wednesday plus 3 days, for
		// example) as yyyyMMddHHmmss under IS_LAST_WEEK_RANKING, then closes the screen.
		DateTime origin = DateTime.Now;

		int dayOfWeek = (int)origin.DayOfWeek;
		int addDays = getAddDays(dayOfWeek);
		
		String destDate = origin.AddDays(addDays).ToString("yyyyMMddHHmmss");
		PlayerPrefs.SetString("IS_LAST_WEEK_RANKING",destDate );
		
		DestroyRoot();
	}

	void AddMoreButton()
	{
		GameObject page = Instantiate(Resources.Load("Prefabs/LastRankingPaging")) as GameObject;
		
		// It is parented under the grid so Reposition lays it out with the rows, and named so
		// destroy() can find it by name.
		page.transform.parent        = _uigrid.transform;
		page.transform.localScale    = Vector3.one;
		page.transform.localPosition = new Vector3(0, 0, -1);
		page.name 					 = "MoreButton";

		_uigrid.Reposition();

		// Removing its own UIPanel puts its widgets under the enclosing scroll panel.
		DestroyImmediate(page.GetComponent<UIPanel>());

		// Both page numbers are sent as strings: the current page and LoadData's total, e.g. 1 and
		// 3.
		page.SendMessage("setCurrentPage", curPage.ToString());
		page.SendMessage("setNextPage", totPage.ToString());
	}

	void PrevPage()
	{
		if(start <= 0) {

			return;

		}else {

			destroy();

			curPage--;

			start 	-= RANGE;

			// On the last, shorter page, len equals count, so the end index is rebuilt from start;
			// otherwise it steps back 20. With 45 entries, going back from rows 40–44 gives start
			// 20 and end 40.
			if(len == count) {

				len = start + RANGE;

			}else {

				len -= RANGE;
				
			}

			// Keeps the first page's end index at 20 or more.
			if(len < RANGE) {

				len = RANGE;
			}

			param[0] = list;
			param[1] = start;
			param[2] = len;
			param[3] = count;
			param[4] = list_type;
			
			_uigrid.SendMessage("SetDataForObject", param);


			if (count > len)		AddMoreButton();
			
			setGrid();		
		}


	}

	void NextPage()
	{
		// When the end index has reached the list length, the last page is already shown.
		if(len >= count) {

			return;

		}else {

			destroy();

			curPage++;

			start 	+= RANGE;
			
			len 	+= RANGE;
			
			// The last page's end is clamped to count: with 45 entries, start 40 and end 60 become
			// rows 40 to 44.
			if(len > count) {
				len = count;
			}
			
			param[0] = list;
			param[1] = start;
			param[2] = len;
			param[3] = count;
			param[4] = list_type;
			
			_uigrid.SendMessage("SetDataForObject", param);
			
			if (count > RANGE) AddMoreButton();

			setGrid();

		}
	}

	/// <summary>
	/// Returns the days from today to Saturday, i.e. 6 minus the DayOfWeek value (Sunday 0 to
	/// Saturday 6); any other input gives 0.
	/// </summary>
	int getAddDays(int dayOfWeek) {
		
		int addDays;
		
		switch(dayOfWeek) {
			case 0:
				addDays = 6;
			break;
			
			case 1:
				addDays = 5;
			break;
			
			case 2:
				addDays = 4;
			break;
			
			case 3:
				addDays = 3;
			break;
			
			case 4:
				addDays = 2;
			break;
			
			case 5:
				addDays = 1;
			break;
			
			case 6:
				addDays = 0;
			break;
			
			default:
				addDays = 0;
			break;
			
		}
		
		return addDays;
		
	}
	
	void close() {
		DestroyRoot();
	}
	
	void ShowMenu() {

		FadeIn();
		menuPanel.transform.Find("SelectBtn").gameObject.SetActive(true);

		// The battle tab has its own menu, which slides over 0.25 s to y -80 instead of 240.
		if(list_type.Equals("B"))
		{
			TweenPosition.Begin(menu_battle, 0.25f, new Vector3(0, -80, -5));
		}
		else
		{
			TweenPosition.Begin(menu, 0.25f, new Vector3(0, 240, -5));
		}

		menuPanel.transform.localPosition = new Vector3(0, 0, -1);

	}

	void HideMenu() {
		
		FadeOut();
		menuPanel.transform.Find("SelectBtn").gameObject.SetActive(false);
		if(list_type.Equals("B"))
		{
			TweenPosition.Begin(menu_battle, 0.25f, new Vector3(0, -560, 0));
		}
		else
		{
			TweenPosition.Begin(menu, 0.25f, new Vector3(0, -560, 0));
		}

		menuPanel.transform.localPosition = new Vector3(0, 0, 0);		
		
	}

	void showAlert(string msg) {
		PopupManager.AlertWindow(PopupManager.Hash(new object[]{"Controller_Name", "Prefabs/AlertWindowController", "Set_Label", msg}));
	}

	void FadeIn() {
		
		// texture is cached here and read by FadeOut, so FadeOut needs FadeIn to have run at least
		// once.
		texture = grayLayer.GetComponent<UITexture>();
		var tColor = texture.color;
		tColor.a = .8f;
		// The gray layer moves in front at z -5 and fades to 80% alpha over 0.15 s.
		grayLayer.transform.localPosition = new Vector3(0, 0, -5);	
		TweenColor.Begin(grayLayer, 0.15f, tColor);
		
	}
	
	void FadeOut() {
		
		grayLayer.transform.localPosition = new Vector3(0, 0, 0);	
		var tColor = texture.color;
		tColor.a = .0f;
		TweenColor.Begin(grayLayer, 0.15f, tColor);
		
	}
	
	void DestroyRoot() {
		Destroy(gameObject);
	}
}
