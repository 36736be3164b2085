/*
 * Runs a friend-list screen with three tabs: my friends, new friends and recommended friends. Each
 * tab is fetched from the server by a job id and shown twenty rows per page in an NGUI grid. A tab
 * method sets mode and the paging window, then starts LoadData. LoadData clears the old rows,
 * copies the reply's "list" into totalArray and passes list, start, len and count to the grid
 * through SendMessage("SetDataForObject"). Row buttons carry a row index in their labels, and the
 * add, delete, checkbox, message and profile handlers use that index to look up totalArray. After
 * an add or delete request, the active tab is reloaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MyFriendController : MonoBehaviour
{
	public GameObject prefs;

	public GameObject myBtn;
	public GameObject newBtn;
	public GameObject recomBtn;

	public GameObject countBG;
	public UILabel countLabel;
	public UISprite myBtnSprite;
	public UISprite newBtnSprite;
	public UISprite recommendBtnSprite;


	private GameObject MainWindow;
	private UIScrollView draggablePanel;
	private UIGrid _uigrid;

	private bool isAllCheck;
	private bool isStart;
	/// <summary>
	/// Set to 0 when a load fails, so whichever tab is tapped next passes its early-return check
	/// and reloads.
	/// </summary>
	private int mode; // 1: friend, 2: new friend, 3: recommend friend
	private int count;


	/// <summary>
	/// Rows from the last successful load, indexed by the absolute row number that msgBtnSetIndex
	/// and replaceBtn write into row labels.
	/// </summary>
	private System.Collections.ArrayList totalArray;
	/// <summary>
	/// Holds Hashtables that each contain one target_member_no; AddArray fills it from checkbox
	/// events and DeleteData sends it whole as target_list.
	/// </summary>
	private System.Collections.ArrayList deleteArray;
	/// <summary>
	/// Row index chosen by DeleteOne and read by DeleteOneData once the user confirms.
	/// </summary>
	private int _idx;
	
	
	private const int RANGE = 20;
	/// <summary>
	/// Exclusive end of the visible window start..len, kept at most count; with 45 rows, page 2 is
	/// start 20, len 40.
	/// </summary>
	private int len = 20;
	/// <summary>
	/// Reused argument array of list, start, len and count for the grid's SetDataForObject message.
	/// </summary>
	private object[] param = new object[4];

	public Camera OrthroCamera;
	public GameObject BackGround;

	public GameObject ScrollBar;
	public GameObject ScrollPanel;

	/// <summary>
	/// Absolute index of the first row on the current page, moved in steps of RANGE.
	/// </summary>
	private int start;

	private System.Collections.IList list;
	
	/// <summary>
	/// True while modify mode is on; LoadData puts the screen back into modify mode after a reload
	/// when this is set.
	/// </summary>
	private bool _isCheck;

	private string member_name;
	private int member_no;
	
	
	private float draggableY;
	
	private Hashtable _hashParam;
	
	private GameObject DelBtn;
	private GameObject SelectBtn;
	private GameObject CompleteBtn;
	private GameObject ModifyBtn;
	private GameObject SearchBtn;
	private GameObject CloseBtn;
	
	/// <summary>
	/// One-based page numbers passed to the paging button; totPage is ceil(count / RANGE), so 45
	/// rows give 3 pages.
	/// </summary>
	private int curPage;
	private int totPage;
	
	

	void Awake()
	{
		// A looping source on SoundManager that is not playing counts as stopped background music;
		// with no looping sources at all, the flag stays true and nothing is restarted.
		bool playingSound = true;

		AudioSource[] audios = SoundManager.Instance.GetComponents<AudioSource>();

		foreach (var audio in audios)
		{
			if (audio.loop)
			{
				if (!audio.isPlaying)
				{
					playingSound = false;
				}
			}
		}

		if (!playingSound)
		{
			// Resumes the music named in PlayerPrefs if one is stored, otherwise plays one of the
			// two listed BGM tracks at random.
			string storedAudioName = PlayerPrefs.GetString("StoredSoundName");

			if (!string.IsNullOrEmpty(storedAudioName))
			{
				AudioSource audio = SoundManager.StoredAudioSource[storedAudioName] as AudioSource;

				if (audio != null)
				{
					audio.Play();
				}
			}
			else
			{
				SoundManager.PlaySoundRandomly(true, Sound.BGM_COM_BC , Sound.BGM_COM_LH);
			}
		}


		_hashParam = new Hashtable();
		deleteArray = new System.Collections.ArrayList();
		MainWindow = GameObject.Find("MainWindow");
		draggablePanel = ScrollPanel.GetComponent<UIScrollView>() as UIScrollView;
		_uigrid = GameObject.FindGameObjectWithTag("rootGrid").GetComponent<UIGrid>();
		
		// The modify-mode and normal-mode buttons are cached from ButtonGroup02 so OnModifyMode
		// and CompleteMode can swap them.
		DelBtn = MainWindow.transform.Find("ButtonGroup02").Find("DeleteBtn").gameObject;
		SelectBtn = MainWindow.transform.Find("ButtonGroup02").Find("SelectBtn").gameObject;
		CompleteBtn = MainWindow.transform.Find("ButtonGroup02").Find("CompleteBtn").gameObject;
		ModifyBtn = MainWindow.transform.Find("ButtonGroup02").Find("ModifyBtn").gameObject;
		SearchBtn = MainWindow.transform.Find("ButtonGroup02").Find("SearchBtn").gameObject;
		CloseBtn = MainWindow.transform.Find("ButtonGroup02").Find("CloseBtn").gameObject;		
		
		curPage = 1;
	}

	// Use this for initialization
	void Start()
	{
		float x = -6f;
		float y = 142f;

		// Background size comes from screen size times orthographic size, plus 6 in width and
		// minus 142 in height; with width 1000 and size 1 the sprite is 1006 wide.
		float _x = Screen.width * OrthroCamera.orthographicSize - x;
		float _y = Screen.height * OrthroCamera.orthographicSize - y;

		BackGround.GetComponent<UISprite>().width = (int)_x;
		BackGround.GetComponent<UISprite>().height = (int)_y;
		
		ScrollBar.transform.localPosition = new Vector3(BackGround.GetComponent<UISprite>().width / 2f - 20f, 165f, -1f);
		ScrollPanel.transform.localPosition = new Vector3(0, -85, 0);
		ScrollPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
		// The clip region is 60 smaller than the background in each dimension; setGrid and
		// LoadData reapply the same geometry.
		ScrollPanel.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, 10, BackGround.GetComponent<UISprite>().width - 60, BackGround.GetComponent<UISprite>().height - 60);
		
		// mode starts at 0, so MyFriend passes its early-return check and loads the first tab.
		MyFriend();
	}

	// 전체 리스트 데이터 가져오기
	IEnumerator LoadData(string jobId)
	{
		StartCoroutine("_StartIndicator");
		// Old rows and the paging button are removed before the request, so a failed load leaves
		// the grid empty.
		destroy();

		WWW www = WWWFactory.create(jobId);
		WWWRetry retry = new WWWRetry(www, jobId);

		yield return StartCoroutine(WWWFactory.isResult(retry));
		
		
		www = retry.WWW;

		if (string.IsNullOrEmpty(www.error))
		{
			System.Collections.Hashtable hash = JSonUtils.JSONStringToHashtable(www.text);
			list = hash.getObject("list", new System.Collections.ArrayList()) as IList;
			count = list.Count;
			
			totPage = Mathf.CeilToInt((float)count / (float)RANGE);
			

			// The new-friend badge is shown only when tab_info reports a count above zero.
			string new_friend_count = ((Hashtable)hash.getObject("tab_info", "")).getObject("new_friend_count", "0").ToString();
			if (!new_friend_count.Equals(""))
			{
				if(int.Parse(new_friend_count) > 0)
				{
					countBG.SetActive(true);
					countLabel.text = new_friend_count;
				}else{
					countBG.SetActive(false);
					countLabel.text = "";
				}
			}
			
			// With no rows, NODATA is shown and isStart is not set. On my-friends the user is
			// offered a move to the recommend tab; on the other tabs Modify is hidden.
			if(count <= 0){
				MainWindow.transform.Find("NODATA").gameObject.SetActive(true);
				if(mode == 1){
					showSelectWindow(Localization.Get("FRIEND_POPUP_DEF_NO_FRIEND"), "MoveToRecommend", "CancelPressed");
				}else if(mode == 2 || mode == 3){
					ModifyBtn.SetActive(false);
				}
			}else{
				// Four rows or fewer fit without scrolling, so the scroll view and bar are turned
				// off.
				if(count <= 4){
					ScrollPanel.GetComponent<UIScrollView>().enabled = false;
					ScrollBar.gameObject.SetActive(false);
				}else{
					ScrollPanel.GetComponent<UIScrollView>().enabled = true;
					ScrollBar.gameObject.SetActive(true);
				}
				
				MainWindow.transform.Find("NODATA").gameObject.SetActive(false);

				totalArray = new System.Collections.ArrayList();
				for (int i = 0; i < count; i++)
				{
					totalArray.Add((Hashtable)list[i]);
				}

				// Keeps the window inside the data; with 7 rows len drops from 20 to 7.
				if (len > count)
				{
					len = count;
				}

				param[0] = list;
				param[1] = start;
				param[2] = len;
				param[3] = count;
				_uigrid.SendMessage("SetDataForObject", param);
				setGrid();

				// The paging button appears only when there is more than one page.
				if (count > RANGE)
				{ 
					AddMoreButton();
				}
				
				// On my-friends, rows get their indices and modify mode is restored if it was on;
				// the other tabs get plus buttons instead.
				if(mode == 1){
					msgBtnSetIndex();
					if(_isCheck){
						OnModifyMode();
					}else{
						ModifyBtn.SetActive(true);
						SearchBtn.SetActive(true);
					}
				}else if(mode == 2 || mode == 3){
					ModifyBtn.SetActive(false);
					replaceBtn();
				}
				
				// Until this is set, AddArray ignores checkbox events.
				isStart = true;
			}
		}
		else
		{
			showAlert("COM_MSG_SYSTEM_FAILURE");
			mode = 0;
		}

		StartCoroutine("DismissIndicator");

		// The short wait lets the new rows exist before the grid is repositioned and the panel
		// clipping reset.
		yield return new WaitForSeconds(0.1f);
		_uigrid.repositionNow = true;
		ScrollPanel.GetComponent<UIScrollView>().ResetPosition();
		ScrollPanel.GetComponent<UIPanel>().Refresh();
		ScrollPanel.transform.localPosition = new Vector3(0, -85, 0);
		ScrollPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
		ScrollPanel.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, 10, BackGround.GetComponent<UISprite>().width - 60, BackGround.GetComponent<UISprite>().height - 60);
	}

	/// <summary>
	/// Resets the window to the first page, rows 0..20.
	/// </summary>
	void initForPageCount()
	{
		start = 0;
		len = RANGE; // start(0) + range(20) 
	} 

	// 내친구 목록
	void MyFriend()
	{
		// Tapping the active tab again does nothing; the window is reset before loading so the tab
		// opens on page 1.
		if (mode == 1)
			return;

		initForPageCount();

		mode = 1;
		curPage = 1;

		isAllCheck = false;

		StartCoroutine("LoadData", "tp2070");

		myBtnSprite.spriteName = "menu_my_on";
		newBtnSprite.spriteName = "menu_new_off";
		recommendBtnSprite.spriteName = "menu_recommend_off";
	}

	// 새로운 친구 목록
	void NewFriend()
	{
		if (mode == 2)
			return;

		mode = 2;
		curPage = 1;

		initForPageCount();

		StartCoroutine("LoadData", "tp2071");

		myBtnSprite.spriteName = "menu_my_off";
		newBtnSprite.spriteName = "menu_new_on";
		recommendBtnSprite.spriteName = "menu_recommend_off";
	}

	// 추천 친구 목록
	void RecommendFriend()
	{
		if (mode == 3)
			return;

		mode = 3;
		curPage = 1;
		
		initForPageCount();

		StartCoroutine("LoadData", "tp2072");

		myBtnSprite.spriteName = "menu_my_off";
		newBtnSprite.spriteName = "menu_new_off";
		recommendBtnSprite.spriteName = "menu_recommend_on";
	}

	/// <summary>
	/// Reloads only the my-friends tab and keeps the current start/len window.
	/// </summary>
	void RefreshList()
	{
		if (mode == 1)
		{
			StartCoroutine("LoadData", "tp2070");

			myBtnSprite.spriteName = "menu_my_on";
			newBtnSprite.spriteName = "menu_new_off";
			recommendBtnSprite.spriteName = "menu_recommend_off";
		}
	}

	void msgBtnSetIndex()
	{
		GameObject[] objectes = GameObject.FindGameObjectsWithTag("FriendItem");

		// Numbers items from start in the order FindGameObjectsWithTag returns them; on page 2 the
		// labels read 20, 21 and so on.
		int index = start;
		foreach (GameObject selObj in objectes)
		{
			selObj.transform.Find("MsgBtn").Find("Label").GetComponent<UILabel>().text = index.ToString();
			selObj.transform.Find("Checkbox").Find("Label").GetComponent<UILabel>().text = index.ToString();
			index++;
		}
	}
	
	/// <summary>
	/// New and recommended rows show a plus button carrying the row index and hide the message and
	/// delete buttons.
	/// </summary>
	void replaceBtn(){
		GameObject[] objectes = GameObject.FindGameObjectsWithTag("FriendItem");
		int index = start;
		foreach (GameObject selObj in objectes)
		{
			selObj.transform.Find("PlusBtn").Find("Label").GetComponent<UILabel>().text = index.ToString();
			selObj.transform.Find("PlusBtn").gameObject.SetActive(true);
			selObj.transform.Find("MsgBtn").gameObject.SetActive(false);
			selObj.transform.Find("DelBtn").gameObject.SetActive(false);

			index++;
		}
	}

	void OnModifyMode()
	{
		// With no rows there is nothing to select, so the bars stay unchanged.
		if(count <= 0){
			return;
		}
		
		_isCheck = true;

		myBtn.SetActive(false);
		newBtn.SetActive(false);
		recomBtn.SetActive(false);

		DelBtn.SetActive(true);
		SelectBtn.SetActive(true);
		CompleteBtn.SetActive(true);
		
		ModifyBtn.SetActive(false);
		SearchBtn.SetActive(false);
		CloseBtn.SetActive(false);
		

		// Only the rows on the current page are processed (see getLength), and only when an object
		// named fItem exists.
		int length = getLength();

		int index = start;	

		GameObject[] objectes = GameObject.FindGameObjectsWithTag("FriendItem");

		if (GameObject.Find("fItem") != null)
		{
			for (int i = 0; i < length; i++)
			{
				objectes[i].transform.Find("DelBtn").Find("Label").GetComponent<UILabel>().text = index.ToString();
				index++;
				objectes[i].transform.Find("Checkbox").gameObject.SetActive(true);

				// Slides the user group aside; CompleteMode calls Toggle again to slide it back.
				objectes[i].transform.Find("UserGroup").GetComponent<TweenTransform>().Toggle();
				objectes[i].transform.Find("MsgBtn").gameObject.SetActive(false);
				if (mode == 1)
				{
					objectes[i].transform.Find("PlusBtn").gameObject.SetActive(false);
					objectes[i].transform.Find("DelBtn").gameObject.SetActive(true);
					// The paging button is hidden so the page cannot change while rows are being
					// selected.
					if(_uigrid.transform.Find("MoreButton") != null){
						_uigrid.transform.Find("MoreButton").gameObject.SetActive(false);
					}
				}
			}
		}

		draggablePanel.ResetPosition();
		ScrollPanel.transform.localPosition = new Vector3(0, -85, 0);
		ScrollPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
	}

	/// <summary>
	/// Drops pending deletions, unchecks and hides checkboxes, restores the normal bar, then
	/// reloads my friends with the current window.
	/// </summary>
	void CompleteMode()
	{
		_isCheck = false;

		if (deleteArray != null)
			deleteArray.Clear();			

		myBtn.SetActive(true);
		newBtn.SetActive(true);
		recomBtn.SetActive(true);

		DelBtn.SetActive(false);	
		SelectBtn.SetActive(false);
		CompleteBtn.SetActive(false);

		ModifyBtn.SetActive(true);
		SearchBtn.SetActive(true);
		CloseBtn.SetActive(true);
		

		int length = getLength();


		GameObject[] objectes = GameObject.FindGameObjectsWithTag("FriendItem");

		if (GameObject.Find("fItem") != null)
		{
			for (int i = 0; i < length; i++)
			{
				objectes[i].transform.Find("Checkbox").GetComponent<UIToggle>().value = false;
				objectes[i].transform.Find("Checkbox").gameObject.SetActive(false);

				objectes[i].transform.Find("UserGroup").GetComponent<TweenTransform>().Toggle();
				objectes[i].transform.Find("MsgBtn").gameObject.SetActive(true);
				objectes[i].transform.Find("PlusBtn").gameObject.SetActive(false);
				if (mode == 1)
				{
					objectes[i].transform.Find("DelBtn").gameObject.SetActive(false);
					if(_uigrid.transform.Find("MoreButton") != null){
						_uigrid.transform.Find("MoreButton").gameObject.SetActive(true);
					}
				}
			}
		}
		
		draggablePanel.ResetPosition();
		StartCoroutine("LoadData", "tp2070");
	}

	/// <summary>
	/// Confirms deletion if any checkbox on the page is checked; is_empty turns true once a checked
	/// box is found, otherwise the user is asked to select a friend.
	/// </summary>
	void ValidationCheckBox()
	{
		GameObject[] objectes = GameObject.FindGameObjectsWithTag("FriendItem");

		bool is_empty = false;

		int length = getLength();

		for (int i = 0; i < length; i++)
		{

			if (objectes[i].transform.Find("Checkbox").GetComponent<UIToggle>().value)
			{
				showSelectWindow(Localization.Get("FRIEND_POPUP_DEF_DELETE_FRIEND"), "OKPressed", "CancelPressed");
				is_empty = true;
				break;
			}
		}

		if (!is_empty)
		{
			showAlert("FRIEND_POPUP_DEF_SELECT_FRIEND");			
		}
	}

	/* *
	 * 추가 버튼 클릭시
	 * */
	void AddFriend(string idx)
	{
		// idx is the absolute row index from the plus button label; name and member number are
		// kept in fields for AddData and its alert.
		member_name = ((Hashtable)totalArray[int.Parse(idx)])["member_name"].ToString();
		member_no = int.Parse(((Hashtable)totalArray[int.Parse(idx)])["member_no"].ToString());

		StartCoroutine("AddData", "tp2073");
	}

	IEnumerator AddData(string jobId)
	{
		StartCoroutine("_StartIndicator");

		Hashtable _param = new Hashtable();

		_param.Add("target_member_no", member_no);
		
		WWW www = WWWFactory.create(jobId, _param);
		WWWRetry retry = new WWWRetry(www, jobId, _param);

		yield return StartCoroutine(WWWFactory.isResult(retry));
		
		
		www = retry.WWW;

		if (string.IsNullOrEmpty(www.error))
		{
			// On success, the member name is substituted into the localized alert, then the new or
			// recommended tab is reloaded; on mode 1 no reload follows.
			showLocalizeAlert(Localization.Get("FRIEND_POPUP_DEF_ADDED_FRIEND"), member_name);
			yield return StartCoroutine("DismissIndicator");

			if (mode == 2)
			{
				yield return StartCoroutine("LoadData", "tp2071");	// 새로운 친구
			}
			else if (mode == 3)
			{
				yield return StartCoroutine("LoadData", "tp2072");	// 추천 친구
			}		
		}
		else
		{
			showAlert("COM_MSG_SYSTEM_FAILURE");
			yield return StartCoroutine("DismissIndicator");
		}
	}
	
	/* *
	 * 삭제 버튼 클릭 시
	 * */
	//삭제 시작
	void DeleteOne(string idx)
	{
		// 삭제할 인덱스
		_idx = int.Parse(idx);

		// The popup sends OneDeleteOKPressed on confirm, which starts DeleteOneData with the
		// stored _idx.
		showSelectWindow(Localization.Get("FRIEND_POPUP_DEF_DELETE_FRIEND"), "OneDeleteOKPressed", "CancelPressed");
	}
	
	//확인 체크 새로운 리스트 만들기
	void AddArray(object[] param)
	{
		// param[0] is the row index string and param[1] the checkbox state. Checking adds a new
		// entry; unchecking removes entries whose member number matches as a string.
		if (isStart)
		{
			int idx = int.Parse(param[0].ToString());
			if ((bool)param[1])
			{
				_hashParam = new Hashtable();
				_hashParam.Add("target_member_no", int.Parse(((Hashtable)totalArray[idx])["member_no"].ToString()));
				deleteArray.Add(_hashParam);
			}
			else if(!(bool)param[1] && isStart)
			{
				if (deleteArray != null && deleteArray.Count > 0)
				{
					for (int i = 0; i < deleteArray.Count; i++)
					{
						if (((Hashtable)deleteArray[i])["target_member_no"].ToString().Equals(((Hashtable)totalArray[idx])["member_no"].ToString()))
						{
							deleteArray.RemoveAt(i);
						}
					}
				}
			}
		}
	}
	
	IEnumerator DeleteOneData(string jobId)
	{
		StartCoroutine("_StartIndicator");

		Hashtable _param = new Hashtable();
		Hashtable _hs = new Hashtable();
		System.Collections.ArrayList _ar = new System.Collections.ArrayList();

		// Sends the single member as a one-element target_list with job tp2074, the same job
		// DeleteData uses for several members.
		_hs.Add("target_member_no", int.Parse(((Hashtable)totalArray[_idx])["member_no"].ToString()));
		_ar.Add(_hs);

		_param.Add("target_list", _ar);

		WWW www = WWWFactory.create(jobId, _param);
		WWWRetry retry = new WWWRetry(www, jobId, _param);

		yield return StartCoroutine(WWWFactory.isResult(retry));
		
		
		www = retry.WWW;

		if (string.IsNullOrEmpty(www.error))
		{
			if (deleteArray != null)
				deleteArray.Clear();
		}
		else
		{
			showAlert("COM_MSG_SYSTEM_FAILURE");
		}

		StartCoroutine("DismissIndicator");

		// Reloads the current tab after 0.5 seconds whether or not the request succeeded;
		// my-friends keeps its current page window here.
		if (mode == 1)
		{
			yield return new WaitForSeconds(0.5f);
			StartCoroutine("LoadData", "tp2070");				// 내 친구
		}
		else if (mode == 2)
		{
			yield return new WaitForSeconds(0.5f);
			StartCoroutine("LoadData", "tp2071");				// 새로운 친구
		}
		else if (mode == 3)
		{ 
			yield return new WaitForSeconds(0.5f);
			StartCoroutine("LoadData", "tp2072");				// 추천 친구
		}	
	}

	//삭제 OKClick
	IEnumerator DeleteData(string jobId)
	{
		StartCoroutine("_StartIndicator");

		Hashtable _param = new Hashtable();

		// Sends every entry collected by AddArray in one request.
		_param.Add("target_list", deleteArray);
		
		WWW www = WWWFactory.create(jobId, _param);
		WWWRetry retry = new WWWRetry(www, jobId, _param);


		yield return StartCoroutine(WWWFactory.isResult(retry));

		www = retry.WWW;

		if (string.IsNullOrEmpty(www.error))
		{
			if (deleteArray != null)
				deleteArray.Clear();
		}
		else
		{
			showAlert("COM_MSG_SYSTEM_FAILURE");
		}

		StartCoroutine("DismissIndicator");

		if (mode == 1)
		{
			yield return new WaitForSeconds(0.5f);
			// The first page is reloaded because the deletion can shrink count below the current
			// window.
			initForPageCount();
			curPage = 1;
			StartCoroutine("LoadData", "tp2070");				// 내 친구
		}
		else if (mode == 2)
		{
			yield return new WaitForSeconds(0.5f);
			StartCoroutine("LoadData", "tp2071");				// 새로운 친구
		}
		else if (mode == 3)
		{ 
			yield return new WaitForSeconds(0.5f);
			StartCoroutine("LoadData", "tp2072");				// 추천 친구
		}	
	}

	void SendToMessage(string idx)
	{
		// A null index falls back to row 0. The row is stored in ValueManager before the message
		// window is created.
		int index = idx == null ? 0 : int.Parse(idx);

		Hashtable hash = totalArray[index] as Hashtable;
	
		if (ValueManager.getInstance != null)
		{
			ValueManager.getInstance.letterHashValues = hash;
		}
		
		(Instantiate(Resources.Load("Prefabs/FriendSendMessageWindowController")) as GameObject).name = "FriendSendMessageWindowController";

	}

	void SendToVSMessage(string idx)
	{
		showAlert("Prepare Service...");
	}

	void ShowProfileWindow(string idx)
	{
		(Instantiate(Resources.Load("Prefabs/ProfileWindowController")) as GameObject).name = "ProfileWindowController";

		int index = idx == null ? 0 : int.Parse(idx);
		Hashtable hash = totalArray[index] as Hashtable;

		if (ValueManager.getInstance != null)
		{
			ValueManager.getInstance.letterHashValues = hash;
		}
	}

	//모두 선택
	void AllSelect()
	{
		GameObject[] objectes = GameObject.FindGameObjectsWithTag("FriendItem");
		int length = getLength();

		// Alternates between checking and unchecking every row on the page; unchecking also
		// empties deleteArray.
		if (!isAllCheck)
		{

			for (int i = 0; i < length; i++)
			{
				objectes[i].transform.Find("Checkbox").GetComponent<UIToggle>().value = true;
			}

			isAllCheck = true;
		}
		else
		{
			for (int i = 0; i < length; i++)
			{
				objectes[i].transform.Find("Checkbox").GetComponent<UIToggle>().value = false;
			}

			deleteArray.Clear();
			isAllCheck = false;
		}
	}

	/// <summary>
	/// Asks the grid to reposition and restores the scroll panel to the same position and clip
	/// region used in Start.
	/// </summary>
	void setGrid()
	{
		_uigrid.repositionNow = true;
		draggablePanel.ResetPosition();

		ScrollPanel.transform.localPosition = new Vector3(0, -85, 0);
		ScrollPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
		ScrollPanel.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, 10, BackGround.GetComponent<UISprite>().width - 60, BackGround.GetComponent<UISprite>().height - 60);
		ScrollPanel.GetComponent<UIPanel>().Refresh();
	}

	void showAlert(string msg)
	{
		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController",
			"Set_Label", msg
		));
	}

	void showLocalizeAlert(string msg, string replaceMsg)
	{
		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController",
			"Set_Label", msg,
			"Replace_Label", replaceMsg
		));
	}

	/// <summary>
	/// okMsg and canelMsg are method names sent to this object, such as "OKPressed" or
	/// "CancelPressed".
	/// </summary>
	void showSelectWindow(string msg, string okMsg, string canelMsg)
	{
		PopupManager.SelectWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/SelectWindowController",
			"Event_OK_Target", this.gameObject,
			"Event_OK_Message", okMsg,
			"Event_Cancel_Target", this.gameObject,
			"Event_Cancel_Message", canelMsg,
			"Set_Label", msg
		));
	}

	void ShowSearchPanel()
	{
		PopupManager.SearchWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/SearchWindowController"
		));
	}

	/// <summary>
	/// isStart is cleared so checkbox changes during the reload are not recorded; LoadData sets it
	/// again once rows exist.
	/// </summary>
	void OneDeleteOKPressed()
	{
		StartCoroutine("DeleteOneData", "tp2074");
		isStart = false;
	}
	
	void OKPressed()
	{
		StartCoroutine("DeleteData", "tp2074");
		isStart = false;
	}

	/// <summary>
	/// Empty receiver so the popup's cancel message has a target.
	/// </summary>
	void CancelPressed()
	{
	}

	void MoveToRecommend()
	{
		CompleteMode();
		// The screen leaves modify mode first. The my-friends load that CompleteMode starts is
		// stopped before the recommend list is requested.
		StopCoroutine("LoadData");
		RecommendFriend();
	}

	void StartIndicator()
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash(
			"Controller_Name", "Prefabs/LoadingIndicatorController"
		));
	}

	/// <summary>
	/// Shows the loading indicator, then waits two seconds without further action.
	/// </summary>
	IEnumerator _StartIndicator()
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash(
			"Controller_Name", "Prefabs/LoadingIndicatorController"
		));

		yield return new WaitForSeconds(2.0f);
	}

	/// <summary>
	/// Hides the indicator after a half-second delay.
	/// </summary>
	IEnumerator DismissIndicator()
	{
		yield return new WaitForSeconds(0.5f);

		LoadingManager.IndicatorStop();
	}

	/// <summary>
	/// Runs only when prefs is assigned. DestroyImmediate removes rows and the paging button at
	/// once, so a Find in the same frame, as in AddMoreButton, no longer sees them.
	/// </summary>
	void destroy()
	{
		if (prefs != null)
		{
			foreach(GameObject del in GameObject.FindGameObjectsWithTag("FriendItem"))
			{
				DestroyImmediate(del);
			}
			Transform temp = GameObject.Find("Grid").transform.Find("MoreButton");
			if(null != temp){
				DestroyImmediate(temp.gameObject);
			}
		}
	}

	void DestroyRoot()
	{
		Destroy(this.gameObject);
	}

	/* * *
	 * 팝업창 엘리먼트 처리 
	 * start : 시작 위치
	 * len : 시작 위치 사이즈
	 * 
	 * start=0, len=20
	 * start : 20, len : 20
	 * 
	 * **/

	int getLength()
	{
		// Number of rows on the current page. With 45 rows, page 1 has len 20 < 45, giving 20;
		// page 3 has len 45 == count, giving 45 - 40 = 5. With 15 rows the result is 15, and with
		// 20 rows it is 20.
		int length = 0;
		if (count > RANGE)
		{
			if (len < count)
			{
				length = RANGE;							// 20
			}
			else if (len == count)
			{
				length = len - start;					// 40 - 20 = 20
			}
		}
		else if (count < RANGE)
		{
			length = count;
		}
		else if (count == RANGE)
		{
			length = count;
		}

		return length;
	}

	void AddMoreButton()
	{
		// At most one paging button exists. Removing its own UIPanel leaves its widgets drawn and
		// clipped by the scroll panel; it then receives the current and total page as strings.
		if (GameObject.Find("Grid").transform.Find("MoreButton") == null)
		{
			GameObject ins = Instantiate(Resources.Load("Prefabs/FriendPaging")) as GameObject;
			ins.transform.parent = _uigrid.transform;
			ins.transform.localScale = Vector3.one;
			ins.transform.localPosition = new Vector3(0, 0, -1f);
			ins.name = "MoreButton";
			_uigrid.Reposition();

			DestroyImmediate(ins.GetComponent<UIPanel>());

			ins.SendMessage("setCurrentPage", curPage.ToString());
			ins.SendMessage("setNextPage", totPage.ToString());
		}
	}

	void PrevPage()
	{
		// With 45 rows on page 3 (start 40, len 45), len equals count, so start becomes 20 and len
		// 40. From page 2 (start 20, len 40) the window becomes 0..20. len never drops below
		// RANGE.
		if (start > 0)
		{
			destroy();
			curPage--;

			start -= RANGE;
			
			// 40 == count, len = 40
			if (len == count)
			{
				len = start + RANGE;					
			}
			else
			{
				len -= RANGE;								// -20
			}
			
			if(len < RANGE){
				len=RANGE;
			}
			
			param[0] = list;
			param[1] = start;
			param[2] = len;
			param[3] = count;

			_uigrid.SendMessage("SetDataForObject", param);
			
			if(count > len){
				AddMoreButton();
			}
			
			if(mode == 1){
				msgBtnSetIndex();
			}else{
				replaceBtn();
			}
			setGrid();
		}
	}

	void NextPage()
	{
		// With 45 rows on page 2 (start 20, len 40), the window moves to start 40, len 60, then is
		// clamped to 45.
		if (len < count)
		{
			destroy();
			curPage++;
			start += RANGE;
			len += RANGE;
			
			if (len > count)
			{
				len = count;
			}

			param[0] = list;
			param[1] = start;
			param[2] = len;
			param[3] = count;
			_uigrid.SendMessage("SetDataForObject", param);
			if (count > RANGE)
			{
				AddMoreButton();
			}
			
			if(mode == 1){
				msgBtnSetIndex();
			}else{
				replaceBtn();
			}
			setGrid();
		}
	}
}
