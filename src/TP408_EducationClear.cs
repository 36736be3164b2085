/*
 * Builds the study-completion screen from a server response and lets the user scroll the study
 * buttons and start a battle. Awake plays a sound, starts initSceneData and then calls
 * settingButton. initSceneData reads the goods code, chapter code and study kind from ValueManager
 * and requests "tp4080". On result "0000", SetDataForItems fills the screen: it sets the book
 * badge, broadcasts the data to child objects and enables each study button. It then orders the
 * panels so completed studies come first, and setStarCount animates the stars. leftStudyButton and
 * rightStudyButton slide the list from the position that sendPosition records, and
 * FriendSelectStart sends "tp1053" before calling the battle socket.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 학습완료 화면 controller
/// 
/// Date: 2013-12-20
/// </summary>
public class TP408_EducationClear : MonoBehaviour
{
	// 학습완료 화면 좌상단 점수별벌 prefab
	public GameObject StarCount;
    public UISprite books;
    /// <summary>
    /// Holds the whole tp4080 response once it succeeds; SetDataForItems and BookSelectStudyStart
    /// read keys from it, and it stays an empty table until then.
    /// </summary>
    Hashtable detailData = new Hashtable();

	CommonFunction _commonfunction = new CommonFunction();						// function Class

    string[] booksNames = { "library_list_book_label_recommend", "library_list_book_label_finish", "library_list_book_label_sample" };
	
	// 학습상세 각 아이콘 상위객체 > 하위 객체에 접근하기 위한 경로 저장
    GameObject BookEduList;
	
	// 챕터코드 (보내기용)
	string sel_chapter_code;
	
	// 점수별 움직임
	float fXposition;
	/// <summary>
	/// Star objects made by StarScore and destroyed by DeleteList; it stays null until Start runs.
	/// </summary>
	ArrayList arrItem;
	int iStarLoopCount;
	int iTotalStarCount;
	GameObject ParentPanel;
    GameObject Stars;

	public GameObject RankingList;
	/// <summary>
	/// The response's "list" array, which is forwarded unchanged to RankingList in setStarCount.
	/// </summary>
	ArrayList rankDataHolder;

    #region 학습 버튼 위치 조정에 필요한 변수들
    /// <summary>
    /// Display order of panels: the value at position k is the panelArr index shown k-th. It starts
    /// as the identity order, and swapArray rewrites it as completed studies are found.
    /// </summary>
    private int[] study_btn_array = new int[] { 0, 1, 2, 3, 4, 5 };
    GameObject studyBtn01;
    GameObject studyBtn02;
    GameObject studyBtn03;
    GameObject studyBtn04;
    GameObject studyBtn05;
    GameObject studyBtn06;
    private UIPanel[] panelArr;
    ArrayList panelList = new ArrayList();
    #endregion

	private string friend_member_no = "";
	
    float study_button_pos_x;
    float study_button_pos_y;

    float default_pos_x;
    float max_pos_x;

    /// <summary>
    /// Scroll step of the study list, kept between 0 and 2 by the left and right handlers.
    /// </summary>
    int button_index;
	
	#region 함수
	
	#region Standard

	// Awake is called when the script instance is being loaded.
	void Awake()
	{		
		//2016.7.30. Start()-> Awake()로 이동
		getDataStart();
		// Runs after the request coroutine starts, so panelArr is filled while the response is
		// awaited and is ready for RepositionButton.
		settingButton();
	}

	// Use this for initialization
	void Start () {
		// batch geometry를 위해서 bg sound에 background music을 붙임
		CommonFunction.BGMPlayStart();
		// Created here, after Awake, so it exists before StarScore adds stars once the response
		// arrives.
		arrItem = new ArrayList();
	}
	#endregion

    #region 최초 학습 버튼 위치 단말 비율 맞추기
    private void settingButton()
    {
        BookEduList = GameObject.Find("ServiceClearBookEduList");
        // The true argument includes inactive panels. RepositionButton indexes this array with the
        // values 0 to 5, so it needs at least six panels.
        panelArr = BookEduList.GetComponentsInChildren<UIPanel>(true);

        studyBtn01 = BookEduList.transform.Find("TP300_btn_voca").gameObject;
        studyBtn02 = BookEduList.transform.Find("TP300_btn_svoca").gameObject;
        studyBtn03 = BookEduList.transform.Find("TP300_btn_gram").gameObject;
        studyBtn04 = BookEduList.transform.Find("TP300_btn_speak").gameObject;
        studyBtn05 = BookEduList.transform.Find("TP300_btn_lc").gameObject;
        studyBtn06 = BookEduList.transform.Find("TP300_btn_dic").gameObject;
    }
    #endregion
    #region Service http Interface

    private void getDataStart()
    {
        SoundManager.PlaySound(Sound.EFF_STU_CLR_COR);
        StartCoroutine("initSceneData");
        
    }

    IEnumerator initSceneData()
    {
        StartCoroutine("StartIndicator");
        string goods_code = "";
        string chap_serv_type = "";
        if(ValueManager.getInstance != null) {
            // A missing key makes the Hashtable indexer return null, and ToString then throws.
            goods_code = ValueManager.getInstance.hashValue["goods_code"].ToString();
            sel_chapter_code = ValueManager.getInstance.hashValue["chapter_code"].ToString();
            chap_serv_type = _commonfunction.SelStudyKind(ValueManager.getInstance.hashValue["study_kind"].ToString());
        }
            
        Hashtable sendHash = new Hashtable();
        sendHash.Add("goods_code", goods_code);
        sendHash.Add("chap_serv_type", chap_serv_type);
        WWW www = WWWFactory.create("tp4080",sendHash);
        WWWRetry retry = new WWWRetry(www,"tp4080",sendHash);
        // The retry wrapper may replace the request; after the wait, retry.WWW is the one to read.
        yield return StartCoroutine(WWWFactory.isResult(retry)); 
        www = retry.WWW;

        if (!string.IsNullOrEmpty(www.error))
        {
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
            // The popup is shown first, because the throw ends this coroutine.
            throw new Exception(www.error);
        }

        Hashtable hash = JSonUtils.JSONStringToHashtable(www.text);
        
        // Only result code "0000" counts as success; any other code, including a missing one,
        // shows the failure popup.
        if (hash.getObject("result_code","").Equals("0000")) {
            rankDataHolder = hash.getObject("list", new ArrayList()) as ArrayList;
            SetDataForItems(hash);
        } else {
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
        }
        StartCoroutine("StopIndicator");
    }

    private void NetworkOKPressed()
    {
        if (SceneManager.getInstance() != null)
        {
            SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
        }
    }

    /// <summary>
    /// 학습전체 데이터
    /// </summary>
    /// <param name="list"></param>
    void SetDataForItems(Hashtable list)
    {
        this.detailData = list;
        if(ValueManager.getInstance != null)
            GameObject.Find("txt_title").GetComponent<UILabel>().text = _commonfunction.SelStudyKindName(ValueManager.getInstance.hashValue["study_kind"].ToString());
        else
            GameObject.Find("txt_title").GetComponent<UILabel>().text = _commonfunction.SelStudyKindName("3");

        if (detailData.getObject("complete_yn", "N").ToString() == "Y")
        {
            books.enabled = true;
            books.spriteName = this.booksNames[1];
        }
        else if (detailData.getObject("sample_yn", "N").ToString() == "Y")
        {
            books.enabled = true;
            books.spriteName = this.booksNames[2];
        }
        else if (detailData.getObject("recommend_yn", "N").ToString() == "Y")
        {
            books.enabled = true;
            books.spriteName = this.booksNames[0];
        }
        else
        {
            books.enabled = false;
        }

		// BookCommon.cs Message 호출
        BroadcastMessage("LoadTextureFromFileOrWWW", detailData);
        // Children that implement these message names receive the full response table.
        BroadcastMessage("LoadText", detailData);

		// 학습상세 아이템 상위 객체로 접근
		BookEduList = GameObject.Find("ServiceClearBookEduList");
		UIButton[] ServiceClearBookitems = BookEduList.GetComponentsInChildren<UIButton>(true);
        string[] names = null;
        int currentCount = 0;
        int stackCount = 0;
		for (int i= 0; i<ServiceClearBookitems.Length; i++)
		{
			UISprite[] serviceClearbook = ServiceClearBookitems[i].GetComponentsInChildren<UISprite>(true);

            // The day key is the third '_'-separated part of the button's parent name. For
            // example, a parent named "a_b_voca" gives the key "voca", and the loop then reads
            // "voca_proc" and "voca_yn".
            names = ServiceClearBookitems[i].transform.parent.name.Split('_');
			string day = ((string)(names[2])).ToString();
            // 서비스 학습 진도율
            string[] total_proc = detailData.getObject(day+"_proc", "1/1").ToString().Split('/');
            ServiceClearBookitems[i].transform.parent.Find("txt_count").GetComponent<UILabel>().text =
                detailData.getObject(day + "_proc", "1/1").ToString();
            if (detailData.getObject(day + "_yn", "N").ToString() == "Y")
			{
                ExtensionFunction.EnableButtonSprite(ServiceClearBookitems[i]);

                // Counts as complete only when done equals total and the total is positive: "3/3"
                // is complete, while "2/3" and "0/0" are not. int.Parse throws on non-numeric
                // parts.
                if (int.Parse(total_proc[0].ToString()) == int.Parse(total_proc[1].ToString()) && int.Parse(total_proc[1].ToString()) > 0)
                {
                    serviceClearbook[1].enabled = true;

                    // stackCount is the next front slot. Each completed button is moved into that
                    // slot, so completed studies appear first, in the order they were found.
                    int compare_value = study_btn_array[stackCount];
                    swapArray(compare_value, stackCount, i);

                    stackCount += 1;
                }
                else
                {
                    serviceClearbook[1].enabled = false;
                }

                currentCount += 1;
			}
			else
			{
                ExtensionFunction.DisableButtonSprite(ServiceClearBookitems[i]);
                serviceClearbook[1].enabled = false;
            }
		}
        
        // The stars are drawn and the panels are laid out only after every button state has been
        // set.
        setStarCount();
        RepositionButton();
    }

    /// <summary>
    /// Puts currentIndex at position btnIndex, then sorts every later position in ascending order.
    /// Example from {0,1,2,3,4,5}: swapArray(0,0,2) gives {2,1,0,3,4,5}, and sorting positions 1 to
    /// 5 gives {2,0,1,3,4,5}. A second call, swapArray(0,1,4), then yields {2,4,0,1,3,5}.
    /// </summary>
    private void swapArray(int tempIndex, int btnIndex, int currentIndex)
    {
        study_btn_array[btnIndex] = currentIndex;
        study_btn_array[currentIndex] = tempIndex;

        int compare_value = 0;

        for(int i = btnIndex + 1; i < study_btn_array.Length; i++)
        {
            for(int j= i + 1; j < study_btn_array.Length; j++)
            {
                if (study_btn_array[i] > study_btn_array[j])
                {
                    compare_value = study_btn_array[i];
                    study_btn_array[i] = study_btn_array[j];
                    study_btn_array[j] = compare_value;
                }
            }
        }
    }

    #region 학습 리스트 위치 변경
    /// <summary>
    /// Appends panels in study_btn_array order and places them 130 apart, at x = 0, 130, 260 and so
    /// on. Only the first four stay active.
    /// </summary>
    private void RepositionButton()
    {
        foreach (int index in study_btn_array)
        {
            panelList.Add(panelArr[index]);
        }

        int i = 0;
        float position_x = 0;
        GameObject[] temp = new GameObject[panelArr.Length];

        foreach (UIPanel panel in panelList)
        {
            panel.gameObject.transform.localPosition = new Vector3(position_x, 0, 0);
            position_x += 130;
            temp[i] = panel.gameObject;

            // The fifth and sixth panels begin hidden, and rightStudyButton reveals them one at a
            // time.
            if (i == 4 || i == 5)
            {
                panel.gameObject.SetActive(false);
            }
            else
            {
                panel.gameObject.SetActive(true);
            }

            i += 1;
        }

        // The studyBtn fields now refer to panels in display order, so the scroll handlers toggle
        // panels by their shown position rather than their original name.
        studyBtn01 = temp[0];
        studyBtn02 = temp[1];
        studyBtn03 = temp[2];
        studyBtn04 = temp[3];
        studyBtn05 = temp[4];
        studyBtn06 = temp[5];
    }
    #endregion
    /// <summary>
    /// ChapterListGo
    /// 챕터 리스트로 이동
    /// </summary>
    private void ChapterList()
	{
		// common destroyer로 넘김
		_commonfunction.ChapterListGo();
	}
	
	/// <summary>
	/// BookSelectStudyStart
	/// 학습 상세 화면으로 이동
	/// </summary>
	void BookSelectStudyStart(string targetValue)
	{
        if (ValueManager.getInstance != null) {
            // The text before the first '_' is the study kind. For example, "voca_x" stores "voca"
            // and looks up "voca_chapter_code", which gives "" when that key is absent.
            string targetString = targetValue.Split('_')[0].ToString();
            ValueManager.getInstance.hashValue["study_kind"] = targetString;
            ValueManager.getInstance.hashValues["chapter_code"] = detailData.getObject(targetString + "_chapter_code", "").ToString();
            ValueManager.getInstance.hashValue["sentence_code"] = "";

            CommonFunction.SentenceSelectClick();
        }
	}
	#endregion
	
	#region Up Part - 가변 Star
	/// <summary>
	/// setStarCount 점수 뿌려줌
	/// </summary>
	void setStarCount()
	{	
		// Sends the rank list before the stars are drawn.
		RankingList.SendMessage("SetChapterRank", rankDataHolder);

		ParentPanel = GameObject.Find("TP408_StarCount");
		Stars = Resources.Load("Prefabs/GameScoreStar") as GameObject;
		
		// Clears stars left from an earlier call before new ones are spawned.
		DeleteList();
		
		// Convert.ToInt32 throws a FormatException when the value is not numeric; a missing key
		// gives 0 stars.
		iTotalStarCount = Convert.ToInt32(detailData.getObject("starcount", "0").ToString());
		iStarLoopCount = 0;
		fXposition = 0;
		StartCoroutine("StarScore", iTotalStarCount);
	}
	
	/// <summary>
	/// DeleteList(): 별 초기화
	/// </summary>
    void DeleteList()
    {
        // 갯수별로 삭제.
        if (arrItem != null)
        {
            foreach (object item in arrItem)
            {
                // Only the objects are destroyed; the list keeps its entries, and StarScore
                // appends to it.
                NGUITools.Destroy((GameObject)item);
            }
        }
    }
    
    /// <summary>
    /// StarScore: prefab 갯수별 별 붙이기
    /// </summary>
	IEnumerator StarScore(int iCount)
	{
		int i= 0;
		
		// One star per loop, with 0.15 s between stars. For a star count of 3, the stars land at x
		// = 0, 75 and 150, and the last one appears after about 0.3 s.
		while (i < iCount)
		{
            SoundManager.PlaySound(Sound.EFF_STU_CLR_STR);
            GameObject StarPrefab = (GameObject) Instantiate(Stars);
			StarPrefab.transform.parent = ParentPanel.transform;
			StarPrefab.transform.localScale = new Vector3(Stars.transform.localScale.x,Stars.transform.localScale.y,Stars.transform.localScale.z);
			StarPrefab.transform.localPosition = new Vector3(fXposition,0,0);
			
			// Switches the prefab's sprite name from its "_off" form to its "_on" form.
			StarPrefab.GetComponent<UISprite>().spriteName = StarPrefab.GetComponent<UISprite>().spriteName.Replace("_off", "_on");
			fXposition += 75;
			StarPrefab.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
			// Each star shrinks from twice its size to normal over one second.
			iTween.ScaleFrom(StarPrefab,new Vector3(2f,2f,2f),1f);
			arrItem.Add(StarPrefab);
			yield return new WaitForSeconds(0.15f);
			
			i++;
		}
	}
	#endregion
	
	private void FriendSelectStart( string member_no )
	{
		// An empty member number is ignored, so no request is sent.
		if( member_no == "" )
			return;
		
		friend_member_no = member_no;
		
		GameStartCheck();
	}
	
	private void GameStartCheck()
	{
		CommonFunction _commonfunction = new CommonFunction();
		// Needs a ValueManager instance holding "study_kind" and "goods_code"; both values are
		// stored on ValueManagerBattle before the request is sent.
		ValueManagerBattle.Battle_Service_Type = _commonfunction.SelStudyKindForBattle(ValueManager.getInstance.hashValue["study_kind"].ToString());
		ValueManagerBattle.Battle_Goods_Code	=	ValueManager.getInstance.hashValue["goods_code"].ToString();
		
		Hashtable input = new Hashtable();
		input.Add("battle_goods_code", ValueManagerBattle.Battle_Goods_Code);
		input.Add("battle_chap_serv_type", ValueManagerBattle.Battle_Service_Type);
		StartCoroutine(SendData("tp1053", input));
	}
	
	private IEnumerator SendData(string jobId, Hashtable ht_input)
	{
		WWW www = WWWFactory.create(jobId, ht_input);
		WWWRetry retry = new WWWRetry(www,jobId,ht_input);
		yield return StartCoroutine(WWWFactory.isResult(retry)); 
		www = retry.WWW;
		
		if (!string.IsNullOrEmpty(www.error))
		{
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
            throw new Exception(www.error);
		}
		
		Hashtable ht_result = JSonUtils.JSONStringToHashtable(www.text);

		// Only result "0000" starts the game; any other code shows the popup that returns to the
		// main scene.
		switch (ht_result["result_code"].ToString())
		{						
		case "0000":
			GameStart();
			break;
		default:
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
            break;
		}
	}
	
	
	private void GameStart()
	{
		// The literal "QUICKMATCH" requests a quick match, and any other value is treated as a
		// friend's member number to invite.
		if( "QUICKMATCH".Equals( friend_member_no ) )
		{
			BattleSocketManager.QuickMatch( friend_member_no );
		}
		else
		{
			BattleSocketManager.InviteFriends( friend_member_no );
		}
	}

    /// <summary>
    /// 오른쪽 영역(study buttons)의 배경 사이즈가 변경됬으므로 study buttons의 값도 변경해야한다.
    /// </summary>
    private void sendPosition()
    {
        // Reached through a message from TP408_MultiScreen after it lays out the screen, so the
        // recorded position is the post-layout one. The scroll handlers step from this value.
        study_button_pos_x = BookEduList.transform.localPosition.x;
        study_button_pos_y = BookEduList.transform.localPosition.y;

        default_pos_x = study_button_pos_x;  //1번 버튼(default)
        max_pos_x = study_button_pos_x - 240;  //3번째 버튼
    }

    #region 학습 완료 버튼 이동 함수
    /// <summary>
    /// 좌로 이벤트
    /// </summary>
    private void leftStudyButton()
    {
        //현재 버튼이 가장 처음 버튼이면 아무런 동작도 하지 않음
        if (button_index == 0)
            return;

        // Each step moves the list 130 in total (120 plus 10 in the branch). Going from step 2
        // back to step 0 restores the recorded x.
        study_button_pos_x += 120;

        //3번째 버튼에서 2번째 버튼으로
        if (button_index == 2)
        {   
            studyBtn02.SetActive(true);
            studyBtn06.SetActive(false);

            study_button_pos_x += 10;

            button_index = 1;
        }
        //2번째 버튼에서 1번째 버튼으로
        else if (button_index == 1)
        {
            studyBtn01.SetActive(true);
            studyBtn05.SetActive(false);

            study_button_pos_x += 10;

            button_index = 0;
        }
        
        // Only x changes; y is kept and z is set to -1.
        BookEduList.transform.localPosition = new Vector3(study_button_pos_x, BookEduList.transform.localPosition.y, -1);
    }

    /// <summary>
    /// 우로 이벤트
    /// </summary>
    private void rightStudyButton()
    {
        //현재 버튼이 가장 끝 버튼이면 아무런 동삭도 하지 않음
        if (button_index == 2)
            return;

        // Mirrors leftStudyButton. After two steps, the list sits 260 left of the recorded x, and
        // the fifth and sixth panels have replaced the first and second.
        study_button_pos_x -= 120;

        //1번 버튼에서 2번 버튼으로 갈때
        if (button_index == 0)
        {
            studyBtn01.SetActive(false);
            studyBtn05.SetActive(true);

            button_index = 1;

            study_button_pos_x -= 10;
        }
        //2번 버튼에서 3번 버튼으로 갈때
        else if (button_index == 1)
        {
            studyBtn02.SetActive(false);
            studyBtn06.SetActive(true);

            button_index = 2;

            study_button_pos_x -= 10;
        }

        BookEduList.transform.localPosition = new Vector3(study_button_pos_x, BookEduList.transform.localPosition.y, -1);
    }
    #endregion

    private void StartIndicator()
    {
        LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
    }

    private void StopIndicator()
    {
        LoadingManager.IndicatorStop();
    }

    void OnDestroy()
    {
        // Stops non-looping sounds such as the completion and star effects when the screen is
        // destroyed.
        SoundManager.StopNoLoopingSound();
    }
    #endregion
}
