/*
 * Drives a weekly ranking screen: it sizes the layout to the screen, picks a scope (world, campus
 * or battle) and a study-type filter, then loads the list from the server. Receivers reach it by
 * messages such as World, VO or HideMenu, and every filter and scope change funnels into callData,
 * which restarts LoadData on page 1. LoadData and the paging methods share list, start, len and
 * count, and pass them to the grid's SetDataForObject handler through the param array. Update
 * keeps a countdown label running toward 23:59:59 on the coming Sunday.
 */
using UnityEngine;
using System.Collections;
using System;

public class WeekRankingController : MonoBehaviour
{
	public UIPanel scrollPanel;
	public UIGrid _uigrid;
	public GameObject prefs;
	public GameObject grayLayer;

	public UISprite worldBtnSprite;
	public UISprite campusBtnSprite;
	public UISprite battleBtnSprite;

	public GameObject RadioRoot;
	public GameObject RadioRoot_battle;
	UIToggle Checkbox_ALL;
	UIToggle Battle_Checkbox_ALL;

	UITexture texture;
	UIScrollView draggablePanel;
	
	GameObject mainWindow;

	GameObject menuWindow;
	GameObject menu;
	GameObject menu_battle;
	GameObject menuPanel;
	UISprite mainTitle;
	/// <summary>
	/// Five-slot argument for SetDataForObject: list, start index, len bound, total count and
	/// list_type, filled in that order at every call.
	/// </summary>
	object[] param = new object[5];
	
	GameObject[] no;
	GameObject[] userName;
	GameObject[] area;
	GameObject[] score; 
	GameObject[] user_img;
	
	public Camera OrthroCamera  ;
	public GameObject BackGround  ;
	
	public GameObject ScrollBar  ;
	
	string service_type;
	string list_type;

	private UIButton dDayBtn;
	private UILabel dDayBtnChild;
	private DateTime dNowDT;
	private DateTime dRefDT;
	private string dateStr;

	/// <summary>
	/// Page size: start moves by this step, and len is the upper bound of the shown slice.
	/// </summary>
	private const int RANGE = 20;
	private int start;
	private IList list;
	private int count;
	private bool _isCheck;
	
	void Awake() {
		draggablePanel = GameObject.FindGameObjectWithTag("scroll_panel").GetComponent<UIScrollView>();

		dDayBtn = GameObject.Find("DdayBtn").GetComponent<UIButton>();
		dDayBtnChild = dDayBtn.GetComponentInChildren<UILabel>();
		mainWindow = GameObject.Find("MainWindow");
		menuWindow = GameObject.Find("MenuWindow");
		menuPanel = GameObject.Find("MenuPanel");
		menu = GameObject.Find("Menu");
		menu_battle = GameObject.Find("Menu_Battle");
		mainTitle = GameObject.Find("MainTitle").GetComponent<UISprite>();
		
		curPage = 1;
		
	}
	// Use this for initialization
	void Start () 
	{
		// Sizes are screen pixels times the camera's orthographic size plus 4; a 1280-wide screen
		// at size 1 gives 1284.
		float width = Screen.width * OrthroCamera.orthographicSize + 4; 
		float height = Screen.height* OrthroCamera.orthographicSize+ 4; 
		
		
		BackGround.GetComponent<UISprite>().width = (int)width ;
		ScrollBar.transform.localPosition = new Vector3 ( BackGround.GetComponent<UISprite>().width / 2f - 22f , 110f , -1f );

		menu.transform.Find("MenuBG").transform.localScale = new Vector3(1, 1, -1);
		menu.transform.Find("MenuBG").GetComponent<UISprite>().width = (int)width;
		menu.transform.Find("MenuBG").GetComponent<UISprite>().height = (int)height;

		
		menu_battle.transform.Find("MenuBG").transform.localScale = new Vector3(1, 1, -1);
		menu_battle.transform.Find("MenuBG").GetComponent<UISprite>().width = (int)width;
		menu_battle.transform.Find("MenuBG").GetComponent<UISprite>().height = (int)height;
		
		menu.transform.Find("RadioLines").GetComponentInChildren<UISprite>().width = (int)width;
		menu.transform.Find("RadioLines").GetComponentInChildren<UISprite>().height = 1;
		menu_battle.transform.Find("RadioLines").GetComponentInChildren<UISprite>().width = (int)width;
		menu_battle.transform.Find("RadioLines").GetComponentInChildren<UISprite>().height = 1;

		RadioRoot.transform.localPosition = new Vector3( -(BackGround.GetComponent<UISprite>().width/2.2f), 0f, 0f);
		RadioRoot_battle.transform.localPosition = new Vector3( -(BackGround.GetComponent<UISprite>().width/2.2f), 0f, 0f);

		Checkbox_ALL = RadioRoot.transform.Find("Checkbox_ALL").GetComponent<UIToggle>();
		Battle_Checkbox_ALL = RadioRoot_battle.transform.Find("Checkbox_ALL").GetComponent<UIToggle>();

		DateTime today = DateTime.Now;
		int iVal = getAddDays((int)today.DayOfWeek);
		// getAddDays gives the days left until Sunday, so ref_now is the coming Sunday, or today
		// on a Sunday; a Wednesday adds 4.
		DateTime ref_now = DateTime.Parse(today.AddDays(iVal).ToString("yyyy-MM-dd"));
		// The target is 23:59:59 on that date. Formatting without the offset and parsing back
		// yields a plain DateTime at that clock time.
		DateTimeOffset dateTime_tmp = new DateTimeOffset(ref_now.Year, ref_now.Month, ref_now.Day, 23, 59, 59, TimeSpan.Zero);
		string settDate = dateTime_tmp.ToString("yyyy-MM-dd HH:mm:ss");
		dRefDT = DateTime.Parse(settDate);
		service_type = "TS";
		// list_type starts empty so the first World or Campus call is not skipped by its
		// already-selected check.
		list_type = "";

		// world_rank_yn set to N opens the campus ranking; a missing key defaults to Y and the
		// world ranking.
		if(ExtensionMethods.getObject(ValueManager.getInstance.OnCompanyOption, "world_rank_yn", "Y").ToString().Equals("N"))
		{
			Campus();
		}else
			World ();
	}
	
	/// <summary>
	/// Maps DayOfWeek (0 Sunday to 6 Saturday) to 7 minus the day, with Sunday and any out-of-range
	/// value mapped to 0.
	/// </summary>
	int getAddDays(int dayOfWeek){
		int result = 0;
		switch(dayOfWeek){
		case 0 :
			result = 0;
			break;
		case 1 :
			result = 6;
			break;
		case 2 :
			result = 5;
			break;
		case 3 : 
			result = 4;
			break;
		case 4 :
			result = 3;
			break;
		case 5 : 
			result = 2;
			break;
		case 6 :
			result = 1;
			break;
		default :
			result = 0;
			break;
		}
		return result;
		
	}

	private void ALL(){
		callData("TS");
	}
	
	private void VO(){
		callData ("VO");
	}
	
	private void LS(){
		callData ("SP");
	}
	
	private void SENTENCE(){
		callData ("WR");
	}
	
	private void LISTEN(){
		callData ("LI");
	}
	
	private void DICTATION(){
		callData ("DI");
	}
	
	private void SPEEDVOCA(){
		callData ("SVO");
	}
	
	private void SENTENCE_BATTLE(){
		callData ("WR2");
	}
	
	
	/// <summary>
	/// Paging restarts at page 1, and LoadData is started by name with job id tp2130.
	/// </summary>
	private void callData(string type){
		curPage = 1;
		service_type = type;
		StartCoroutine ("LoadData", "tp2130");
	}
	
	private void World(){		
		// Re-selecting the scope already shown returns early, so nothing reloads. Otherwise the
		// filter goes back to ALL with its checkbox set.
		if(list_type.Equals("A")){
			return;
		}
		list_type = "A";
		mainTitle.spriteName = "ranking_title_weekly";		
		worldBtnSprite.spriteName = "menu_world_on";
		campusBtnSprite.spriteName = "menu_campus_off";
		battleBtnSprite.spriteName = "menu_battle_off";
		Checkbox_ALL.value = true;
		callData ("TS");
	}
	
	public void Campus(){
		if(list_type.Equals("C")){
			return;
		}
		list_type ="C";
		mainTitle.spriteName = "ranking_title_campus";
		worldBtnSprite.spriteName = "menu_world_off";
		campusBtnSprite.spriteName = "menu_campus_on";
		battleBtnSprite.spriteName = "menu_battle_off";
		Checkbox_ALL.value = true;
		callData ("TS");
	}
	
	private void Battle(){
		if(list_type.Equals("B")){
			return;
		}
		list_type = "B";
		mainTitle.spriteName = "ranking_title_battle";	
		worldBtnSprite.spriteName = "menu_world_off";
		campusBtnSprite.spriteName = "menu_campus_off";
		battleBtnSprite.spriteName = "menu_battle_on";
		Battle_Checkbox_ALL.value = true;
		callData ("TS");
	}
	
	
	IEnumerator LoadData(string jobId) {
		start=0;
		len = RANGE;
		StartIndicator();
		destroy();
		
		Hashtable requestHT = new Hashtable ();
		requestHT.Add ("list_type", list_type);
		requestHT.Add("chap_serv_type", service_type);
		
        WWW www = WWWFactory.create(jobId, requestHT);
        WWWRetry retry = new WWWRetry(www, jobId, requestHT);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;
        // When ht is null, neither data nor an alert is shown, but the old rows are already gone
        // and the indicator is still dismissed below.
        if (string.IsNullOrEmpty(www.error))
        {
                Hashtable ht = JSonUtils.JSONStringToHashtable(www.text);
                string result_code = "";
                string result_message = "";

                if (ht != null)
                {
                    result_code = ht.getObject("result_code", "").ToString();
                    result_message = ht.getObject("result_message", "").ToString();
                    if (result_code.Equals("0000"))
                    {
                        list = ht.getObject("list", new ArrayList()) as IList;
                        count = list.Count;
                        // For example, 45 entries give 45 / 20.0 = 2.25, rounded up to 3 pages.
                        totPage = Mathf.CeilToInt(count / (RANGE * 1.0f));
                        
                        if (count <= 0)
                        {
                            mainWindow.transform.Find("NODATA").gameObject.SetActive(true);
                        }
                        else
                        {
                            if (count <= 4)
                            {
                                scrollPanel.GetComponent<UIScrollView>().enabled = false;
                                ScrollBar.gameObject.SetActive(false);

                            }
                            else
                            {
                                scrollPanel.GetComponent<UIScrollView>().enabled = true;
                                ScrollBar.gameObject.SetActive(true);
                            }

                            mainWindow.transform.Find("NODATA").gameObject.SetActive(false);
                            param[0] = list;
                            param[1] = start;
                            param[2] = len;
                            param[3] = count;
                            param[4] = list_type;
                            _uigrid.SendMessage("SetDataForObject", param);
                            setGrid();
                            if (count > RANGE)
                            {
                                AddMoreButton();
                            }
                        }
                        
                    }
                    else
                    {
                        showAlert(result_code + "\n" + result_message);
                    }
                }
        }else {
        
        		showAlert("COM_MSG_SYSTEM_FAILURE");
        
        }
        
        StartCoroutine("DismissIndicator");
        
    }


	void Update(){
		// Formatting and parsing back drops fractions of a second, so the TimeSpan string has a
		// dot only when it has a days part. With 2 days 3:04:05 left it prints D-2 03:04:05; with
		// under a day left it prints 03:04:05.
		dNowDT = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

		dateStr = dRefDT.Subtract(dNowDT).ToString();
		if(dateStr.Contains(".")){
			dDayBtnChild.text = "D-"+dateStr.Replace(".", " ");
		}else{
			dDayBtnChild.text = dateStr;
		}

	}

	int len = 20;
	private void AddMoreButton(){
		// The button is named MoreButton so destroy can find it. Its own UIPanel is removed at
		// once so it has no panel of its own under the grid.
		GameObject newBtn = Instantiate(Resources.Load("Prefabs/RankingPaging")) as GameObject;
		newBtn.transform.parent = _uigrid.transform;
		newBtn.transform.localScale = Vector3.one;
		newBtn.transform.localPosition = new Vector3(0, 0, -1);
		newBtn.name = "MoreButton";
		_uigrid.Reposition();
		DestroyImmediate(newBtn.GetComponent<UIPanel>());
		newBtn.SendMessage("setCurrentPage", curPage.ToString());
		newBtn.SendMessage("setNextPage", totPage.ToString());
	}
	
	private void PrevPage(){
		// Moves back one page of 20. With count 45 and start 40, len 45, start becomes 20 and len,
		// equal to count, becomes 40. From start 20, len 40 they become 0 and 20; len never drops
		// below 20.
		if(start > 0){
			destroy();
			curPage = curPage - 1;
			start -= RANGE;
			if(len == count){
				len = start+RANGE;
			}else {
				len = len - RANGE;	
			}
			
			if(len < RANGE){
				len = RANGE;
			}
			param[0] = list;param[1] = start;param[2] = len;param[3] = count;param[4] = list_type;
			_uigrid.SendMessage("SetDataForObject", param);
			if(count > len) {
				AddMoreButton();
			}
			setGrid();
		}
	}
	
	private void NextPage(){
		// Advances while len is below count, capping len at count: with count 45, len goes 20, 40,
		// then 45, after which this does nothing.
		if(len < count){
			destroy();
			curPage = curPage + 1;
			start = start + RANGE;
			len = len + RANGE;
			 
			if(len > count){
				len = count;
			}
			 
			param[0] = list;param[1] = start;param[2] = len;param[3] = count;param[4] = list_type;
			_uigrid.SendMessage("SetDataForObject", param);
			
			// Here the paging button is added whenever the list exceeds one page, including on the
			// last page; PrevPage adds it only when entries remain past len.
			if(count > RANGE){
				AddMoreButton();
			}
			
			setGrid();
		}
	}

	private void setGrid() {
		draggablePanel.ResetPosition();
		scrollPanel.transform.localPosition = new Vector3(0f, -2f, 0f);
		// The clip region is centered 98 units down and is 60 narrower and 55 shorter than the
		// background, e.g. 1224 wide for a 1284-wide background.
		scrollPanel.baseClipRegion = new Vector4(0, -98f, BackGround.GetComponent<UISprite>().width - 60, BackGround.GetComponent<UISprite>().height - 55);
		scrollPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
		scrollPanel.Refresh();
	}
	
	private int curPage;
	private int totPage;
	
	private void showAlert(string msg){
		PopupManager.AlertWindow (PopupManager.Hash ( 
			"Controller_Name" , "Prefabs/AlertWindowController",
			"Set_Label", msg));
	}
	
	private void ShowMenu(){
		// texture is assigned only here, and HideMenu reads its color, so HideMenu relies on
		// ShowMenu having run once.
		texture = grayLayer.GetComponent<UITexture>();
		Color c = texture.color;
		c.a = 0.80f;
		// The gray layer moves forward to z -5 and fades to 80 percent opacity over 0.15 seconds.
		// The menu for the current scope slides in over 0.25 seconds.
		grayLayer.transform.localPosition = new Vector3(0f,0f,-5f);
		TweenColor.Begin(grayLayer,0.15f, c);
		menuPanel.transform.Find("SelectBtn").gameObject.SetActive(true);
		
		if (list_type.Equals("B")) {
			TweenPosition tp = TweenPosition.Begin(menu_battle, 0.25f, new Vector3(0f, -108f, -5f));
		}else {
			TweenPosition tp = TweenPosition.Begin(menu, 0.25f, new Vector3(0f, 210f, -5f));
		}
		
		menuWindow.transform.localPosition = new Vector3(0,0,-1);
		
	}
	
	private void HideMenu(){
		grayLayer.transform.localPosition = new Vector3(0f,0f,0f);
		Color c = texture.color;
		c.a = 0;
		TweenColor.Begin(grayLayer,0.15f, c);
		menuPanel.transform.Find("SelectBtn").gameObject.SetActive(false);
		
		// The menu to slide away is picked by list_type, so the battle menu is the one hidden
		// while the battle scope is active.
		if (list_type.Equals("B")) {
			TweenPosition tp = TweenPosition.Begin(menu_battle, 0.25f, new Vector3(0f, -560f, 0f));
		}else {
			TweenPosition tp = TweenPosition.Begin(menu, 0.25f, new Vector3(0f, -560f, 0f));
		}
		
		menuWindow.transform.localPosition = Vector3.zero;
		
	}
	
	private void StartIndicator()
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash(
			"Controller_Name" , "Prefabs/LoadingIndicatorController"
		                         ));
	}
	
	private IEnumerator DismissIndicator()
	{
		yield return new WaitForSeconds(0.5f);
		LoadingManager.IndicatorStop();
	}
	
	private void destroy(){
		// Rows are found by the RankingItem tag and removed with DestroyImmediate, so they are
		// gone before LoadData or paging adds new ones. Nothing is removed when prefs is
		// unassigned.
		if(prefs != null){
			GameObject[] temps = GameObject.FindGameObjectsWithTag("RankingItem");
			
			foreach(GameObject temp in temps)
			{
				DestroyImmediate(temp);
			}
			
			DestroyImmediate(GameObject.Find("MoreButton"));
			
		}
	}

}
