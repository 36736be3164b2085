/*
 * Runs a friend search and recipient list window. Start sizes the background to the screen, and
 * for the message use types it loads the player's own list with tp2070. A search comes from
 * OnSubmit, Enter in Update, or Search_Friend. Each maps the _search_type label to ALL, NAME or
 * EMAIL, reads the Input label and requests tp2075. LoadData and LoadDataMyFriend store the
 * results in list and arr, then send a page window (start, len) to the grid through
 * SetDataForObject and add a More button when there is more than one page. PrevPage and NextPage
 * move that window. A row action arrives as an index string in SetAction or SetFriendSeq, and a
 * friend request (tp2073) reloads the search when it succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dic = System.Collections.Hashtable;
using Hashtable = System.Collections.Hashtable;

public class SearchWindowController : MonoBehaviour {
	
	public GameObject grayLayer;
	public GameObject searchFriendItem;
	public GameObject messageFriendItem;
	public GameObject NODATA;
	
	public bool showGrayLayer = true;
	public bool grayLayerEvent = true;
	/// <summary>
	/// Multiplier on screen size used when FadeIn scales the gray layer.
	/// </summary>
	public float sizeRatio = 2;
	public float fadeInOutTime = 0.15f;
	public float showAlertWindowTime = 0.1f;
	
	public UIInput searchInput;       		// 검색 입력 텍스트보드드
	public UILabel searchInputLabel;   		// 검색 입력 텍스트

	float fListBackgroundMarginWidth	= 15f;
	
	private UITexture texture;
	
	public Camera OrthroCamera; 			// 카메라 사이즈 조정용.
	public GameObject _BackGround; 	 
	public GameObject _SearchTopBG;			// 검색 팝업 
	public GameObject _SearchBottomBG;		// 검색 팝업 
	public GameObject _ScrollBar;		
	public GameObject _SearchScrollPanel;	// 스크롤 패널
	public GameObject RadioRoot;			// 라디오 버튼 부모 (이미지 있는 쪽)
	public GameObject InputObject;			// 라디오 버튼 부모 (Input 있는 쪽)
	/// <summary>
	/// Starts as "friend". The values "messages" and "message" switch the row prefab, the initial
	/// load and the row action.
	/// </summary>
	string _use_type = "friend";
	/// <summary>
	/// Enter_Search_Friend and Search_Friend call Equals on this value, so it must be non-null
	/// before a search runs. Any value other than the three known labels searches ALL.
	/// </summary>
	public static string _search_type {get;set;} // 사용자가 원하는 입력 방식//작성 후 , 기본 , 이메일 등 
	
	/// <summary>
	/// count is the total number of results. len is the exclusive end index of the current page and
	/// starts at RANGE.
	/// </summary>
	private int count, len = 20;
	private ArrayList arr;
	
	private string search_word;
	private string search_type;
	private UIScrollView draggablePanel;	// 스크롤 패널 있는지 체크하기 위함.
	private UIPanel scrollPanel;
	private UIGrid _uigrid;
	private string member_name;
	private int member_no;
	
	/// <summary>
	/// Reused payload for SetDataForObject, holding the list, start index, end index and total
	/// count.
	/// </summary>
	private object[] param = new object[4];
	
	private const int RANGE = 20;//하드코딩
	
	private int start;
	
	private IList list;
	
	private int curPage;
	private int totPage;
	/// <summary>
	/// Holding Enter would fire the search every frame, so this flag is cleared when a search
	/// starts. It is set again when LoadData finishes or when the input is empty.
	/// </summary>
	private bool isEnterKey = true;
		
	/// <summary>
	/// Both lookups use fixed names. The window needs a SearchScrollPanel object with UIPanel and
	/// UIScrollView, and an SGrid object with UIGrid.
	/// </summary>
	void Awake(){
		scrollPanel			= GameObject.Find("SearchScrollPanel").GetComponent<UIPanel>();
		draggablePanel		= scrollPanel.GetComponent<UIScrollView>();
		_uigrid				= GameObject.Find("SGrid").GetComponent<UIGrid>();
	}
	
	void Resize(){
		
		_BackGround.transform.localPosition = new Vector3(0f,210f,0f);
		// Width is screen width times orthographicSize, minus 15, plus 10. At 720 and size 1 this
		// gives 715. The bottom bar's subtracted margin is negative, so it comes out wider:
		// 720+35.37 truncates to 755.
		_BackGround.GetComponent<UISprite>().width				= (int)(Screen.width * OrthroCamera.orthographicSize 
																			- fListBackgroundMarginWidth + 10f);
		_BackGround.GetComponent<UISprite>().height		= 570;
		_SearchTopBG.GetComponent<UISprite>().width				= (int)(Screen.width * OrthroCamera.orthographicSize 
																			- fListBackgroundMarginWidth);
		_SearchTopBG.GetComponent<UISprite>().height	= 135;
		
		_SearchBottomBG.GetComponent<UISprite>().width		= (int)(Screen.width * OrthroCamera.orthographicSize 
																				- (fListBackgroundMarginWidth -50.37f));
		_SearchBottomBG.GetComponent<UISprite>().height		= 110;
		
		// Places the scroll bar 22 units inside the background's right edge. A width of 715 gives
		// x = 335.5.
		_ScrollBar.transform.localPosition = new Vector3(_BackGround.GetComponent<UISprite>().width/2f - 22f,174.7f,-1f);
		
		_SearchScrollPanel.transform.localPosition = new Vector3(0,-10f,0);
		_SearchScrollPanel.transform.localScale = new Vector3(1f,1f,1f);
		
		// Only screens of 4:3 or narrower reset the radio and input roots to unit scale.
		if(((float)Screen.width/(float)Screen.height) <= (4f/3f)){	// 하단 바에 가려지는 상황 
			RadioRoot.transform.localScale = new Vector3(1f,1f,1f);
			InputObject.transform.localScale = new Vector3(1f,1f,1f);
		}
	}
	
	void Start() {
		Resize();//리사이징
		
		ShowSearchWindow();
		
		if(ValueManager.getInstance != null){
			ValueManager.getInstance.gameObjectValues = messageFriendItem;
		}
		// The message use types show the player's own list at once, without a search.
		if(use_type.Equals("messages") || use_type.Equals("message")){
			StartCoroutine("LoadDataMyFriend","tp2070");
		}
	}
	
	void OnSubmit(){
		Enter_Search_Friend();
	}

	
	
	/* 입력 버튼 누르면 발동*/
	void Enter_Search_Friend(){ //입력 후 돌입 점. 
		
		if(_search_type.Equals("전체")){
			search_type = "ALL";
		}else if (_search_type.Equals("이름")){
			search_type = "NAME";
		}else if(_search_type.Equals("이메일")){
			search_type = "EMAIL";
		}else{
			search_type = "ALL";
		}		
		
		search_word = GameObject.Find("Input").GetComponentInChildren<UILabel>().text.ToString().Trim();
		
		// Keeps only the text before the last '|', so "abc|" becomes "abc".
		if(search_word.Contains("|"))
			search_word = search_word.Substring(0,search_word.LastIndexOf("|"));
		
		// Empty text or the placeholder text counts as no search. It plays the error sound, shows
		// an alert, deselects the input and allows Enter again.
		if(search_word=="" || search_word==Localization.Get("COM_NO_COMMENT", true)){
			SoundManager.PlaySound (Sound.EFF_ERR);
			showAlert("COM_NO_COMMENT");
			searchInput.isSelected = false;
			this.isEnterKey = true;
			return;
		}
		else{
			StartCoroutine("LoadData","tp2075");
		}
	}

	
	/* 입력 버튼 누르면 발동*/
	void Search_Friend(){ //검색 버튼 눌렀을때
		
		// Does the same as Enter_Search_Friend, except that it does not cut the text at '|'.
		if(_search_type.Equals("전체")){
			search_type = "ALL";
		}else if (_search_type.Equals("이름")){
			search_type = "NAME";
		}else if(_search_type.Equals("이메일")){
			search_type = "EMAIL";
		}else{
			search_type = "ALL";
		}		
		search_word = GameObject.Find("Input").GetComponentInChildren<UILabel>().text.ToString().Trim();
		
		if(search_word=="" || search_word==Localization.Get("COM_NO_COMMENT", true)){
			SoundManager.PlaySound (Sound.EFF_ERR);
			showAlert("COM_NO_COMMENT");
			searchInput.isSelected = false;
			this.isEnterKey = true;
			return;
		}
		else{
			StartCoroutine("LoadData","tp2075");
		}
	}
	
	/// <summary>
	/// Requests tp2070 without parameters and resets paging to page 1. It sets the indicator,
	/// results and More button the same way LoadData does.
	/// </summary>
	private IEnumerator LoadDataMyFriend(string jobId){
		StartIndicator();
		this.curPage = 1;
		this.start = 0;
		len = RANGE;
		WWW w = WWWFactory.create(jobId);
		
		WWWRetry wwwRetry = new WWWRetry(w, jobId, (Hashtable)null);
		yield return StartCoroutine(WWWFactory.isResult(wwwRetry));
		w = (WWW)wwwRetry.WWW;
		if (string.IsNullOrEmpty(w.error)){
			Hashtable json = JSonUtils.JSONStringToHashtable(w.text);
			list  = json.getObject("list", new ArrayList()) as IList;	
			
			count = list.Count;
						
			// 45 results give ceil(45/20) = 3 pages.
			this.totPage = Mathf.CeilToInt((float)count/20);//하드코딩
			
			
			arr = new ArrayList();
			for(int i=0;i<this.count;i++){
				arr.Add((Hashtable)list[i]);
			}
			
			if(count <= 0){
				NODATA.SetActive(true);
			}else{
				NODATA.SetActive(false);
				// Fewer results than a page shrink the first window, so 7 results give len 7.
				if(len > count) len = count;
				param[0] = list; param[1] = start; param[2] = len; param[3] = count;
				_uigrid.SendMessage("SetDataForObject",param);
				setGrid();
				if(count > RANGE) AddMoreButton();
			}
		}
		else
		{
			showAlert("COM_MSG_SYSTEM_FAILURE");
		}
		// The indicator is dismissed on success and on failure alike, after the 0.5 second delay
		// in DismissIndicator.
		StartCoroutine("DismissIndicator");
	}
	
	/// <summary>
	/// Sets the row prefab in ValueManager before any rows are built. It then clears old rows and
	/// the More button and resets paging to the first 20 results.
	/// </summary>
	private IEnumerator LoadData (string jobId){
		
		if(ValueManager.getInstance != null){
			if(use_type.Equals("friend")){
				ValueManager.getInstance.gameObjectValues = searchFriendItem;
			}else if(use_type.Equals("messages") || use_type.Equals("message")){
				ValueManager.getInstance.gameObjectValues = messageFriendItem;
			}
		}
		
		StartIndicator();
		destroy();
		this.curPage = 1;
		this.start = 0;
		len = RANGE;
		
		//서버 통신하는 부분///
		Hashtable hash = new Hashtable();
		hash.Add("search_type", search_type);
		hash.Add("search_word", search_word);
		WWW w = WWWFactory.create(jobId, hash);
		
		WWWRetry wwwRetry = new WWWRetry(w, jobId, hash);
		yield return StartCoroutine(WWWFactory.isResult(wwwRetry));
		w = (WWW)wwwRetry.WWW;
		if (string.IsNullOrEmpty(w.error)) {
			Hashtable json = JSonUtils.JSONStringToHashtable(w.text);
			list  = json.getObject("list", new ArrayList()) as IList;	
			
			count = list.Count;
			
			totPage = Mathf.CeilToInt((float)count/20);

			arr = new ArrayList();
			
			for(int i=0;i<this.count;i++){
				arr.Add((Hashtable)list[i]);
			}
			
			
			if(count <= 0){
				NODATA.SetActive(true);
			}else{
				NODATA.SetActive(false);
				if(len > count) len = count;
				param[0] = list; param[1] = start; param[2] = len; param[3] = count;
				_uigrid.SendMessage("SetDataForObject",param);
				setGrid();
				if(count > RANGE) AddMoreButton();
			}
		}
		else
		{
			showAlert("COM_MSG_SYSTEM_FAILURE");
		}
		
		
		// Only friend rows get index labels, and only when the search returned results.
		if(this.use_type.Equals("friend")){
			if(count > 0) setIndex();
		}
		
		StartCoroutine("DismissIndicator");
		// Allows the Enter key to start another search.
		this.isEnterKey = true;
	}
	
	/// <summary>
	/// Encodes the text to UTF-8 bytes and decodes it straight back with the same encoding.
	/// </summary>
	private string getEncodeStr(string strToEncode){
		System.Text.Encoding _asciiCode = System.Text.Encoding.GetEncoding("UTF-8"); 
		byte[] asciiBytes = _asciiCode.GetBytes( strToEncode );
		return _asciiCode.GetString(asciiBytes);
	}
	
	/********Index 셋팅*********/
	private void setIndex(){
		// Each friend row's PlusBtn label gets its absolute position in the results, counting from
		// start. The second page reads 20, 21 and so on.
		GameObject[] searchFriend = GameObject.FindGameObjectsWithTag("searchFriendItem");
		// Rows are labelled in the order they were added under the grid.
		Array.Sort(searchFriend, (a, b) => a.transform.GetSiblingIndex().CompareTo(b.transform.GetSiblingIndex()));
		int idx = this.start;
		foreach(GameObject obj in searchFriend){
			obj.transform.Find("PlusBtn").Find("Label").GetComponent<UILabel>().text = idx.ToString();
			idx++;
		}
	}
	
	/********개별 편지쓰기********/
	private void SetFriendSeq(string idx){
		
		// A null index means the first entry. A non-numeric index makes int.Parse throw.
		int indx;
		if(idx == null) indx = 0;
		else indx = int.Parse(idx);
		
		if(list != null){
			Hashtable hash = (Hashtable)list[indx];
			
			if(ValueManager.getInstance != null) ValueManager.getInstance.letterHashValues = hash;
			
			GameObject writingUI = Instantiate(Resources.Load("Prefabs/_LetterWriteWindow")) as GameObject;
			writingUI.name = "LetterWriteWindow";
			
		}
	}
	
	/*****액션 고르기*****/
	private void SetAction(string idx){
		
		/*****편지쓰기 이면 바로 넘어가기*****/
		if(use_type == "messages"){
			if(ValueManager.getInstance != null) ValueManager.getInstance.letterHashValues = (Hashtable)arr[int.Parse(idx)];
			GameObject writingUI = Instantiate(Resources.Load("Prefabs/_LetterWriteWindow")) as GameObject;
			writingUI.name = "LetterWriteWindow";
			writingUI.transform.localPosition = new Vector3(0,0, -0.5f);
			return;
		}
		
		// Stores the row's name and number for AddData, which sends them as the friend request
		// target and uses the name in the success alert.
		member_name = ((Hashtable)arr[int.Parse(idx)])["member_name"].ToString();
		member_no = int.Parse(((Hashtable)arr[int.Parse(idx)])["member_no"].ToString());
		
		StartCoroutine("AddData","tp2073");
	}
	
	/********친구요청********/
	private IEnumerator AddData (string jobId){
		Hashtable hash = new Hashtable ();
		hash.Add ("target_member_no", member_no);
		WWW w = WWWFactory.create(jobId, hash);
		WWWRetry wwwRetry = new WWWRetry(w, jobId, hash);
		yield return StartCoroutine(WWWFactory.isResult(wwwRetry));
		w = (WWW)wwwRetry.WWW;
		if (string.IsNullOrEmpty(w.error)) {
			showLocalizeAlert(Localization.Get("FRIEND_POPUP_DEF_ADDED_FRIEND", true), member_name);
			StartCoroutine("LoadData", "tp2075");
		}
		else
		{
			showAlert("COM_MSG_SYSTEM_FAILURE");
		}
	}
	
	private void showAlert(string msg){
		PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController","Set_Label", msg) );
	}
	private void showLocalizeAlert(string msg, string replaceMsg){
		PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController","Set_Label", msg,"Replace_Label", replaceMsg) );
		
	}
	
	
	/// <summary>
	/// The clip region is the background size minus 60 on each axis, so a 570-high background gives
	/// 510.
	/// </summary>
	private void setGrid(){
		_uigrid.repositionNow = true;
		draggablePanel.ResetPosition();
		scrollPanel.gameObject.transform.localPosition = new Vector3(0,0,0);
		scrollPanel.baseClipRegion = new Vector4(0, -73, _BackGround.GetComponent<UISprite>().width-60 , 
																_BackGround.GetComponent<UISprite>().height-60);
		
		scrollPanel.Refresh();
	}
	
	/****MORE*버튼 만들기****/
	private void AddMoreButton(){
		GameObject moreBtn = Instantiate(Resources.Load("Prefabs/SearchPaging")) as GameObject; //할당해주고
		moreBtn.transform.parent = _uigrid.transform; //grid안에 넣어주고
		moreBtn.transform.localScale = Vector3.one;	//스케일 잡아주고
		moreBtn.name = "SearchMoreButton";			//이름 지정
		moreBtn.transform.localPosition = new Vector3(0,0,-1);//위치
		
		UnityEngine.Object.DestroyImmediate(moreBtn.GetComponent<UIPanel>());
		
		moreBtn.SendMessage("setCurrentPage",this.curPage.ToString());
		moreBtn.SendMessage("setNextPage",this.totPage.ToString());
	}
	
	//시작 20, 20 
	private void PrevPage(){
		
		if(start > 0){
			destroy();
			curPage--;
			start = start - RANGE;
			
			if(len == count){
				len = start + RANGE;
			}else{
				len = len - RANGE;
			}
			
			if(len < RANGE){
				len = RANGE;
			}
			
			//*****글 리스트*****
			param[0] = list; param[1] = start; param[2] = len; param[3] = count;
			_uigrid.SendMessage("SetDataForObject",param);
			
			//********MORE*버튼 갯수 추가********
			if(count > len) AddMoreButton();

			if(use_type.Equals("friend")){
				setIndex();
			}
			
			setGrid();
			
		}
	}
	
	//시작 20, 40
	//0,20
	private void NextPage(){
	
		if(len < count){
			destroy();
			curPage++;
			start = start + RANGE;
			
			len = len + RANGE;
			
			if(len > count) len = count;
			
			param[0] = list; param[1] = start; param[2] = len; param[3] = count;
			_uigrid.SendMessage("SetDataForObject",param);
			
			// Unlike PrevPage, this adds the More button whenever there is more than one page,
			// even on the last one.
			if(count > RANGE) AddMoreButton();
			
			if(use_type.Equals("friend")){
				setIndex();
			}
			
			setGrid();
			
		}
	}

	/// <summary>
	/// Uses DestroyImmediate because Destroy only takes effect at the end of the frame. With
	/// Destroy, setIndex in the same frame would still find and number the old rows.
	/// </summary>
	private void destroy(){
		GameObject[] friendItems = GameObject.FindGameObjectsWithTag("searchFriendItem");
		
		if(friendItems != null){
			foreach(GameObject obj in friendItems){
				UnityEngine.Object.DestroyImmediate(obj);
			}
		}
		
		GameObject searchMoreButton = GameObject.Find("SearchMoreButton");
		UnityEngine.Object.DestroyImmediate(searchMoreButton);
	}
	
	public string use_type{
		get{return _use_type;}
		set{_use_type = value;}
	}

	#region ::::::: Process Logic :::::::

		private void StartIndicator() {

			LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));

		}
		
		/// <summary>
		/// Waits 0.5 seconds before stopping the loading indicator.
		/// </summary>
		private IEnumerator DismissIndicator() {
		
			yield return new WaitForSeconds (0.5f);
		    LoadingManager.IndicatorStop();
		
		}

	#endregion



	#region ::::::: Private Method :::::::

		/// <summary>
		/// If grayLayerEvent is set, the collider is sized to the layer's current scale, otherwise
		/// the collider is disabled. A shown layer is scaled to the screen times sizeRatio, and its
		/// alpha is tweened to 0.6.
		/// </summary>
		private void FadeIn() {

			BoxCollider _collider = grayLayer.GetComponent<Collider>() as BoxCollider;
			
			if(grayLayerEvent){

				_collider.size = grayLayer.transform.localScale;

			} else {

				_collider.enabled = false;

			}


			
			texture = grayLayer.GetComponent<UITexture>();

			if(!showGrayLayer) {
			
				texture.enabled = false;
			
			} else {
			
				grayLayer.transform.localScale = new Vector3(Screen.width * sizeRatio, Screen.height * sizeRatio, 1f);
			
				Color changeColor 	= texture.color;

				changeColor.a 		= 0.6f;

				TweenColor.Begin(grayLayer, fadeInOutTime, changeColor);
			
			}
		}

		/// <summary>
		/// Reads texture, which only FadeIn assigns, so FadeIn must run first. When the layer is
		/// shown, the object is destroyed only after the fade, through the tween callback.
		/// </summary>
		private void FadeOut() {

			if(showGrayLayer) {

				Color changeColor 			= texture.color;

				changeColor.a				= 0f;

				UITweener tweener			= TweenColor.Begin(grayLayer, fadeInOutTime, changeColor);

				tweener.eventReceiver 		= this.gameObject;

				tweener.callWhenFinished 	= "DestroyRoot";

			} else {

				DestroyRoot();

			}
		}

		private void ShowSearchWindow() {

		}
		
		private void DismissSearchWindow() {

			DestroyRoot();			
		}

		private void DestroyRoot() {

			Destroy(gameObject);

		}

	#endregion



	#region ::::::: Private Method :::::::

		/// <summary>
		/// GetKey stays true while Enter is held, and isEnterKey limits this to one search until
		/// the load finishes.
		/// </summary>
		void Update () {

			if ( (searchInput.isSelected &&
				(Input.GetKey (KeyCode.Return) || Input.GetKey (KeyCode.KeypadEnter) )) &&  isEnterKey == true) {
				this.isEnterKey = false;
				Enter_Search_Friend ();
			}
		}


	#endregion

}
