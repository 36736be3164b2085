/*
 * Drives a two-tab message list of notices and letters: it loads each tab's rows from a server
 * job, hands one page of them to the grid, and pages through them twenty at a time. Tab switches,
 * reloads and page moves share state through fields: list and count hold the last response, start
 * and len bound the current row window, and param carries those four values to the grid's
 * SetDataForObject. The letters tab has an edit mode in which rows show checkboxes and checked
 * rows collect their message_seq in deleteArray. A confirmed delete posts that array and reloads
 * the tab. Rows and the more-button are destroyed before each rebuild, so the tag searches only
 * see the current page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MessageWindowController : MonoBehaviour {

	public UISprite noticeSprite;
	public UISprite letterSprite;
	public GameObject modifyBtn;
	public GameObject searchBtn;
	public GameObject deleteBtn;
	public GameObject allBtn;
	public GameObject finishBtn;
	public GameObject CloseBtn;
	public UIPanel scrollPanel;
	public UIGrid _grid;
	public GameObject NODATA;
	public GameObject noticeItemPrefabs;
	public GameObject letterItemPrefabs;
	
	public UILabel noticeLabel;
	public UILabel letterLabel;
	public GameObject noticeBG;
	public GameObject letterBG;

	public GameObject ListBackGround;
	public GameObject ListScrollBar;
	public Camera CameraOrthroSize;

	/// <summary>
	/// Cached in Awake so setGrid can reset the scroll position without a component lookup.
	/// </summary>
	UIScrollView draggablePanel;
	/// <summary>
	/// 0 means no tab is loaded, 1 is notices and 2 is letters. The tab methods return early when
	/// their mode is already set, and a failed load resets this to 0 so the same tab can be opened
	/// again.
	/// </summary>
	int mode;
	ArrayList totalArray;
	int idx;

	/// <summary>
	/// Set only by EditButtonActive(true) and cleared in LetterMode and CompleteMode. While it is
	/// true, a letter reload puts the fresh rows back into the checkbox layout.
	/// </summary>
	bool editMode;
	/// <summary>
	/// True while rows show checkboxes. While it is true, SetLetterSeq ignores taps and AddArray
	/// may remove unchecked rows from deleteArray.
	/// </summary>
	bool isModifyMode;

	/// <summary>
	/// start is the first row index of the page and len is the end of the window, so page two of 45
	/// rows is start 20 and len 40.
	/// </summary>
	int start;
	int len;
	IList list;
	/// <summary>
	/// Row count of the last successful response; ModifyMode does nothing while it is zero.
	/// </summary>
	int count;

	/// <summary>
	/// One Hashtable holding message_seq for each checked letter; DeleteData posts it as seq_list.
	/// </summary>
	ArrayList deleteArray;
	bool isAllCheck;

	/// <summary>
	/// Page numbers passed to the more-button; totPage is ceil(count / 20), so 45 rows give 3
	/// pages.
	/// </summary>
	int curPage;
	int totPage;

	/// <summary>
	/// Page size. The page counts, the paging math and the more-button checks all assume
	/// twenty rows per page.
	/// </summary>
	const int RANGE = 20;

	void Awake(){
		// scrollPanel must carry a UIScrollView, because setGrid calls ResetPosition on this
		// reference.
		draggablePanel = scrollPanel.GetComponent<UIScrollView>();
	}

	void Start() {
		// 스크롤 범위 셋팅
		float sumWidth = -6;
		float sumHeight = 140;
		// With the offsets below, the background grows 6 units wider and 140 shorter than screen
		// size times orthographic size; for example, a 1000-pixel width at size 1 gives 1006.
		float customCamSizeW = Screen.width * CameraOrthroSize.orthographicSize - sumWidth;
		float customCamSizeH = Screen.height * CameraOrthroSize.orthographicSize - sumHeight;

		ListBackGround.transform.localScale = new Vector3(1, 1, 1);
		ListBackGround.GetComponent<UISprite>().width = (int)customCamSizeW;
		ListBackGround.GetComponent<UISprite>().height = (int)customCamSizeH;

		// Keeps the scrollbar 22 units inside the background's right edge at a fixed height.
		ListScrollBar.transform.localPosition = new Vector3(ListBackGround.GetComponent<UISprite>().width / 2f - 22 , 165, -1);

		mode = 0;

		count = 0;
		curPage = 1;

		editMode = false;
		isModifyMode = false;

		deleteArray = new ArrayList();

		// The notice tab is always the first one loaded.
		NoticeMode();
	}

	void NoticeMode(){
		if (mode == 1) return;

		// Puts the notice row prefab into the shared ValueManager before the grid is filled.
		if (ValueManager.getInstance != null) { ValueManager.getInstance.gameObjectValues = noticeItemPrefabs; }

		isModifyMode = false;

		curPage = 1;
		start = 0;
		len = RANGE;

		noticeSprite.spriteName = "menu_notice_on";
		letterSprite.spriteName = "menu_letter_off";

		mode = 1;

		ButtonActive(false);
		EditButtonActive(false);

		if (!CloseBtn.activeSelf) {
			CloseBtn.SetActive(true);
		}

		// Started by name so the coroutine can be addressed as a string.
		StartCoroutine ("LoadDataForNotice", "tp2000");
	}

	void LetterMode(){
		if (mode == 2) return;

		curPage = 1;

		start = 0;
		len = RANGE;

		noticeSprite.spriteName = "menu_notice_off";
		letterSprite.spriteName = "menu_letter_on";

		mode = 2;

		// Leaving edit state here means the letter load that follows does not reopen the checkbox
		// layout.
		editMode = false;
		isAllCheck = false;

		ButtonActive(true);

		StartCoroutine ("LoadDataForLetter", "tp2020");
	}

	void ButtonActive(bool active){
		modifyBtn.SetActive (active);
		searchBtn.SetActive (active);
	}

	void EditButtonActive(bool active){
		deleteBtn.SetActive (active);
		allBtn.SetActive (active);
		finishBtn.SetActive (active);

		// Only turns edit state on; hiding the buttons does not clear it.
		if(active){
			editMode = true;
		}
	}

	void ModifyMode(){
		// Without rows there is nothing to check, so edit buttons stay hidden.
		if (count <= 0)	return;

		ButtonActive (false);
		EditButtonActive (true);
		CloseBtn.SetActive(false);

		GameObject[] arr = GameObject.FindGameObjectsWithTag("_MessageItem");
		foreach (GameObject obj in arr) {
			// Toggling each row's TweenTransform plays its slide toward the checkbox layout;
			// CompleteMode toggles it again to slide back.
			obj.transform.Find ("Main").GetComponent<TweenTransform> ().Toggle ();
			obj.transform.Find ("Checkbox").gameObject.SetActive (true);
			
			UILabel lb = obj.transform.Find ("Main/Title").GetComponent<UILabel>();
			// Narrows the title by 100 to fit the checkbox. CompleteMode adds the 100 back, so the
			// two calls must come in pairs for widths to stay right.
			lb.width = lb.width - 100;

			// The more-button is hidden during editing and shown again in CompleteMode.
			if(_grid.transform.Find("MoreButton") != null){
				_grid.transform.Find("MoreButton").gameObject.SetActive(false);
			}
		}

		isModifyMode = true;
	}

	void CompleteMode(){
		editMode = false;
		CloseBtn.SetActive(true);

		GameObject[] arr = GameObject.FindGameObjectsWithTag("_MessageItem");

		// Clearing the selection means checkboxes reset below do not leave stale sequence numbers
		// queued for deletion.
		if(deleteArray != null){
			deleteArray.Clear();
		}

		foreach (GameObject obj in arr) {
			obj.transform.Find ("Checkbox").GetComponent<UIToggle>().value = false;
			obj.transform.Find ("Main").GetComponent<TweenTransform> ().Toggle ();
			obj.transform.Find ("Checkbox").gameObject.SetActive (false);

			UILabel lb = obj.transform.Find ("Main/Title").GetComponent<UILabel>();
			lb.width = lb.width + 100;

			if(_grid.transform.Find("MoreButton") != null){
				_grid.transform.Find("MoreButton").gameObject.SetActive(true);
			}
		}
		isModifyMode = false;
	}

	/// <summary>
	/// Opens the delete confirmation only if at least one row is checked; otherwise it shows a
	/// select-first alert. The confirm popup calls back OKPressed or CancelPressed on this object.
	/// </summary>
	void ValidationCheckBox(){
		bool chk = false;
		GameObject[] arr = GameObject.FindGameObjectsWithTag("_MessageItem");
		foreach (GameObject obj in arr) {
			if(obj.transform.Find ("Checkbox").GetComponent<UIToggle>().value){
				showSelectAlert(Localization.Get("MSG_POPUP_DEF_DELETE_MESSAGE", true),"OKPressed","CancelPressed");
				chk = true;
				break;
			}
		}
		
		if(!chk){
			showAlert("MSG_POPUP_DEF_SELECT_MESSAGE");
		}
	}

	/// <summary>
	/// param[0] is the row index in list and param[1] its new checked state. A check appends that
	/// row's message_seq; an uncheck in modify mode removes entries with the same message_seq.
	/// </summary>
	void AddArray(object[] param){
		// 0 index
		// 1 ischecked
		int index = int.Parse (param [0].ToString ());

		if ((bool)param [1]) {
			Hashtable ht = new Hashtable();
			ht.Add("message_seq", ((Hashtable)list[index])["message_seq"].ToString());
			deleteArray.Add (ht);
			
			return;
		}

		if (isModifyMode && deleteArray != null && deleteArray.Count > 0) {
			for (int i = 0; i < deleteArray.Count; i++) {
				if(((Hashtable)deleteArray[i])["message_seq"].ToString().Equals(((Hashtable)list[index])["message_seq"].ToString())){
					deleteArray.RemoveAt(i);
				}
			}
		}
	}
	
	/// <summary>
	/// Number of rows on the current page. With count 45, a middle page (len 40 &lt; 45) gives 20
	/// and the last page (start 40, len 45) gives 45 - 40 = 5; 20 rows or fewer give count.
	/// </summary>
	int getLength(){
		int len = 0;
		
		if (count > RANGE) {
			if(this.len < count){
				len = RANGE;
			} else if(this.len == count){
				len = this.len - start;
			}
			
		} else if (count < RANGE) {
			len = count;
		} else if (count == RANGE) {
			len = count;
		}
		
		return len;
	}

	void AllCheck(){
		GameObject[] arr = GameObject.FindGameObjectsWithTag("_MessageItem");
	
		// Only the first len tagged rows are toggled, matching the number of rows on this page.
		int len = getLength();

		if (!isAllCheck) {
			for(int i = 0; i < len; i++){
				arr[i].transform.Find ("Checkbox").GetComponent<UIToggle>().value = true;
			}
			
			isAllCheck = true;
		}else{
			for(int i = 0; i < len; i++){
				arr[i].transform.Find ("Checkbox").GetComponent<UIToggle>().value = false;
			}

			// Unchecking everything also empties the queued deletions, so the next AllCheck press
			// checks again.
			deleteArray.Clear();

			isAllCheck = false;
		}
	}

	void Delete(){
		bool chk = false;
		GameObject[] arr = GameObject.FindGameObjectsWithTag("_MessageItem");
		foreach (GameObject obj in arr) {
			if(obj.transform.Find ("Checkbox").GetComponent<UIToggle>().value){
				showSelectAlert(Localization.Get("MSG_POPUP_DEF_DELETE_MESSAGE", true),"OKPressed","CancelPressed");
				chk = true;
				break;
			}
		}
		
		if(!chk){
			showAlert("MSG_POPUP_DEF_SELECT_MESSAGE");
		}
	}

	void  ShowSearchPanel() {
        PopupManager.SearchWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/SearchWindowController",
			"use_type", "messages"));
	}
	
	
	/// <summary>
	/// Replaces whatever rows are shown with the first notice page. It updates both tab badges from
	/// tab_info, hides scrolling for four rows or fewer, and adds a more-button when there are more
	/// than 20 rows.
	/// </summary>
	IEnumerator LoadDataForNotice(string jobId){
		StartIndicator();

		// Both kinds of row are destroyed because either tab may have been showing.
		destroyNoticeItem ();
		destroyLetterItem ();

        WWW www = WWWFactory.create(jobId);
		var retry = new WWWRetry(www, jobId);
		// The retry wrapper may replace the request, so the final WWW is read back from it.
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;

        if (string.IsNullOrEmpty(www.error)){
			Hashtable tbl = JSonUtils.JSONStringToHashtable (www.text);

			// A missing list key yields an empty ArrayList, which takes the NODATA branch instead
			// of failing.
			list = ExtensionMethods.getObject(tbl, "list", new ArrayList()) as IList;
			count = list.Count;
			totPage = Mathf.CeilToInt(count / 20f);

			Hashtable hash_countInfo = tbl ["tab_info"] as Hashtable;

			int noticeCount = int.Parse(hash_countInfo["notice_count"].ToString ());
			int letterCount = int.Parse(hash_countInfo["message_count"].ToString ());

			// A count of zero or less hides the badge and blanks its label.
			if(noticeCount <= 0){
				noticeBG.SetActive(false);
				noticeLabel.text = "";
			}else{
				noticeBG.SetActive(true);
				noticeLabel.text = noticeCount.ToString();
			}
			
			if(letterCount <= 0){
				letterBG.SetActive(false);
				letterLabel.text = "";
			}else{
				letterBG.SetActive(true);
				letterLabel.text = letterCount.ToString();
			}

			if (count <= 0) {
				NODATA.SetActive(true);
			} else {
				if (count <= 4) {
					scrollPanel.GetComponent<UIScrollView>().enabled = false;
					ListScrollBar.gameObject.SetActive(false);
				} else {
					scrollPanel.GetComponent<UIScrollView>().enabled = true;
					ListScrollBar.gameObject.SetActive(true);
				}

				NODATA.SetActive(false);

				// Clamps the window end so a short list such as 12 rows renders rows 0 to 12.
				if (this.len > count) {
					this.len = count;
				}

				param[0] = list;
				param[1] = start;
				param[2] = this.len;
				param[3] = count;

                _grid.gameObject.SendMessage ("SetDataForObject", param);
				setGrid();

				if (count > RANGE) {
					AddMoreButton ();
				}
			}
		} else {
			// The alert receives a localization key. Resetting mode lets a tap on the notice tab
			// retry.
			showAlert("COM_MSG_SYSTEM_FAILURE");
			mode = 0;
		}

		setGrid();
		DismissIndicator();
	}

	/// <summary>
	/// Reloads the current letter page, so it is also the refresh after a delete or a delay. The
	/// stored start is kept unless the list shrank below it.
	/// </summary>
	IEnumerator LoadDataForLetter(string jobId){
		StartIndicator();

		destroyNoticeItem ();
		destroyLetterItem ();

		// Puts the letter row prefab into ValueManager before the grid is filled.
		if (ValueManager.getInstance != null) { ValueManager.getInstance.gameObjectValues = letterItemPrefabs; }

		// Sequences checked on the old rows are discarded because those rows are about to be
		// destroyed.
		if(deleteArray != null){
			deleteArray.Clear();
		}

		WWW www = WWWFactory.create(jobId);
		var retry = new WWWRetry(www, jobId);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;

		if (string.IsNullOrEmpty(www.error)){
			Hashtable tbl = JSonUtils.JSONStringToHashtable (www.text);

			list = ExtensionMethods.getObject(tbl, "list", new ArrayList()) as IList;
			count = list.Count;

			totPage = Mathf.CeilToInt(count / 20f);

			// When the current page no longer exists, this moves to the last page. For example,
			// with start 40 and only 38 rows left, totPage is 2, so curPage becomes 2 and start
			// becomes 20. With no rows left, curPage stays 1 and start becomes 0.
			if (start >= count) {
				curPage = Mathf.Max(totPage, 1);
				start = (curPage - 1) * RANGE;
			}
			// Recomputed from start, then clamped to count below, so 38 rows at start 20 end at
			// 38.
			this.len = start + RANGE;

			if (count <= 0) {
				NODATA.SetActive(true);
			} else {
				if (count <= 4) {
					scrollPanel.GetComponent<UIScrollView>().enabled = false;
					ListScrollBar.gameObject.SetActive(false);
				} else {
					scrollPanel.GetComponent<UIScrollView>().enabled = true;
					ListScrollBar.gameObject.SetActive(true);
				}
				
				NODATA.SetActive(false);
				
				if (this.len > count) {
					this.len = count;
				}
				
				param[0] = list;
				param[1] = start;
				param[2] = this.len;
				param[3] = count;

				_grid.gameObject.SendMessage ("SetDataForObject", param);

				setGrid();

				if (count > RANGE) {
					AddMoreButton ();
				}

				// Keeps the checkbox layout after a reload that happened during editing.
				if(editMode){
					ModifyMode();
				}
			}
		} else {
			showAlert("COM_MSG_SYSTEM_FAILURE");
			mode = 0;
		}

		DismissIndicator();
	}

	IEnumerator DeleteData(){
		StartIndicator();
		
		Hashtable tParam = new Hashtable();
		// The posted body carries every queued entry, each holding only message_seq.
		tParam.Add ("seq_list", deleteArray);

		WWW www = WWWFactory.create("tp2031", tParam);
		var retry = new WWWRetry(www, "tp2031", tParam);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;
		
		if (string.IsNullOrEmpty (www.error)) {
			DismissIndicator();
			
			// After a successful delete, the letter list is reloaded so removed rows disappear and
			// the paging is recomputed.
			StartCoroutine ("LoadDataForLetter", "tp2020");
		} else {
			DismissIndicator();
			showAlert("COM_MSG_SYSTEM_FAILURE");
		}
	}

	void SetNoticeSeq(string idx){
        // A null index falls back to row 0.
        int index = idx != null ? int.Parse(idx) : 0;

		if (list != null) {
			string seq = ExtensionMethods.getObject((Hashtable)list[index],"article_seq","").ToString();
				if(!string.IsNullOrEmpty(seq)){
				// NoticeReadWindowController reads this value in its Start, so the value must be
				// stored before the window is instantiated.
				if (ValueManager.getInstance != null) { ValueManager.getInstance.strValues = seq; }
				
				GameObject obj_notice = Instantiate(Resources.Load("Prefabs/_NoticeReadWindow")) as GameObject;
				obj_notice.name = "NoticeReadWindow";
			}
		}
	}

	void SetLetterSeq(string idx){
		// During editing, a tap on a letter toggles its checkbox instead of opening it.
		if (isModifyMode) {
			return;
		}

        int index = idx != null ? int.Parse(idx) : 0;
		
		if (list != null) {
			Hashtable hash = (Hashtable)list[index];

			// The read window gets the whole row Hashtable through ValueManager rather than a
			// single key.
			if (ValueManager.getInstance != null) { ValueManager.getInstance.letterHashValues = hash; }
			
			GameObject obj_letter = Instantiate(Resources.Load("Prefabs/_LetterReadWindow")) as GameObject;
			obj_letter.name = "LetterReadWindow";
		}
	}

	IEnumerator LetterRefresh(){
		// Waits one second before reloading the letter list.
		yield return new WaitForSeconds (1);

		StartCoroutine ("LoadDataForLetter", "tp2020");
	}

	void setGrid(){
		_grid.repositionNow = true;
		draggablePanel.ResetPosition();
		// Puts the panel back at a fixed offset after ResetPosition.
		scrollPanel.GetComponent<UIPanel>().transform.localPosition = new Vector3 (0, -80, 0);
			
		// Clips the list to the background size less 60 on each axis, so rows stay inside the
		// frame.
		scrollPanel.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, 5, ListBackGround.GetComponent<UISprite>().width - 60, ListBackGround.GetComponent<UISprite>().height - 60);
		scrollPanel.Refresh ();
	}

	void showAlert(string msg){
		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController",
			"Set_Label", msg));
	} 	
	
	/// <summary>
	/// The OK and Cancel callbacks are passed as method names to run on this gameObject.
	/// </summary>
	void showSelectAlert(string msg,string okMsg, string canelMsg){
		PopupManager.SelectWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/SelectWindowController",
			"Event_OK_Target", gameObject, "Event_OK_Message", okMsg,
			"Event_Cancel_Target", gameObject, "Event_Cancel_Message", canelMsg,
			"Set_Label", msg));
	}
	
	void OKPressed(){
		StartCoroutine ("DeleteData");
	}
	
	void CancelPressed(){
	}
	
	void StartIndicator(){
		LoadingManager.IndicatorStart(LoadingManager.Hash(
			"Controller_Name", "Prefabs/LoadingIndicatorController"));
	}
	
	void DismissIndicator(){
		LoadingManager.IndicatorStop ();
	}

	/// <summary>
	/// A single four-slot array reused for every SetDataForObject send, holding list, start, len
	/// and count in that order.
	/// </summary>
	object[] param = new object[4];

	void destroyNoticeItem(){

		GameObject[] arr = GameObject.FindGameObjectsWithTag("_NoticeItem");

		foreach (GameObject obj in arr) {
			// DestroyImmediate removes rows at once, so tag searches later in the same frame, such
			// as those in ModifyMode or AllCheck, do not find old rows.
			DestroyImmediate(obj);
		}
		// The more-button is found by the name AddMoreButton gives it.
		DestroyImmediate (GameObject.Find ("MoreButton"));
	}

	void destroyLetterItem(){
		GameObject[] arr = GameObject.FindGameObjectsWithTag("_MessageItem");
		
		foreach (GameObject obj in arr) {
			DestroyImmediate(obj);
		}
		DestroyImmediate (GameObject.Find ("MoreButton"));
	}

	void destroyRoot(){
		Destroy(gameObject);
	}

	/// <summary>
	/// Adds a paging control as the grid's last child and tells it the current and total pages.
	/// </summary>
	void AddMoreButton(){
	GameObject goMoreButton = Instantiate(Resources.Load("Prefabs/MessagePaging")) as GameObject;
	goMoreButton.transform.parent = _grid.transform;
	goMoreButton.transform.localScale = Vector3.one;
	goMoreButton.transform.localPosition = new Vector3 (0, 0, -2f);

	// This name lets the destroy methods and the edit mode methods find the button.
	goMoreButton.name = "MoreButton";
	_grid.Reposition();
	// With its own UIPanel removed, the button's widgets belong to the enclosing scroll panel.
	DestroyImmediate(goMoreButton.GetComponent<UIPanel>());

	goMoreButton.SendMessage("setCurrentPage", curPage.ToString());
	goMoreButton.SendMessage("setNextPage", totPage.ToString());
	}
	
	// 이전
	void PrevPage() {

		// On the first page start is 0, so nothing happens.
		if (this.start > 0) {

			destroyNoticeItem ();
			destroyLetterItem ();

			curPage--;

			start -= RANGE;

			// From a last page clamped to count, the end goes back to start + 20; for example,
			// start 40 and len 45 become start 20 and len 40.
			if (this.len == count) {
				this.len = start + RANGE;
			} else {
				this.len -= RANGE;
			}
			
			// Never lets the window end fall below one full page.
			if (this.len < RANGE) {
				this.len = RANGE;
			}
			
			param[0] = list;
			param[1] = this.start;
			param[2] = this.len;
			param[3] = count;

			_grid.gameObject.SendMessage ("SetDataForObject", param);

			if (count > this.len) {
				AddMoreButton ();
			}

			setGrid();
		}
	}
	
	// 다음
	void NextPage() {

		// Moves forward only while rows remain beyond len. For 45 rows, page 2 is start 20 and len
		// 40, and page 3 is start 40 and len 60, clamped to 45.
		if (this.len < count) {

			destroyNoticeItem ();
			destroyLetterItem ();

			curPage++;

			start += RANGE;
			this.len += RANGE;
			
			if (this.len > count) {
				this.len = count;
			}

			param[0] = list;
			param[1] = this.start;
			param[2] = this.len;
			param[3] = count;

			_grid.gameObject.SendMessage ("SetDataForObject", param);
			
			// Uses count rather than len, so the last page of a list longer than 20 still gets the
			// paging control.
			if (count > RANGE) {
				AddMoreButton ();
			}
			
			setGrid();
		}

	}
}
