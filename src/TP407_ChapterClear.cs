/*
 * Builds the chapter-clear screen from one server request and handles its navigation. Awake hides
 * the high-score popup, starts the load coroutine and places the popup for the screen's aspect
 * ratio. The coroutine posts the current goods, chapter and study kind, forwards the ranking list,
 * then fills points, study-button states and chapter links. Study panels that are finished move to
 * the front of the row, and the row can be scrolled. Stars, or a ranking-change animation, finish
 * the sequence; prev, next, list and battle-invite messages reuse the saved response and shared
 * ValueManager values.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TP407_ChapterClear : MonoBehaviour {

	public GameObject _HighScore;
	public GameObject RankingList;
    /// <summary>
    /// Ranking rows from the response's "list" entry, or an empty list when the key is missing.
    /// </summary>
    private System.Collections.ArrayList rankDataHolder;
    GameObject BookEduList;

    /// <summary>
    /// Shared helper used for study-kind mapping and scene changes.
    /// </summary>
    CommonFunction _commonfunction = new CommonFunction();
    /// <summary>
    /// Holds the whole parsed response once SetDataForItems runs; later lookups for points, stars,
    /// high score and per-kind chapter codes read from it.
    /// </summary>
    Hashtable detailData = new Hashtable();
    private string prev_chapter_code;
    private string next_chapter_code;
    /// <summary>
    /// Display order of the six study panels, given as indexes into panelArr; SetDataForItems moves
    /// finished kinds to the front before RepositionButton lays the panels out.
    /// </summary>
    int[] study_btn_array = {0,1,2,3,4,5};

    Hashtable rankingMyInfo;
    Hashtable rankingBeforeInfo;


    void Awake()
    {
        _HighScore.SetActive(false);
        getDataStart();

        //아이폰 아이패드 화면 상 이펙트 원하는 위치로 나오지 않아 화면 비율에 따라 효과 적용. {Samsung:16/10(1.6) , iPad:4/3(1.33..), ect:16/9(1.77....) }
        float currentRate = (float)Screen.width / (float)Screen.height;

        // Example: 1024x768 gives 1.3333, which is not above 1.33333334, so the next block applies
        // instead; 1920x1080 gives 1.78, so neither block runs and the prefab position stays.
        if (currentRate > 1.33333334f && currentRate <= 1.5f)
        {
            _HighScore.transform.localPosition = 
                new Vector3(2.5f, 1.5f, -4f);
        }

        if (currentRate <= 1.33333334f)
        {
            _HighScore.transform.localPosition =
                new Vector3(2f, 1.5f, -4f);
        }
    }

	void Start () {
        CommonFunction.BGMPlayStart();

        settingButton();
	}

	/**
	 * BookEducation 버튼 관련 불러오기 함수
	 */
	void settingButton() {
        BookEduList = GameObject.Find("ChapterClearBookEduList");
        // panelArr must be filled before RepositionButton runs; the network yield in initSceneData
        // lets Start finish first.
        panelArr = BookEduList.GetComponentsInChildren<UIPanel>(true);
        studyBtn01 = BookEduList.transform.Find("TP300_btn_voca").gameObject;
        studyBtn02 = BookEduList.transform.Find("TP300_btn_svoca").gameObject;
        studyBtn03 = BookEduList.transform.Find("TP300_btn_gram").gameObject;
        studyBtn04 = BookEduList.transform.Find("TP300_btn_speak").gameObject;
        studyBtn05 = BookEduList.transform.Find("TP300_btn_lc").gameObject;
        studyBtn06 = BookEduList.transform.Find("TP300_btn_dic").gameObject;
    }

	void getDataStart()
	{
		StartCoroutine("initSceneData");
	}

	IEnumerator initSceneData() {
        // 인디케이터
        StartCoroutine("StartIndicator");

        string p_goods = "";
		string p_chapter = "";

		string p_studyKind = "";

		if (ValueManager.getInstance != null)
		{
			p_goods = ValueManager.getInstance.hashValue["goods_code"].ToString();
			p_chapter = ValueManager.getInstance.hashValue["chapter_code"].ToString();

			// The stored study kind is mapped to the server's service type before it is sent.
			p_studyKind = _commonfunction.SelStudyKind(ValueManager.getInstance.hashValue["study_kind"].ToString());
		}


		//통신부
		Hashtable input = new Hashtable();
		input.Add ("goods_code", p_goods);
		input.Add ("chapter_code", p_chapter);
		input.Add ("chap_serv_type", p_studyKind);

        WWW www = WWWFactory.create("tp4070", input);

        WWWRetry retry = new WWWRetry(www, "tp4070", input);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;

        // On a failed request the indicator is stopped and the coroutine ends here, so no scores,
        // stars or chapter info are shown.
        if (!string.IsNullOrEmpty(www.error))
        {
            StopIndicator();
            throw new Exception(www.error);
        }


        Hashtable aData = JSonUtils.JSONStringToHashtable(www.text);

        // 랭킹
        rankDataHolder = ExtensionMethods.getObject(aData, "list", new ArrayList()) as ArrayList;
        // The ranking widget gets its rows before the indicator stops, whatever the other keys
        // contain.
        RankingList.SendMessage("SetChapterRank", rankDataHolder);

        // Both ranking infos are stored before SetDataForItems, because it checks them to choose
        // the ranking animation or the stars.
        if (aData["before_info"] != null) {
            rankingBeforeInfo = aData.@get<Hashtable>("before_info", new Hashtable());
        }
        if (aData["my_info"] != null) {
            rankingMyInfo = aData.@get<Hashtable>("my_info", new Hashtable());
        }

        // 인디케이터
        StartCoroutine("StopIndicator");

        SetDataForItems(aData);

        if (aData["chapter_info"] != null) {
            // Goes through SendMessage, so SetDataChapterInfo receives the chapter_info value as a
            // Hashtable.
            SendMessage("SetDataChapterInfo", aData["chapter_info"]);
        }
    }

    void SetDataChapterInfo(Hashtable ht) {
        // A missing key and an empty string both end up as "", which ChapterPrev and ChapterNext
        // treat as no chapter.
        prev_chapter_code = "";
        if (ht["prev_chapter_code"] != null && ht["prev_chapter_code"].ToString() != "") {
            prev_chapter_code = ht["prev_chapter_code"].ToString();
        }

        next_chapter_code = "";
        if (ht["next_chapter_code"] != null && ht["next_chapter_code"].ToString() != "") {
            next_chapter_code = ht["next_chapter_code"].ToString();
        }

        // Only the prev button is disabled here; when there is no next chapter, ChapterNext goes
        // to the clear screen instead.
        if (prev_chapter_code == "") {
            ExtensionFunction.DisableButtonSprite(GameObject.Find("btn_prev").GetComponent<UIButton>());
            GameObject.Find("btn_prev").GetComponent<UIPanel>().enabled = false;
        }
        else {
            ExtensionFunction.EnableButtonSprite(GameObject.Find("btn_prev").GetComponent<UIButton>());
            GameObject.Find("btn_prev").GetComponent<UIPanel>().enabled = true;
        }
    }

    void SetDataForItems( Hashtable list ){
        detailData = list;

        float positionX, plus;

        // +포인트
        plus = GameObject.Find("MemberPlusScore").GetComponent<CommonNumberToSprite>().NumberToString(detailData.getObject("plus_point", "0").ToString());
        positionX = GameObject.Find("Sprite_plus_point").transform.localPosition.x + 25;
        GameObject.Find("MemberPlusScore").transform.localPosition = new Vector3(positionX + plus, Vector3.one.y, -1);

        // 포인트
        positionX = GameObject.Find("Sprite_point").transform.localPosition.x + 25;
        plus = GameObject.Find("MemberPointScore").GetComponent<CommonNumberToSprite>().NumberToString(detailData.getObject("add_point", "0").ToString());
        GameObject.Find("MemberPointScore").transform.localPosition = new Vector3(positionX + plus, Vector3.one.y, -1);

        // 총점수
        plus = GameObject.Find("TotalScore").GetComponent<CommonNumberToSprite>().NumberToString(detailData.getObject("score_sum", "0").ToString());
    
        string str;
        string[] valueSet;

        UIButton[] studyButton = BookEduList.GetComponentsInChildren<UIButton>(true);
        int btnCount = 0;

        for (int i = 0; i < studyButton.Length; i++) {
            UISprite[] pass = studyButton[i].GetComponentsInChildren<UISprite>(true);
            // The third part of the parent's name after splitting on '_' is the study-kind key, so
            // a parent named TP300_btn_voca reads voca_proc and voca_yn.
            str = studyButton[i].transform.parent.name.Split("_"[0])[2].ToString();
            // Progress comes as "done/total"; a missing key defaults to "1/1", which counts as
            // finished.
            valueSet = detailData.getObject(str + "_proc", "1/1").ToString().Split("/"[0]);

            studyButton[i].transform.parent.Find("txt_count").GetComponent<UILabel>().text =
                detailData.getObject(str + "_proc", "1/1").ToString();
            
			// 회원이 체험권 구매여부
			if (detailData.getObject(str + "_yn", "N").ToString() == "Y") {
				ExtensionFunction.EnableButtonSprite(studyButton[i]);

              	// pass 여부
                if (int.Parse(valueSet[0].ToString()) == int.Parse(valueSet[1].ToString()) &&
                    int.Parse(valueSet[1].ToString()) > 0) {

                    // The second UISprite under the button is the pass mark.
                    pass[1].enabled = true;
                    int tempIndex = study_btn_array[btnCount];
                    // btnCount is the next front slot in study_btn_array for a passed button.
                    swapArray(tempIndex, btnCount, i);
                    btnCount++;
                } else {
                    pass[1].enabled = false;
                }
			} 
			// 구매안함(버튼 비활성화)
			else {
                ExtensionFunction.DisableButtonSprite(studyButton[i]);
                pass[1].enabled = false;
            }
        }

        // A before/after ranking pair replaces the star count; the stars play only when either
        // info is missing or empty.
        if (rankingBeforeInfo != null && rankingMyInfo != null &&
                rankingMyInfo.Count > 0 && rankingBeforeInfo.Count > 0) {
            RankingChange();
        }
        else {
            setStarCount();
        }

        RepositionButton();

    }

    /// <summary>
    /// Puts currentIndex at slot btnIndex and sorts the slots after it in ascending order. Example:
    /// {0,1,2,3,4,5} with button 2 passing first (btnIndex 0) becomes {2,1,0,3,4,5} and then
    /// {2,0,1,3,4,5}.
    /// </summary>
    void swapArray(int tempIndex, int btnIndex, int currentIndex) {
        study_btn_array[btnIndex] = currentIndex;
        study_btn_array[currentIndex] = tempIndex;
        int intensemble = 0;
        for (int i = btnIndex + 1; i < study_btn_array.Length; i++) {
            for (int j = i + 1; j < study_btn_array.Length; j++) {
                if(study_btn_array[i] > study_btn_array[j]) {
                    intensemble = study_btn_array[i];
                    study_btn_array[i] = study_btn_array[j];
                    study_btn_array[j] = intensemble;
                }
            }
        }
    }

    void RankingChange()
    {
        if (rankingBeforeInfo != null && rankingMyInfo != null &&
                rankingMyInfo.Count > 0 && rankingBeforeInfo.Count > 0)
        {
            // The prefab is instantiated before RankingChangeController.Instance is used, so the
            // instance comes from that copy.
            UnityEngine.Object animObject = UnityEngine.Resources.Load("Prefabs/RankingChangeController");
            UnityEngine.Object.Instantiate(animObject);

            RankingChangeController.Instance.RankingChangeFadeIn(rankingMyInfo, rankingBeforeInfo);
        }
    }

    UIPanel[] panelArr;
    ArrayList panelList = new ArrayList();
    /// <summary>
    /// Lays the panels out left to right in study_btn_array order, 130 units apart (x = 0, 130,
    /// 260, ...). Only the first four are shown; slots 4 and 5 wait for the scroll buttons.
    /// </summary>
    void RepositionButton() {
        foreach(int btnIdx in study_btn_array) {
            panelList.Add(panelArr[btnIdx]);
        }

        int i = 0;
        float buttonWidthValue = 0;
        GameObject[] button_array = new GameObject[panelArr.Length];

        foreach (UIPanel uip in panelList) {
            uip.transform.localPosition = new Vector3(buttonWidthValue, 0f, 0f);
            buttonWidthValue += 130;

            button_array[i] = uip.gameObject;

            if (i == 4 || i == 5) {
                uip.gameObject.SetActive(false);
            }else {
                uip.gameObject.SetActive(true);
            }

            i++;
        }

        // The studyBtn fields are rebound to display slots, so the scroll methods show and hide by
        // position rather than by study kind; this assumes six panels.
        studyBtn01 = button_array[0];
        studyBtn02 = button_array[1];
        studyBtn03 = button_array[2];
        studyBtn04 = button_array[3];
        studyBtn05 = button_array[4];
        studyBtn06 = button_array[5];
    }

    void ChapterPrev()
    {
        // With no previous chapter this does nothing.
        if (prev_chapter_code != "" && ValueManager.getInstance != null)
        {
            // The sentence code is cleared so the scene opened by SentenceGameGo gets no sentence
            // from the finished chapter.
            ValueManager.getInstance.hashValue["chapter_code"] = this.prev_chapter_code;
            ValueManager.getInstance.hashValue["sentence_code"] = "";

            _commonfunction.SentenceGameGo();
        }
    }

    void ChapterNext()
    {
        if (next_chapter_code != "") {
            if (ValueManager.getInstance != null) {

                ValueManager.getInstance.hashValue["chapter_code"] = this.next_chapter_code;
                ValueManager.getInstance.hashValue["sentence_code"] = "";
                _commonfunction.SentenceGameGo();
            }
        } else {
            // With no next chapter, the sentence-clear screen opens instead.
            _commonfunction.SentenceClearGo();
        }
    }

    // 챕터 리스트로 이동
    void ChapterList()
    {
        _commonfunction.ChapterListGo();
    }

    // 보드 클릭 시
    void BookSelectStudyStart(string targetValue)
    {
        if (ValueManager.getInstance != null){

            // The study kind is the text before the first '_' of the target value, for example
            // "voca" from "voca_x"; its chapter code comes from "<kind>_chapter_code", or "" if
            // absent.
            string chapGbn = ((string)targetValue.Split("_"[0])[0]);

			ValueManager.getInstance.hashValue["study_kind"] = chapGbn;
            ValueManager.getInstance.hashValues["chapter_code"] = ( (string)detailData.getObject(chapGbn + "_chapter_code", "").ToString() );
            ValueManager.getInstance.hashValue["sentence_code"] = "";


            CommonFunction.SentenceSelectClick();

        }
    } // func end : BookSelectStudyStart


    /// <summary>
    /// Earlier stars are destroyed and the counters reset before the coroutine places starcount new
    /// stars.
    /// </summary>
    void setStarCount() {
        ParentPanel = GameObject.Find("TP407_StarCount");
        Stars = Resources.Load("Prefabs/GameScoreStar") as GameObject;
        
        DeleteList();

        arrItem = new ArrayList();
        iTotalStarCount = System.Convert.ToInt32(detailData.getObject("starcount", "0").ToString());

        iStarLoopCount = 0;
        fXposition = 0;
        StartCoroutine("StarScore", iTotalStarCount);

    }

    private void DeleteList()
    {
        if (arrItem != null)
        {
            foreach (GameObject _objObject in arrItem)
            {
                NGUITools.Destroy(_objObject);
            }
        }
    }

    private GameObject ParentPanel;
    private GameObject Stars;

    private ArrayList arrItem;
    private int iStarLoopCount;
    private int iTotalStarCount;

    private float fXposition;
    private IEnumerator StarScore(int iCount)
    {
        // Each star is placed 75 units right of the previous one, switched from its _off to its
        // _on sprite, and scaled in from double size over one second, 0.15 s apart.
        for (int i = 0; i < iCount; i++)
        {
            SoundManager.PlaySound(Sound.EFF_STU_CLR_STR);
            GameObject _GOtemp = (GameObject)Instantiate(Stars);
            _GOtemp.transform.parent = ParentPanel.transform;
            _GOtemp.transform.localScale = new Vector3(Stars.transform.localScale.x, Stars.transform.localScale.y, Stars.transform.localScale.z);
            _GOtemp.transform.localPosition = new Vector3(fXposition, 0, 0);

            _GOtemp.GetComponent<UISprite>().spriteName = _GOtemp.GetComponent<UISprite>().spriteName.Replace("_off","_on");

            fXposition += 75f;

            _GOtemp.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
            iTween.ScaleFrom(_GOtemp.gameObject, new Vector3(2, 2, 2), 1);
            arrItem.Add(_GOtemp);
            yield return new WaitForSeconds(0.15f);
        }
        // After the last star the chapter-clear sound plays, and the high-score popup follows only
        // when high_score_yn is "Y".
        SoundManager.PlaySound(Sound.EFF_STU_CLR_CHP);

        if (detailData.getObject("high_score_yn", "N").ToString() == "Y")
        {
            StartCoroutine("HighScoreEffect");
        }
    }
    // 챕터 클리어 하이스코어 팝업
    private IEnumerator HighScoreEffect()
    {
        SoundManager.PlaySound(Sound.EFF_STU_CLR_STO);
        _HighScore.SetActive(true);
        // The popup stays visible for two seconds.
        yield return new WaitForSeconds(2f);
        _HighScore.SetActive(false);
    }

    // 인디케이터
    void StartIndicator()
    {
        LoadingManager.IndicatorStart(LoadingManager.Hash(new object[] { 
                                                            "Controller_Name", 
                                                            "Prefabs/LoadingIndicatorController",}));
    }

    // 인디케이터
    void StopIndicator()
    {
        LoadingManager.IndicatorStop();
    }



    void OnDestroy() {
        // Leaving the scene hides the popup and stops any non-looping sound, such as the star and
        // clear effects.
        if (_HighScore != null) {
            _HighScore.SetActive(false);
        }

        SoundManager.StopNoLoopingSound();
    }



    private string friend_member_no = "";

    private void FriendSelectStart(string member_no)
    {
        // 연습하기(member_no empty)
        if (member_no == "") {
            return;
        }

        friend_member_no = member_no;

        GameStartCheck();
    }

    private void GameStartCheck()
    {
        // 대결모드
        CommonFunction _commonfunction = new CommonFunction();
        // Battle service type and goods code are taken from the current study and kept in
        // ValueManagerBattle for the battle flow.
        ValueManagerBattle.Battle_Service_Type = _commonfunction.SelStudyKindForBattle(ValueManager.getInstance.hashValue["study_kind"].ToString());
        ValueManagerBattle.Battle_Goods_Code = ValueManager.getInstance.hashValue["goods_code"].ToString();

        Hashtable input = new Hashtable();
        input.Add("battle_goods_code", ValueManagerBattle.Battle_Goods_Code);
        input.Add("battle_chap_serv_type", ValueManagerBattle.Battle_Service_Type);

        StartCoroutine(SendData("tp1053", input));
    }

    private IEnumerator SendData(string jobId, Hashtable ht_input)
    {
        WWW www;
        www = WWWFactory.create(jobId, ht_input);

        WWWRetry retry = new WWWRetry(www, jobId, ht_input);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;

        if (!string.IsNullOrEmpty(www.error))
        {
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
            // After the failure popup, the exception ends the coroutine, so GameStart does not
            // run.
            throw new Exception(www.error);
        }


        // Only result code "0000" starts the battle; any other code shows the same failure popup.
        if (JSonUtils.JSONStringToHashtable(www.text)["result_code"].ToString() == "0000")
        {
            GameStart();
        }
        else
        {
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
        }
    }

    private void GameStart()
    {
        // "QUICKMATCH" in place of a member number asks for a quick match; any other value is sent
        // as a friend invite.
        if ("QUICKMATCH".Equals(friend_member_no))
        {
            BattleSocketManager.QuickMatch(friend_member_no);
            return;
        }

        BattleSocketManager.InviteFriends(friend_member_no);
    }

    // 학습버튼 좌우 리포지션
    GameObject studyBtn01;
    GameObject studyBtn02;
    GameObject studyBtn03;
    GameObject studyBtn04;
    GameObject studyBtn05;
    GameObject studyBtn06;
    float study_button_pos_x;
    float study_button_pos_y;
    float default_pos_x;
    float max_pos_x;
    int button_index = 0;
    /// <summary>
    /// Records the list's current position as the scroll start; max_pos_x is 240 units left of it.
    /// </summary>
    void sendPosition() {
        study_button_pos_x = BookEduList.transform.localPosition.x;
        study_button_pos_y = BookEduList.transform.localPosition.y;
        default_pos_x = study_button_pos_x;
        max_pos_x = study_button_pos_x - 240;
    }

    /// <summary>
    /// Scrolls the row one step right, from index 2 to 1 or 1 to 0: the row moves 130 units (120 +
    /// 10) and the slot that comes back into view is shown while the slot at the far end is hidden.
    /// Index 0 is the left limit.
    /// </summary>
    void leftStudyButton() {
        if(button_index == 0) {
            return;
        } 
        
        study_button_pos_x = study_button_pos_x + 120;
        if(button_index == 2) {
            studyBtn02.SetActive(true);
            studyBtn06.SetActive(false);
            study_button_pos_x = study_button_pos_x + 10;
            button_index = 1;
        } else if(button_index == 1) {
            studyBtn01.SetActive(true);
            studyBtn05.SetActive(false);
            study_button_pos_x = study_button_pos_x + 10;
            button_index = 0;
        }
        BookEduList.transform.localPosition = new Vector3(study_button_pos_x, study_button_pos_y, -1);
    }
    /// <summary>
    /// Mirrors leftStudyButton: index 0 to 1 hides slot 0 and shows slot 4, 1 to 2 hides slot 1 and
    /// shows slot 5, each moving the row 130 units left. Index 2 is the limit.
    /// </summary>
    void rightStudyButton() {
        if (button_index == 2) {
            return;
        }
        study_button_pos_x = study_button_pos_x - 120;

        if(button_index == 0) {
            studyBtn01.SetActive(false);
            studyBtn05.SetActive(true);
            button_index = 1;
            study_button_pos_x = study_button_pos_x - 10;
        } else if(button_index == 1) {
            studyBtn02.SetActive(false);
            studyBtn06.SetActive(true);
            button_index = 2;
            study_button_pos_x = study_button_pos_x - 10;
        }
        BookEduList.transform.localPosition = new Vector3(study_button_pos_x, study_button_pos_y, -1);
    }
}
