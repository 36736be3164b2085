/*
 * Runs a shop screen with a card area, split into shop-card and my-card tabs, and an item area
 * filtered by a service code. Awake restarts background music if a looping source has stopped,
 * caches the NGUI panels and grids, sizes the layout and shows the shop-card tab. Start reads a
 * load mode from ValueManager, switches to card mode (1) or item mode (2) and requests user info;
 * on success this fills the header and then loads the list for the current mode. LoadData removes
 * old rows by tag and hands new data to a grid through SendMessage("SetDataForItems"), and the
 * isShow flags decide which grids get refilled. Buying a card goes through a confirm popup whose
 * OK message starts BuyCard, which then reloads user info.
 */
using UnityEngine;
using System;
using System.Collections;

public class ShopDetailController : MonoBehaviour
{

	/// <summary>
	/// Static, so other scripts can read it. setData fills it from the server, and OpenCollection
	/// and the level-up branch test it.
	/// </summary>
	public static int member_level;
	/// <summary>
	/// Subtracted from the scaled screen width in Resize to get the width of the card and item
	/// backgrounds.
	/// </summary>
	private float fListBackgroundMarginWidth = 30f;
	public Camera _camera;
	public UISprite questionBG;
	public UILabel qLabel01;
	public UILabel qLabel02;
	public GameObject BtnGroup;
	public GameObject CollectionBtn;
	public UISprite CardBG;
	public GameObject cardScrollBar;
	public UISprite ItemBG;
	public GameObject itemScrollBar;
	public GameObject prefs;
	public UILabel titleLabel;
	public UILabel word;
	public UISprite LevelGuage;
	/// <summary>
	/// CheckPointToBuy parses a button's name as an index into this array. A button named "2" buys
	/// "C", and any name outside 0 to 25 throws.
	/// </summary>
	private string[] arrAlphabet = new string[]{ "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };
	public UIButton SelectButton;
	public GameObject HideButton;
	public GameObject grayLayer;
	public GameObject menu;
	public GameObject menuWindow;
	public GameObject RadioRoot;
	public UISprite cardBtnSprite;
	public UISprite itemBtnSprite;
	private UITexture texture;
 
	public GameObject _shopCardButton;
	public GameObject _myCardButton;

	private GameObject CardContens;
	private GameObject ItemContens;
 
	private Transform rootPanelTransform;
	private UIScrollView ShopCardDraggablePanel;
	private UIPanel ShopCardScrollPanel; 
	private UIGrid ShopCardGrid;
	private UIScrollView MyCardDraggablePanel;
	private UIPanel MyCardScrollPanel; 
	private UIGrid MyCardGrid;
 
	private UIScrollView ItemDraggablePanel;
	private UIPanel ItemScrollPanel; 
	private UIGrid ItemGrid;

	/// <summary>
	/// Stays 0 until cardMode sets 1 or itemMode sets 2. LoadData and LoadUserInfo branch on this
	/// value, and LoadCard and LoadItem return early if it already matches.
	/// </summary>
	private int mode = 0;
 
	private System.Collections.IList itemList;
	private System.Collections.IList myCardList;
	/// <summary>
	/// Level info from the last card-list response. ShowMyCard checks it before refilling the
	/// my-card grid from param.
	/// </summary>
	private System.Collections.Hashtable ht_level_info;
	private string loadmode;
	/// <summary>
	/// Packs [level info, card list] into one object so one SendMessage argument can feed both card
	/// grids.
	/// </summary>
	private object[] param = new  object[2];
 
	/// <summary>
	/// Set again by ShowCardShop and by a successful purchase, and cleared once LoadData has filled
	/// the shop grid.
	/// </summary>
	private bool isShowShopCard = false;
	/// <summary>
	/// ShowMyCard sets this and clears it after filling the my-card grid. While it is false,
	/// ShowCardShop re-lays out the shop grid.
	/// </summary>
	private bool isShowMyCard = false;
	private bool isShowItem = false;

	/// <summary>
	/// Kept as the server's string and parsed only when a card is tapped in CheckPointToBuy.
	/// </summary>
	private string memberPoint;
	private string buyCardname;
	/// <summary>
	/// Sent as "chap_serv_type" with the item request. The filter handlers below overwrite it.
	/// </summary>
	private string service_type = "ALL";
 
	void Awake(){

		// Turns false as soon as one looping source is found stopped. The stored track is then
		// resumed by name, or one of two BGM cues is picked at random if no name was stored.
		bool startBGMETF = true;
		foreach(AudioSource source in SoundManager.Instance.GetComponents<AudioSource>()){

			if(source.loop && !source.isPlaying){
				startBGMETF = false;
				break;
			}
		}

		if(!startBGMETF){

			string strSoundName = PlayerPrefs.GetString("StoredSoundName");
			if(!string.IsNullOrEmpty(strSoundName)){

				AudioSource source = SoundManager.StoredAudioSource[strSoundName] as AudioSource;
				if(source != null){
					source.Play();
				}
			}else{
				SoundManager.PlaySoundRandomly(true, new Sound[]{ Sound.BGM_COM_BC, Sound.BGM_COM_LH });
			}
		}

		string strB2C_YN = PlayerPrefs.GetString("B2C_YN");

		// All three lists start marked as needing a fill.
		isShowShopCard = true;
		isShowMyCard = true;
		isShowItem = true;
		service_type = "ALL";

		// These lookups go by object name, so the named objects must be active in the scene when
		// Awake runs, or the next line throws a null reference.
		rootPanelTransform = GameObject.Find("ShopPanel").transform;

		CardContens = rootPanelTransform.Find("CardContents").gameObject;
		ItemContens = rootPanelTransform.Find("ItemContents").gameObject;
 		ShopCardScrollPanel = GameObject.Find("_ShopCardScrollPanel").GetComponent<UIPanel>();
		ShopCardDraggablePanel = ShopCardScrollPanel.GetComponent<UIScrollView>();
		ShopCardGrid = GameObject.Find("ShopCardGrid").GetComponent<UIGrid>();
		
		MyCardScrollPanel = GameObject.Find("_MyCardScrollPanel").GetComponent<UIPanel>();
		MyCardDraggablePanel = MyCardScrollPanel.GetComponent<UIScrollView>();
		MyCardGrid = GameObject.Find("MyCardGrid").GetComponent<UIGrid>();


		ItemScrollPanel = ItemContens.transform.Find("ItemScrollPanel").GetComponent<UIPanel>();
		ItemDraggablePanel = ItemScrollPanel.GetComponent<UIScrollView>();
		ItemGrid = ItemScrollPanel.transform.Find("ItemGrid").GetComponent<UIGrid>();

		// Resize sets the background sizes that setShopCardGrid later reads for its clip region.
		// ShowCardShop here only switches tab visuals and panels, because isShowMyCard is still
		// true and so the grid layout is skipped.
		Resize();
		ShowCardShop();
	}
 
	private void Resize()
	{
		float aspectRatio = (float)Screen.width / (float)Screen.height;
		float Widthscreen = 0.0f;
		float Heightscreen = 0.0f;
		float ListWidthscreen = 0.0f;
		float ListHeightscreen = 0.0f;
		
       	// Scaled screen width minus the margin. With Screen.width 1280 and orthographicSize 1 this
       	// gives 1250.
       	Widthscreen = Screen.width * _camera.orthographicSize - fListBackgroundMarginWidth;
		Heightscreen = Screen.height * _camera.orthographicSize + 4;

		CardBG.GetComponent<UISprite>().width = (int)Widthscreen;
		CardBG.GetComponent<UISprite>().height = 415;
		
    	cardScrollBar.transform.localPosition = new Vector3( CardBG.GetComponent<UISprite>().width /2f - 22 , 6.6f, -1.0f);
		BtnGroup.transform.localPosition = new Vector3(-CardBG.GetComponent<UISprite>().width /2f  + 126, CardBG.transform.localPosition.y + 16, 1);
		CollectionBtn.transform.localPosition = new Vector3(CardBG.GetComponent<UISprite>().width/2f  + -120, CardBG.transform.localPosition.y + 20, 1);
		
 
		ItemBG.GetComponent<UISprite>().width = (int)Widthscreen;
		ItemBG.GetComponent<UISprite>().height = 571;
		
  		itemScrollBar.transform.localPosition = new Vector3( ItemBG.GetComponent<UISprite>().width /2f - 22 , 175, -1);

		
		questionBG.GetComponent<UISprite>().width = (int)Widthscreen - 30;
		questionBG.GetComponent<UISprite>().height = 87;
		qLabel01.transform.localPosition = new Vector3( -questionBG.GetComponent<UISprite>().width/2 + 90 , -45, -2);
		qLabel02.transform.localPosition = new Vector3( -questionBG.GetComponent<UISprite>().width/2 + 190 , -45, -2);
		qLabel02.width = (int)(questionBG.GetComponent<UISprite>().width - 210);

		ShopCardGrid.transform.localPosition = new Vector3(0,0,0);
		ShopCardGrid.transform.localPosition = new Vector3(-CardBG.GetComponent<UISprite>().width/2.5f + 14, -140, 0);
		//Tablet
		if(aspectRatio <= (4f/3f)){
			ShopCardGrid.cellHeight = 280;

		}

		// Starts from four columns. At 1250 this gives 292.5, which is above 290, so the grid
		// switches to five per line at 1250/5-20 = 230 and moves its origin left. At 994 it gives
		// 228.5 and keeps the configured maxPerLine.
		float cardWidth = Widthscreen/4-20;

		if(cardWidth > 290){
			ShopCardGrid.maxPerLine = 5;
			cardWidth = Widthscreen/5-20;
			ShopCardGrid.transform.localPosition = new Vector3(-CardBG.GetComponent<UISprite>().width/2.5f -5f, -140, 0);
		}

		ShopCardGrid.cellWidth = cardWidth;

		MyCardGrid.transform.localPosition = new Vector3(0,0,0);
		MyCardGrid.transform.localPosition = new Vector3(-CardBG.GetComponent<UISprite>().width/2.5f + 14, -140, 0);
		// The my-card grid keeps the quarter-width cell and does not get the five-column switch.
		MyCardGrid.cellWidth = Widthscreen/4-20;
		if(aspectRatio <= (4f/3f)){
			MyCardGrid.cellHeight = 280;

		}

		ItemGrid.transform.localPosition = new Vector3(0,0,0);
		ItemGrid.transform.localPosition = new Vector3(-ItemBG.GetComponent<UISprite>().width/2.5f - 4, 50, 0);
		//Tablet
		if(aspectRatio <= (4f/3f)){
			ItemGrid.cellHeight = 320;

		}

		float itemWidth = Widthscreen/4-20;

		if(itemWidth > 290){
			ItemGrid.maxPerLine = 5;
			itemWidth = Widthscreen/5-20;
			ItemGrid.transform.localPosition = new Vector3(-ItemBG.GetComponent<UISprite>().width/2.5f - 15, 50, 0);
		}

		ItemGrid.cellWidth = itemWidth;

		// The menu background spans the full scaled screen plus 4, with no margin subtracted.
		ListWidthscreen = Screen.width * _camera.orthographicSize + 4;
		ListHeightscreen = Screen.height * _camera.orthographicSize + 4;

		menu.transform.Find("MenuBG").GetComponent<UISprite>().width = (int)ListWidthscreen;
		menu.transform.Find("MenuBG").GetComponent<UISprite>().height = (int)ListHeightscreen;

		menu.transform.Find("RadioLines").transform.localScale = new Vector3( 1f, 1f, 0);
		menu.transform.Find("RadioLines").GetComponentInChildren<UISprite>().width = (int)ListWidthscreen;
		menu.transform.Find("RadioLines").GetComponentInChildren<UISprite>().height = 1;

		// The radio group is placed relative to the item background's width, so it follows the
		// same screen scaling.
		RadioRoot.transform.localPosition = new Vector3(-ItemBG.GetComponent<UISprite>().width/2.2f, 0, 0);
		
 	}	
	
	/// <summary>
	/// Only "item" picks item mode, and any other non-null value picks card mode. If ValueManager
	/// is absent or gives null, no mode is set and nothing is requested.
	/// </summary>
	void Start () {
 		
		mode = 0;

		if(ValueManager.getInstance != null)
			loadmode = ValueManager.getInstance.strValues;


		if(loadmode != null){
			if(loadmode.Equals("card")){


				cardMode();
				
				// The mode must be set before this starts, because LoadUserInfo picks the
				// follow-up list request from mode.
				StartCoroutine("LoadUserInfo", "tp1090");

			}else if( loadmode.Equals("item")){


				itemMode();
				
				StartCoroutine("LoadUserInfo", "tp1090");

			}else{

				cardMode();
				
				StartCoroutine("LoadUserInfo", "tp1090");

			}

		}

	}
 
	/// <summary>
	/// Hides SelectButton, which is only shown in item mode.
	/// </summary>
	private void cardMode(){

		CardContens.SetActive(true);
		ItemContens.SetActive(false);

		SelectButton.gameObject.SetActive(false);

		cardBtnSprite.spriteName = "menu_card_on";
		itemBtnSprite.spriteName = "menu_item_off";

		mode = 1;

	}

	private void itemMode(){

		isShowItem = true;

		CardContens.SetActive(false);
		ItemContens.SetActive(true);

		SelectButton.gameObject.SetActive(true);

		cardBtnSprite.spriteName = "menu_card_off";
		itemBtnSprite.spriteName = "menu_item_on";

		mode = 2;

	}
	
	/// <summary>
	/// Does nothing when card mode is already active. Otherwise it switches mode and refetches only
	/// if the shop list is flagged for a refill.
	/// </summary>
	private void LoadCard(){
		
		if (mode == 1)
			return;
		
		cardMode();

		if(isShowShopCard)
			StartCoroutine("LoadData", "tp1091");
	
	}
	
	private void LoadItem(){
		
		if(mode == 2)
			return;
		
		// itemMode sets isShowItem to true, so the check below passes and the item request starts
		// every time.
		itemMode();

		if(isShowItem)
			StartCoroutine("LoadData", "tp1110");
 
	}


	/// <summary>
	/// Treats result_code "0000" as success. It fills the header through setData and then waits on
	/// LoadData for the current mode; in mode 0 no list is requested. Other codes show the code and
	/// message, and a transport error shows the system-failure key.
	/// </summary>
	private IEnumerator LoadUserInfo(string jobId){

		WWW www = WWWFactory.create(jobId);
		WWWRetry retry = new WWWRetry(www, jobId, (Hashtable)null);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		
		www = retry.WWW;

		if(string.IsNullOrEmpty(www.error))
		{
			Hashtable hs = JSonUtils.JSONStringToHashtable(www.text);
			
			string result_code =  hs.get("result_code", "").ToString();
			string result_message = hs.get("result_message", "").ToString();
 
			if( result_code.Equals("0000")){

				if(hs != null)
					setData(hs);

				if(mode == 1){
					yield return StartCoroutine("LoadData", "tp1091");
				} else if (mode == 2){
					yield return StartCoroutine("LoadData", "tp1110");
				}
	 		
			} else {
 
				showAlert(result_code + "\n" + result_message);  

			}
		} else showAlert("COM_MSG_SYSTEM_FAILURE");
 	}
	
	/// <summary>
	/// Each filter handler stores the code sent as chap_serv_type and reloads. LoadData branches on
	/// mode and not on jobId, so the code only reaches the server in mode 2.
	/// </summary>
	private void ALL(){

		service_type = "ALL";
		StartCoroutine("LoadData", "tp1110");

	}

	private void VO(){
		
		service_type = "VO";
		StartCoroutine("LoadData", "tp1110");
		
	}

	private void LS(){
		
		service_type = "SP";
		StartCoroutine("LoadData", "tp1110");
		
	}

	private void SENTENCE(){
		
		service_type = "WR";
		StartCoroutine("LoadData", "tp1110");
		
	}

	private void LISTEN(){
		
		service_type = "LI";
		StartCoroutine("LoadData", "tp1110");
		
	}

	private void DICTATION(){
		
		service_type = "DI";
		StartCoroutine("LoadData", "tp1110");
		
	}

	private void SPEEDVOCA(){
		
		service_type = "SVO";
		StartCoroutine("LoadData", "tp1110");
		
	}

	/// <summary>
	/// Shows the loading indicator, destroys the previous rows of the active list by tag, and
	/// requests the data, with the service filter only in item mode. It then waits on
	/// DismissIndicator, which keeps the indicator up for another half second.
	/// </summary>
	private IEnumerator LoadData(string jobId){
		
		StartIndicator();


		WWW www = null;
		
		if(mode == 1){
			destroyShopCard();
			
			www = WWWFactory.create(jobId);
			WWWRetry retry = new WWWRetry(www, jobId, (Hashtable)null);
			yield return StartCoroutine(WWWFactory.isResult(retry));
			
			www = retry.WWW;


		}else if( mode == 2){
			destroy();
	
			System.Collections.Hashtable ht = new System.Collections.Hashtable();
			ht.Add("chap_serv_type", service_type);

			www = WWWFactory.create(jobId, ht);
			WWWRetry retry = new WWWRetry(www, jobId, ht);
			yield return StartCoroutine(WWWFactory.isResult(retry));
			
			www = retry.WWW;
		}
		 
		if(string.IsNullOrEmpty(www.error))
		{
			Hashtable hs = JSonUtils.JSONStringToHashtable(www.text);


			if(mode == 1){

				// A missing "card_list" key gives an empty ArrayList, so param still carries a
				// list.
				myCardList =  hs.getObject("card_list", new System.Collections.ArrayList()) as System.Collections.IList;
				ht_level_info =  hs["level_info"] as Hashtable;
				param[0] = ht_level_info;
				param[1] = myCardList;

				if(isShowShopCard){
				
					ShopCardGrid.SendMessage("SetDataForItems", param);
					setShopCardGrid();

					// Later card loads skip SetDataForItems until ShowCardShop or BuyCard sets the
					// flag again.
					isShowShopCard = false;
				}

			}else if( mode == 2){
 
				itemList =  hs.getObject("list", new System.Collections.ArrayList()) as System.Collections.IList;

				// An empty item list skips the grid update, and because the old rows were already
				// destroyed the item area stays empty.
				if(isShowItem && itemList.Count > 0){
 				
					ItemGrid.SendMessage("SetDataForItems", itemList);
					setItemGrid();
					 
				}

 			}
			
			
		} else showAlert("COM_MSG_SYSTEM_FAILURE");

		yield return StartCoroutine("DismissIndicator");
	}
   

	/// <summary>
	/// Fills the header from the user-info response: level, title, word count, card-progress gauge
	/// and points. It may also show the level-up prefab. int.Parse and float.Parse expect numeric
	/// strings in these fields.
	/// </summary>
	private void setData(System.Collections.Hashtable ht)
	{

		member_level = int.Parse(ht.getObject("member_level", "0").ToString());


		// When the stored language is Arabic, the text is passed through ConvertToArabic before
		// display.
		if(Language.Arabic.ToString().Equals(PlayerPrefs.GetString("Language"))) {

			titleLabel.text = ht.getObject("level_title", "").ToString().ConvertToArabic();
			word.text = ht.getObject("correct_word_t", "").ToString().ConvertToArabic();

		}else{

			titleLabel.text = ht.getObject("level_title", "").ToString();
			word.text = ht.getObject("correct_word_t", "").ToString();
		}

		// DestroyImmediate removes the old digit sprites at once, so the LoadNumber broadcast
		// rebuilds them in the same frame without leftovers.
		GameObject lv = GameObject.Find("_Level").transform.Find("Number").gameObject;
		foreach(UISprite number in lv.GetComponentsInChildren<UISprite>()){
			DestroyImmediate(number);
		}
		lv.BroadcastMessage("LoadNumber" , ht);

		System.Collections.Hashtable cardcount_info = ht.getObject("cardcount_info", new System.Collections.Hashtable()) as System.Collections.Hashtable;
		float ownedcardnum =	float.Parse(cardcount_info.getObject("card_count", "").ToString());
		float allcardnum =		float.Parse(cardcount_info.getObject("level_card_count", "").ToString());
		// Owned cards over all cards at this level. For example, 3 of 12 gives a fillAmount of
		// 0.25.
		float f = ownedcardnum/allcardnum;

		LevelGuage.fillAmount = f;

		memberPoint = ht.getObject("member_point", "0").ToString();

		if(ValueManager.getInstance != null)
			ValueManager.getInstance.memberPointValues = memberPoint;

		GameObject gop = GameObject.Find("_Point").transform.Find("Number").gameObject;
		foreach(UISprite number in gop.GetComponentsInChildren<UISprite>()){
			DestroyImmediate(number);
		}
		gop.BroadcastMessage("LoadNumberWithComma" , ht);


		Hashtable lvup_ht =  ht["level_info"] as Hashtable;

		// Only when level_up_yn is "Y". Levels above 18 get an alert, and levels 19 and below
		// cannot reach both branches since the two tests are complements.
		if(ht.getObject("level_up_yn", "N").ToString().Equals("Y")){

			if(member_level > 18){

				showAlert("SHOP_POPUP_DEF_PREP_NEXTLEVEL");

			}else if(member_level < 19){

				GameObject go = Instantiate(Resources.Load("Prefabs/Levelup")) as GameObject;

				if(lvup_ht != null){

					go.SendMessage("setLevel" , lvup_ht.getObject("member_level", "0").ToString());
					go.SendMessage("setWordLabel" , lvup_ht.getObject("correct_word", "").ToString());

				}
			}
		}
	}

	/// <summary>
	/// repositionNow makes the grid lay itself out on its next update. The clip region is 60
	/// narrower and 60 shorter than the card background.
	/// </summary>
	private void setShopCardGrid(){

		ShopCardGrid.repositionNow = true;
		ShopCardDraggablePanel.ResetPosition(); 
		
		ShopCardScrollPanel.transform.localPosition = new Vector3(0,0,0);
		
		ShopCardScrollPanel.baseClipRegion = new Vector4(0, -164.1f, CardBG.GetComponent<UISprite>().width - 60, CardBG.GetComponent<UISprite>().height - 60);
		
		//Panel hides clipping target & panel updates on LateUpdate so it needs to be called directly
		ShopCardScrollPanel.Refresh();
 	}

	private void setMyCardGrid(){

		MyCardGrid.repositionNow = true;
		MyCardDraggablePanel.ResetPosition(); 
		
		MyCardScrollPanel.transform.localPosition = new Vector3(0,0,0);
		
		MyCardScrollPanel.baseClipRegion = new Vector4(0, -205.4f, CardBG.GetComponent<UISprite>().width , CardBG.GetComponent<UISprite>().height - 60);
		
		//Panel hides clipping target & panel updates on LateUpdate so it needs to be called directly
		MyCardScrollPanel.Refresh();
 	}

	private void setItemGrid(){

		ItemGrid.repositionNow = true;
		ItemDraggablePanel.ResetPosition();

		ItemScrollPanel.transform.localPosition = new Vector3(0,23,0);

		ItemScrollPanel.baseClipRegion = new Vector4(0, -88.14f, ItemBG.GetComponent<UISprite>().width - 60, ItemBG.GetComponent<UISprite>().height - 75);

		//Panel hides clipping target & panel updates on LateUpdate so it needs to be called directly
		ItemScrollPanel.Refresh();
 
	}

	
	/// <summary>
	/// The tapped button's name is the card index. Zero or empty points play the error sound and
	/// alert. Positive points open a confirm popup naming the letter; for example "0" with points
	/// "150" offers "A". The letter is stored in ValueManager even when the purchase is refused.
	/// </summary>
	private void CheckPointToBuy(GameObject go){
		
		int tag = Int32.Parse(go.name);
		int point = memberPoint == ""| memberPoint == null  ? 0	 :Int32.Parse(memberPoint);
		
		string resource = "";
		
		if(memberPoint != null){
			
			if(memberPoint.Equals("") || point == 0){
				
				SoundManager.PlaySound(Sound.EFF_ERR);

				resource = Localization.Get("SHOP_POPUP_DEF_NOT_ENOUGH_POINTS", true);
				showAlert(resource);
 				
			}
			
			if(point > 0){
				
				buyCardname = arrAlphabet[tag].ToString();

				resource = Localization.Get("SHOP_POPUP_DEF_BUY_CARD", true);
				showLocalizeSelectWindow(resource , "OK" , "'" + buyCardname + "'");
			}

			setShopCardGrid();
		}
		
		if(ValueManager.getInstance != null ){
			ValueManager.getInstance.strValues =  arrAlphabet[tag];
		}
 
 	}

	/// <summary>
	/// Hands the tapped row's Hashtable to ValueManager for the item-detail screen, using the
	/// button name as the index into itemList.
	/// </summary>
	private void sendItemIndexToItemDetail(GameObject go){
		
		int tag = Int32.Parse(go.name);
		
		if(itemList != null ){

			System.Collections.Hashtable context_listHt = (System.Collections.Hashtable)itemList[tag];

			if(ValueManager.getInstance != null )
				ValueManager.getInstance.shopHashValues = context_listHt;

		}
 
 	}


	//	시장 탭버튼 클릭
 	private void ShowCardShop(){

		// Re-lays out the shop grid only when isShowMyCard is false, which happens after the
		// my-card tab has been filled. So switching back from that tab refreshes the clip region.
		isShowShopCard = true;
		_shopCardButton.transform.Find("Background").GetComponent<UISprite>().spriteName = "tab_sharp_on";
		_shopCardButton.transform.Find("Label").GetComponent<UILabel>().effectColor = Color.grey;


		_myCardButton.transform.Find("Background").GetComponent<UISprite>().spriteName = "tab_sharp_off";
		_myCardButton.transform.Find("Label").GetComponent<UILabel>().effectColor = Color.black;


		ShopCardScrollPanel.gameObject.SetActive(true);
		MyCardScrollPanel.gameObject.SetActive(false);
 
 
		if(!isShowMyCard)
			setShopCardGrid();


	}

	private void ShowMyCard(){
		
		// Because the flag is set just before it is tested, the rebuild below runs on every call
		// to ShowMyCard.
		isShowMyCard = true;
		_myCardButton.transform.Find("Background").GetComponent<UISprite>().spriteName = "tab_sharp_on";
		_myCardButton.transform.Find("Label").GetComponent<UILabel>().effectColor = Color.grey;
		
		
		_shopCardButton.transform.Find("Background").GetComponent<UISprite>().spriteName = "tab_sharp_off";
		_shopCardButton.transform.Find("Label").GetComponent<UILabel>().effectColor = Color.black;
		
		
		ShopCardScrollPanel.gameObject.SetActive(false);
		MyCardScrollPanel.gameObject.SetActive(true);
		
		
		if(isShowMyCard){
	 		
			destroyShopMyCard();

			// Without level info from an earlier card load, old rows are still destroyed but
			// nothing is refilled.
			if(ht_level_info != null)
				MyCardGrid.SendMessage("SetDataForItems", param);
	 		
			setMyCardGrid();
			
			isShowMyCard = false;
		}
		
 
	}

	/// <summary>
	/// Callers pass both localization keys and server text as msg, and the alert window shows it as
	/// its label.
	/// </summary>
	private void showAlert( string msg ){

		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController",
			"Set_Label", msg
			));
	}
	
	private void showLocalizeAlert( string msg, string replaceMsg){
		
		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController",
			"Set_Label", msg, 
			"Replace_Label", replaceMsg
			));
	}
	
	/// <summary>
	/// The popup sends "OK" or "cancel" to this gameObject, which reach the OK and cancel methods
	/// below.
	/// </summary>
	private void showLocalizeSelectWindow( string msg, string delegateMsg, string replaceMsg){
		
		PopupManager.SelectWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/SelectWindowController",
			"Event_OK_Target", gameObject, 
			"Event_OK_Message", delegateMsg, 
			"Event_Cancel_Target", gameObject, 
			"Event_Cancel_Message", "cancel",
			"Replace_Label", replaceMsg, 
			"Set_Label", msg
		));
	}

	/// <summary>
	/// Confirm callback from the buy popup. It buys the card named in buyCardname.
	/// </summary>
	void OK(){
 
 		
		StartCoroutine("BuyCard");
 
	}
	
	void cancel(){
		
		
	}
	
	/// <summary>
	/// Sends buyCardname as card_char. On "0000" it plays the cash sound, marks the shop list for
	/// refill, and shows either the level-up prefab or a bought-card popup. It adds a wrong-card
	/// alert when correct_yn is "N", then reloads user info, which in card mode reloads the shop
	/// list. On failure the indicator is dismissed before the alert.
	/// </summary>
	private IEnumerator BuyCard()
	{
		StartIndicator();
		
		string result_message = "";

		System.Collections.Hashtable prms = new System.Collections.Hashtable { {"card_char", buyCardname} };
		
		WWW www = WWWFactory.create("tp1093", prms);
		WWWRetry retry = new WWWRetry(www, "tp1093", prms);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		
		www = retry.WWW;
		
		
		if(string.IsNullOrEmpty(www.error))
		{
			Hashtable hs = JSonUtils.JSONStringToHashtable(www.text);
 			result_message = hs["result_message"].ToString();

			string result_code =  hs["result_code"].ToString();
			
			Hashtable ht =  hs["level_info"] as Hashtable;
			
			string correct_yn  = ""; 
			
			if( result_code.Equals("0000")){
				
				string level = hs.getObject("level_up_yn", "N").ToString();
				correct_yn  = hs.getObject("correct_yn", "N").ToString();

 				SoundManager.PlaySound(Sound.EFF_SHP_CASH);
				isShowShopCard = true;
 				
				if( level.Equals("Y")){
 	
					GameObject go = Instantiate(Resources.Load("Prefabs/Levelup")) as GameObject;
					
					if(ht != null){
						
						go.SendMessage("setLevel" , ht.getObject("member_level", "0").ToString());
						go.SendMessage("setWordLabel" , ht.getObject("correct_word", "").ToString());
					}
					
				}else{

					string resource = Localization.Get("SHOP_POPUP_DEF_BOUGHT_CARD", true);
					showLocalizeAlert(resource, "'" + buyCardname + "'");
				}
				
				if(correct_yn.Equals("N")){
					
					SoundManager.PlaySound(Sound.EFF_ERR);
					showAlert("SHOP_POPUP_DEF_WRONG_CARD");
				}
				
				// The indicator goes away before the reload, and LoadData starts its own indicator
				// for the list request.
				yield return StartCoroutine("DismissIndicator");
				yield return StartCoroutine("LoadUserInfo", "tp1090");
				
				
			} else {

				SoundManager.PlaySound(Sound.EFF_ERR);
				yield return StartCoroutine("DismissIndicator");
				showAlert(result_message);
 
 			}
		} else {
			yield return StartCoroutine("DismissIndicator");
			showAlert("COM_MSG_SYSTEM_FAILURE");
		}
 	}

	
	/// <summary>
	/// Level 1 members only get an alert. Otherwise a collection prefab is created and renamed so
	/// it can be found by name.
	/// </summary>
	private void OpenCollection(){

		if(member_level == 1){

			showAlert("SHOP_POPUP_DEF_LEVELUP_USE");

			return;
		}
		
		GameObject go = Instantiate(Resources.Load("Prefabs/ShopCollection")) as GameObject;
		go.name = "ShopCollection";
		
	}
	
	/// <summary>
	/// Each list's rows carry their own tag, so clearing one list leaves the others alone.
	/// </summary>
	private void destroy(){
		
		GameObject[] gos = GameObject.FindGameObjectsWithTag ("ShopItems");
		foreach(GameObject go in gos){
			DestroyImmediate(go);
		}
	}
	
	private void destroyShopCard(){
		
		GameObject[] gos = GameObject.FindGameObjectsWithTag ("Shopcarditems");
		foreach(GameObject go in gos){
			DestroyImmediate(go);
		}
	}
	
	private void destroyShopMyCard(){
		
		GameObject[] gos = GameObject.FindGameObjectsWithTag ("Shopmycarditems");
		foreach(GameObject go in gos){
			DestroyImmediate(go);
		}
	}
	
	//  로딩
	private void StartIndicator(){

        LoadingManager.IndicatorStart(LoadingManager.Hash(
			"Controller_Name", "Prefabs/LoadingIndicatorController"
		));
		
	}
	
	/// <summary>
	/// Callers yield on this coroutine, so whatever follows waits out the half-second delay before
	/// the indicator stops.
	/// </summary>
	IEnumerator DismissIndicator() {
		
		yield return new WaitForSeconds( .5f );
    	LoadingManager.IndicatorStop();
	}


	private void ShowMenu(){

		// Caches the texture that HideMenu reads, so ShowMenu must have run before HideMenu is
		// called.
		texture = grayLayer.GetComponent<UITexture>() as UITexture;
		Color color = texture.color;
		color.a = 0.8f;


		grayLayer.transform.localPosition = new Vector3(0,0,-2.6f);
		TweenColor.Begin(grayLayer, 0.15f, color);

		HideButton.gameObject.SetActive(true);
		// Slides the menu up to y 210 over 0.15 seconds, while HideMenu sends it back down to
		// -560.
		TweenPosition.Begin(menu, 0.15f, new Vector3(0, 210, -5));
 
		menuWindow.transform.localPosition = new Vector3(0, 0, -1);
 
	}

	private void HideMenu(){

		grayLayer.transform.localPosition = new Vector3(0,0,0);
		Color color = texture.color;
		color.a = 0f;
		TweenColor.Begin(grayLayer, 0.15f, color);

		HideButton.gameObject.SetActive(false);
		TweenPosition.Begin(menu, 0.15f, new Vector3(0, -560, 0));
 
		menuWindow.transform.localPosition = new Vector3(0,0,0);
	}
}
