/*
 * Runs one sentence-building round. It fetches a chapter's sentences from the server, shows each
 * sentence's translation, hides the correct words as labels and lays out shuffled word buttons
 * (correct words plus decoys) that the player taps in order. Control passes through static events:
 * the ready-go intro calls SettingArrData, a completed sentence opens and plays its MP3, and the
 * end of playback posts the result to the server. The score or try-again screens then advance,
 * replay or leave the chapter. Once a sentence is on screen, _iDataListnumber points one past it,
 * so the replay paths decrement it before rebuilding.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System;
using com.timecontents.tp.client;

/// <summary>
/// Start adds sixteen static event handlers and OnDestroy removes the same sixteen, so no static
/// event keeps a delegate to this instance after the scene ends.
/// </summary>
public class Sentence_LM_Setting : MonoBehaviour {
    #region Params
    /// <summary>
    /// strCorrectSentence is the target sentence with runs of spaces collapsed. strFakeWordsSet
    /// holds the decoy words with commas turned into spaces. strMergeSentence joins both with one
    /// space and feeds the buttons.
    /// </summary>
    private string strCorrectSentence, strFakeWordsSet, strMergeSentence;
    /// <summary>
    /// arrExSentenceWords keeps the correct words in order, one hidden label each. arrButtonWords
    /// holds correct and decoy words and is shuffled before the buttons are made, so the two arrays
    /// share words but not order.
    /// </summary>
    private string[] arrExSentenceWords, arrButtonWords;
    /// <summary>
    /// Hidden answer labels in sentence order. ButtonEvent reveals them front to back, and a
    /// sentence is complete once no label is inactive.
    /// </summary>
    private ArrayList listLabelObj;
    private ArrayList ListLabelObjState;
    /// <summary>
    /// Word buttons built for the current sentence. DeleteLabelObject destroys them together with
    /// the labels before each rebuild and when a sentence is finished.
    /// </summary>
    private ArrayList listButtonObj;
    private float fLabelPosition_x, fLabelPosition_y;
    private float fBtnPosition_x, fBtnPosition_y;
    private float fButton_width;
    /// <summary>
    /// chap_sent_cd of the sentence on screen, sent with the score. The mode and tutorial handlers
    /// also store it back into sentence_code, which initGameData uses to pick a starting sentence.
    /// </summary>
    private string strChapterSentCd;
    /// <summary>
    /// Set when the gauge runs out. It makes the score request send zero life and time, stops the
    /// MP3 from opening, and sends the result to the try-again panel.
    /// </summary>
    private bool isTimegauageOver = false;

    /// <summary>
    /// Usable row width for labels and buttons. Start replaces the 1000 default with the top bar
    /// width minus 37.
    /// </summary>
    private float fMaxWidth = 1000;
    /// <summary>
    /// Rows of buttons step down by the default height plus 10. A button whose label width plus
    /// both margins is under the default width gets a fixed width of 75.
    /// </summary>
    private float fButton_Default_Width = 106f, fButton_Default_Height = 75f, fButton_In_Label_Margin = 40f;

    private CommonFunction _commonfunction = new CommonFunction();

    public Camera cameraOthSize;
    public GameObject TopLabelBG;
    public GameObject TopLabelBG1;
    public GameObject TopLabelQuestSprite;
    public GameObject LabelCorrectSentence;
    public GameObject LabelAnswer;
    public GameObject parent_Ex_Sentence;
    public GameObject parent_Ex_Button;

    public GameObject Prefab_Label;
    public GameObject Prefab_Button;

    public GameObject TimeGauage;
    public GameObject ReadyAndGo;
    public GameObject StepScoreEvent;
    /// <summary>
    /// Fever count delivered as FeverStart's sender. The score request sends it plus one and then
    /// resets it to 0.
    /// </summary>
    private int iFeverCount;

    /// <summary>
    /// Multiplier taken from Rule.GoodsLevel of the goods level letter (default 'C'). It scales the
    /// total time up and the per-tap penalty down.
    /// </summary>
    private float fDifficulty;
    private string mission_seq = "";
    /// <summary>
    /// "Y" when the scene opens with a mission_seq other than "0", otherwise "N". It is reset to
    /// "N" on every Start.
    /// </summary>
    public static string MissionYN = "N";

    /// <summary>
    /// Consecutive try-again replays, sent with each score. TryAgain_Next resets it to 0.
    /// </summary>
    private int _tryAgainCount = 0;

    //calbezo
    public GameObject CalbezoLabelParent;
    /// <summary>
    /// Start sets its x scale to the lower bar width minus 130.
    /// </summary>
    public GameObject CalbezoMaxWidth;

    #endregion

    #region min data param
    private int iTotalListCount;
    /// <summary>
    /// Sentence records in play. In mission mode these are only the records with pass_yn "N", or
    /// all records once every one has been passed.
    /// </summary>
    private ArrayList arrListHashDataList = null;
    private Hashtable htNowData = null;
    /// <summary>
    /// Cursor into arrListHashDataList. SettingArrData reads the record at the cursor and then
    /// increments it, so after a sentence, equality with iTotalListCount means that sentence was
    /// the last one.
    /// </summary>
    private int _iDataListnumber;

    private bool missionRestart = false;
    /// <summary>
    /// True when the mission list held no unpassed sentence. Reaching the end of the list then goes
    /// to the mission chapter list instead of reloading.
    /// </summary>
    private bool missionClear = false;

    #endregion min data param

    private StudyRunTimeCalculator _runTime;
    /// <summary>
    /// Set by TryAgain_Replay so the next SettingArrData extends the previous time by half instead
    /// of recomputing it. SettingArrData clears it as it uses it.
    /// </summary>
    private bool _isTryAgainReplay;
    /** 
     * UnityEngine delegate function 
     **/
    void Start() {
        // Marks the socket session as in content; OnDestroy sets it back to LOBBY.
        BattleSocketManager.ChangeChannelState(SessionStateType.CONTENT);
        SoundManager.PlaySound(Sound.BGM_STU_SM, true);
        _runTime = new StudyRunTimeCalculator();
        isTimegauageOver = false;
        // These events are static, which is why each subscription here has a matching removal in
        // OnDestroy.
        ReadyGoInit.ReadyGoEnd+=ReadyGoEnd;
        GameScore_Multiscreen.StepScoreEnd+=StepScoreEnd;
        GameScore_Multiscreen.StepScoreReplay+=StepScoreReplay;
        MissionReward.MissionRewardEnd+=MissionRewardEnd;
        MP3Player.OnPlayFinished+=OnPlayFinished;
        MP3Player.OnOpenFinished+=OnOpenFinished;
        MP3Player.OnPlayError+=OnPlayError;
        Study_TimeGauage_Manager.OnClickReplay+=OnClickReplay;
        Study_TimeGauage_Manager.OnClickMode+=OnClickMode;
        Study_TimeGauage_Manager.OnClickTutorial+=OnClickTutorial;
        Study_TimeGauage_Manager.OnClickPauseExit+=OnClickPauseExit;
        Study_TimeGauage_Manager.OnClickPause+=OnClickPause;
        Study_TimeGauage_Manager.TimeGauageOver+=TimeGauageOver;
        Study_TryAgain_Manager.TryAgain_Replay+=TryAgain_Replay;
        Study_TryAgain_Manager.TryAgain_Next+=TryAgain_Next;
        ComboManager.FeverStart+=FeverStart;

        _iDataListnumber = 0;
        iTotalListCount = 0;
        Vector3 OTop = TopLabelBG.transform.localScale;
        // Places the top bar from the screen width scaled by the orthographic size. For example,
        // size 1 and width 1280 give x = -640 + 75 = -565 and a bar width of 1280 - 75 = 1205.
        TopLabelBG.transform.localPosition = new Vector3((-cameraOthSize.orthographicSize * Screen.width / 2) + 75, 360, 0);
        TopLabelBG.GetComponent<UISprite>().width = (int) ((cameraOthSize.orthographicSize * Screen.width) - 75);
        TopLabelBG.GetComponent<UISprite>().height = 128;
        TopLabelBG.transform.localScale = new Vector3(OTop.x, OTop.y, 1);

        Vector3 OTop1 = TopLabelBG1.transform.localScale;
        // Puts the second bar directly under the first: 360 - 128 + 2 = 234, so the two overlap by
        // 2.
        TopLabelBG1.transform.localPosition = new Vector3((-cameraOthSize.orthographicSize * Screen.width / 2) + 75, (TopLabelBG.transform.localPosition.y- (TopLabelBG.GetComponent<UISprite>().height)+2), 0);
        TopLabelBG1.GetComponent<UISprite>().width = (int) ((cameraOthSize.orthographicSize * Screen.width) - 75);
        TopLabelBG1.GetComponent<UISprite>().height = 128;
        TopLabelBG1.transform.localScale = new Vector3(OTop1.x, OTop1.y, 1);

        TopLabelQuestSprite.transform.localPosition = new Vector3((TopLabelBG.transform.localPosition).x + 48, 300, -2);
        LabelCorrectSentence.transform.localPosition = new Vector3((TopLabelBG.transform.localPosition).x + 82, 298, -1.5F);
        LabelAnswer.transform.localPosition = new Vector3((TopLabelBG1.transform.localPosition).x + 37, 177, -2);
        LabelAnswer.GetComponent<UILabel>().width = (int) ((TopLabelBG.GetComponent<UISprite>().width) - 45);
        LabelAnswer.GetComponent<UILabel>().text = "";

        // With the 1205 example width, rows may reach 1168 units.
        fMaxWidth = TopLabelBG.GetComponent<UISprite>().width - 37;

        CalbezoLabelParent.transform.localPosition = LabelCorrectSentence.transform.localPosition;
        CalbezoMaxWidth.transform.localScale = new Vector3(TopLabelBG1.GetComponent<UISprite>().width - 130, 1, 1);
        LabelCorrectSentence.GetComponent<UILabel>().width = (int) (TopLabelBG.GetComponent<UISprite>().width - 100);

        MissionYN = "N";
        // A mission_seq of "0" means normal study. That case also forces the SENTENCE_MODE
        // preference back to BASIC, and any other value switches on mission mode.
        mission_seq = ValueManager.getInstance.hashValue["mission_seq"].ToString();
        if (!mission_seq.Equals("0")) {
            MissionYN = "Y";
        }else {
            PlayerPrefs.SetString("SENTENCE_MODE", "BASIC");
        }
        StartCoroutine("initGameData");
    }

    //--------------------------- Init Data 
    private IEnumerator initGameData() {
        // Both the error branch and the success branch stop this indicator once the response has
        // arrived.
        StartCoroutine("StartIndicator");
        Hashtable ht = new Hashtable();
        ht.Add("goods_code", ExtensionMethods.getObject(ValueManager.getInstance.hashValue, "goods_code", "").ToString());
        // chapter_code is read from hashValues here, while goods_code comes from hashValue.
        ht.Add("chapter_code", ExtensionMethods.getObject(ValueManager.getInstance.hashValues, "chapter_code", "").ToString());

        ht.Add("country_code", ValueManager.getInstance.OnCountryCode);
        if (MissionYN.Equals("Y")) {
            ht.Add("mission_seq", mission_seq);
        }
        WWW www = WWWFactory.create("tp4010", ht);
        WWWRetry retry = new WWWRetry( www , "tp4010", ht);
        yield return StartCoroutine( WWWFactory.isResult( retry ) );
        www = retry.WWW;

        // On a transport error, a popup whose OK returns to the main scene is shown. The coroutine
        // then throws, so no sentence data is set up.
        if (!String.IsNullOrEmpty(www.error)) {
            StartCoroutine("StopIndicator");
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
            throw new Exception(www.error);
        } else {
            Hashtable htBody = new Hashtable();
            htBody = JSonUtils.JSONStringToHashtable(www.text);
            StartCoroutine("StopIndicator");

            // Only result code "0000" is accepted. Any other code shows the same failure popup.
            if ("0000".Equals(htBody["result_code"].ToString())) {
                System.Collections.ArrayList listLocalHashData = JSonUtils.JSONStringToHashtable(www.text)["list"] as System.Collections.ArrayList;
                arrListHashDataList = new System.Collections.ArrayList();
                // Mission mode keeps only the sentences not yet passed.
                if (MissionYN.Equals("Y")) {
                    for (int i = 0; i < listLocalHashData.Count; i++) {
                        Hashtable ht1 = listLocalHashData[i] as Hashtable;
                        if (ExtensionMethods.getObject(ht1, "pass_yn", "N").ToString().Equals("N")) {
                            arrListHashDataList.Add(ht1);
                        }
                    }
                    // If every mission sentence is already passed, all of them are replayed and
                    // missionClear is set.
                    if (arrListHashDataList.Count == 0) {
                        arrListHashDataList = listLocalHashData;
                        missionClear = true;
                    }
                } else {
                    arrListHashDataList = listLocalHashData;
                }

                iTotalListCount = arrListHashDataList.Count;

                // Chooses the starting sentence. With an empty sentence_code it takes the first
                // unpassed record (mission) or the first incomplete record (normal); for example,
                // complete_yn Y, Y, N, N gives index 2. Otherwise it takes the record whose
                // chap_sent_cd matches. With no match the cursor keeps its previous value of 0.
                for (int i = 0; i < iTotalListCount; i++) {
                    Hashtable htTempHashData = arrListHashDataList[i] as Hashtable;
                    if ("".Equals(ValueManager.getInstance.hashValue["sentence_code"].ToString())) {
                        if (MissionYN.Equals("Y")) {
                            if (ExtensionMethods.getObject(htTempHashData, "pass_yn", "N").ToString().Equals("N")) {
                                _iDataListnumber = i;
                                break;
                            }
                        } else {
                            if (htTempHashData["complete_yn"].ToString().Equals("N")) {
                                _iDataListnumber = i;
                                break;
                            }
                        }
                    } else {
                        if (htTempHashData["chap_sent_cd"].ToString().Equals(ValueManager.getInstance.hashValue["sentence_code"].ToString())) {
                            _iDataListnumber = i;
                            break;
                        }
                    }
                }

                // An empty list shows an alert whose OK sends GotoLibrary.
                if (arrListHashDataList.Count == 0) {
                    OnShowPopup("COM_MSG_CONTENTS_ERROR");
                } else {
                    Hashtable htTempChapData = new Hashtable();
                    htTempChapData = htBody["chapter_info"] as Hashtable;
                    Hashtable htTempGoodsData = new Hashtable();
                    htTempGoodsData = ExtensionMethods.getObject(htBody, "goods_info", new Hashtable()) as Hashtable;
                    // Char.Parse turns the goods_level string into one character for
                    // Rule.GoodsLevel, falling back to "C" when the key is absent.
                    fDifficulty = Rule.GoodsLevel(Char.Parse((ExtensionMethods.getObject(htTempGoodsData, "goods_level", "C")).ToString()));
                    // The first sentence is built by ReadyGoEnd, the handler subscribed to
                    // ReadyGoInit.ReadyGoEnd, not here.
                    ReadyAndGo = Instantiate(Resources.Load("Prefabs/ReadyGo")) as GameObject;
                    string chapter_number="";
                    // Mission mode always labels the chapter as "1".
                    if (MissionYN.Equals("N")) {
                        chapter_number =  ExtensionMethods.getObject(htTempChapData, "chapter_number", "1").ToString();
                        }else {
                        chapter_number =  "1";
                        }
                    ReadyAndGo.GetComponent<ReadyGoInit>().setLabel(chapter_number, ExtensionMethods.getObject(htTempChapData, "chapter_name", "").ToString());
                }
            } else {
                CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
            }
        }
    }

    private void OnShowPopup(string msg) {
        // OK on this alert sends the GotoLibrary message to this object.
        PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController", "Event_OK_Target", this.gameObject, "Event_OK_Message", "GotoLibrary", "Set_Label", msg));
    }

    private void GotoLibrary() {
        // Leaves for the library scene only when a SceneManager instance exists.
        if (SceneManager.getInstance() != null) {
            SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute(), false);
        }
    }

    private void NetworkOKPressed() {
        // OK target of the network failure popups; goes to the main scene.
        if (SceneManager.getInstance() != null) {
            SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
        }
    }

    private void ReadyGoEnd(object sender,EventArgs e){
        // The ready-go intro finishing starts the current sentence.
        SettingArrData();
        }

    /**--------------------------
    * label data setting funcion
    ----------------------------*/
    private void SettingArrData() {
        // Times this sentence; initScore stops the timer and sends the value as run_time.
        _runTime.Start();
        ComboManager.getInstance.Init();
        isTimegauageOver = false;
        // isItemState stays true while the sentence is being solved; OnOpenFinished and
        // OnMp3NotFoundError set it false.
        Study_TimeGauage_Manager.isItemState = true;
        // Restart then pause resets the gauge and holds it while objects are built.
        // StartTimeGauage at the end releases it.
        TimeGauage.SendMessage("ReStartTimeGauage");
        TimeGauage.SendMessage("PauseTimeGauage");
        LabelAnswer.GetComponent<UILabel>().text = "";
        // The click count restarts per sentence and is sent as click_count.
        PlayerPrefs.SetInt("SENTENCE_MAKING_LOW_MODE_CLICK_COUNT", 0);

        htNowData = arrListHashDataList[_iDataListnumber] as Hashtable;
        strChapterSentCd = htNowData["chap_sent_cd"].ToString();

        // Static settings for the gauge manager. NowChapterNumber is the 1-based position,
        // computed before the cursor is incremented below.
        Study_TimeGauage_Manager.ht_label_setting = new Hashtable() {
            {"GameName", "Sentence Making"},
            {"NowChapterNumber", _iDataListnumber + 1},
            {"TotalChapterNumber", iTotalListCount},
            {"ChapterName", ValueManager.getInstance.hashValue["goods_name"].ToString()},
            {"GameMode", "Basic"},
            {"chapter_code", ValueManager.getInstance.hashValue["chapter_code"].ToString()},
            {"chap_serv_type", "WR"},
            {"goods_code", ValueManager.getInstance.hashValue["goods_code"].ToString()},
            {"chap_sent_cd", strChapterSentCd}
        };

        strCorrectSentence = htNowData["eng_sentence"].ToString();
        strCorrectSentence = Regex.Replace(strCorrectSentence.Trim(), @"[ ]{2,}", @" ");


        if (htNowData["eng_fake_sent"].ToString() != null || htNowData["eng_fake_sent"].ToString() != "") {

            // Decoys separated by commas become words; for example, "go,went" becomes "go went".
            // An empty decoy string leaves the merged sentence equal to the correct one.
            strFakeWordsSet = htNowData["eng_fake_sent"].ToString();
            strFakeWordsSet = strFakeWordsSet.Replace(",", " ");
            strFakeWordsSet = strFakeWordsSet.Replace("  ", " ");
            if (strFakeWordsSet == "") {
                strMergeSentence = strCorrectSentence;
            } else {
                strMergeSentence = strCorrectSentence + " " + strFakeWordsSet;
            }
        } else {
            strMergeSentence = strCorrectSentence;
        }

        arrButtonWords = strMergeSentence.Split(' ');
        arrExSentenceWords = strCorrectSentence.Split(' ');

        // In Japan the translation goes to the Calbezo parent through setLabel. Elsewhere it is
        // set on the label directly, converted with ConvertToArabic when the Language preference
        // is Arabic.
        if (ValueManager.getInstance.OnCountryCode=="JP") {
            CalbezoLabelParent.SendMessage("setLabel", htNowData["l_trans_sent_kr"].ToString());
        } else {
            LabelCorrectSentence.GetComponent<UILabel>().text = htNowData["l_trans_sent_kr"].ToString();
            if (Language.Arabic.ToString().Equals(PlayerPrefs.GetString("Language"))) {
                LabelCorrectSentence.GetComponent<UILabel>().text= (htNowData["l_trans_sent_kr"].ToString()).ConvertToArabic();
            }
        }

        // Time is roughly quadratic in the button count. With 5 words and difficulty 1,
        // (5*5*0.8+4)/3 = 8. A try-again replay scales the current value instead, giving 12, and a
        // second replay gives 18.
        if (_isTryAgainReplay) {
            _isTryAgainReplay = false;
            Study_TimeGauage_Manager.fTotalTime *= 1.5f;
        } else {
            Study_TimeGauage_Manager.fTotalTime = (((arrButtonWords.Length) * ((arrButtonWords.Length) * 0.8f)) + 4.0f) / 3.0f * fDifficulty;
        }

        // The increment happens after the record is read; this is why the replay handlers
        // decrement first.
        _iDataListnumber++;

        // Only the button words are shuffled. The labels are built from the unshuffled correct
        // words.
        RandomIndexNumber(arrButtonWords.Length);
        // The previous sentence's objects must go before the lists are replaced, or they would
        // stay on screen untracked.
        DeleteLabelObject();
        MakeExampleSentence();
        MakeRandomSequenceButton();
        TimeGauage.SendMessage("StartTimeGauage");
    }

    private void OnButtonMinuseGauge() {

        // The penalty is fTotalTime/(n*0.8)*1.3/fDifficulty. With fTotalTime 8, 5 words and
        // difficulty 1, that is 8/4*1.3 = 2.6.
        TimeGauage.SendMessage("MinusTimeGauage", Study_TimeGauage_Manager.fTotalTime / (((arrButtonWords.Length)) * 0.8f) * 1.3f / fDifficulty);
    }

    private void DeleteLabelObject() {
        // Both lists are null before the first sentence, so the checks let the first call pass
        // with nothing to destroy.
        if (listLabelObj != null) {
            foreach (GameObject Obj in listLabelObj) {
                NGUITools.Destroy(Obj);
            }
        }

        if (listButtonObj != null) {
            foreach (GameObject Obj in listButtonObj) {
                NGUITools.Destroy(Obj);
            }
        }
    }

    private void MakeExampleSentence() {
        listLabelObj = new ArrayList();

        fLabelPosition_x = 0;
        fLabelPosition_y = 0;

        // The first pass only measures width. It starts from 10 per gap between words, then adds
        // each word's width from a temporary label that is destroyed right away.
        float totalLen = (arrExSentenceWords.Length - 1) * 10; // the length is margin
        for (int i = 0; i < arrExSentenceWords.Length; i++) {
            GameObject TempLabel = (GameObject) Instantiate(Prefab_Label);

            TempLabel.GetComponent<UILabel>().text = (arrExSentenceWords[i]).ToString();
            TempLabel.transform.parent = parent_Ex_Sentence.transform;
            TempLabel.GetComponent<UILabel>().MakePixelPerfect();
            TempLabel.GetComponent<UILabel>().UpdateNGUIText();
            // The printed size is multiplied by the font size to get the width used for layout.
            Vector3 NewWidth = (NGUIText.CalculatePrintedSize(TempLabel.GetComponent<UILabel>().text) * TempLabel.GetComponent<UILabel>().fontSize);
            totalLen += NewWidth.x;
            NGUITools.Destroy(TempLabel);
        }

        // If the sentence fits, it goes on one row at y = 0. x starts at -fMaxWidth/2 + 40 and
        // moves right by each word's width plus 10. Every label starts hidden.
        if (totalLen < fMaxWidth) {
            for (int i = 0; i < arrExSentenceWords.Length; i++) {
                GameObject TempLabel = (GameObject) Instantiate(Prefab_Label);

                listLabelObj.Add(TempLabel);
                TempLabel.GetComponent<UILabel>().text = (arrExSentenceWords[i]).ToString();
                TempLabel.transform.parent = parent_Ex_Sentence.transform;
                TempLabel.GetComponent<UILabel>().MakePixelPerfect();
                TempLabel.GetComponent<UILabel>().UpdateNGUIText();
                Vector3 NewWidth = (NGUIText.CalculatePrintedSize(TempLabel.GetComponent<UILabel>().text) * TempLabel.GetComponent<UILabel>().fontSize);
                TempLabel.transform.localPosition = new Vector3(fLabelPosition_x - (fMaxWidth / 2) + 40, 0, -1.0f);
                TempLabel.SetActive(false);
                fLabelPosition_x = fLabelPosition_x + NewWidth.x + 10; // 예문 위치
            }
        } else {
            int LineCount = 0;
            // The rows are centered vertically. With integer arithmetic, a total of 2500 against
            // 1168 gives 3 rows and a starting y of 60/2 + 10 = 40. Each new row then steps down
            // by the label height plus 10.
            LineCount = (Mathf.CeilToInt(totalLen / fMaxWidth));
            fLabelPosition_y = ((LineCount - 1) * 30) / 2 + ((LineCount - 1) * 5);

            for (int i = 0; i < arrExSentenceWords.Length; i++) {
                GameObject TempLabel = (GameObject) Instantiate(Prefab_Label);

                listLabelObj.Add(TempLabel);
                TempLabel.GetComponent<UILabel>().text = (arrExSentenceWords[i]).ToString();
                TempLabel.transform.parent = parent_Ex_Sentence.transform;
                TempLabel.GetComponent<UILabel>().MakePixelPerfect();
                TempLabel.GetComponent<UILabel>().UpdateNGUIText();
                Vector3 NewWidth = (NGUIText.CalculatePrintedSize(TempLabel.GetComponent<UILabel>().text) * TempLabel.GetComponent<UILabel>().fontSize);

                // A word placed so that x passes the width is moved to the start of a new row, and
                // x continues after it. If x was already past the width, the word starts the new
                // row directly.
                if (fLabelPosition_x <= fMaxWidth) {
                    TempLabel.transform.localPosition = new Vector3(fLabelPosition_x - (fMaxWidth / 2) + 40, fLabelPosition_y, -1.0f);
                    TempLabel.SetActive(false);
                    fLabelPosition_x = fLabelPosition_x + NewWidth.x + 10; // 예문 위치
                    if (fLabelPosition_x > fMaxWidth) {
                        fLabelPosition_x = 0;
                        fLabelPosition_y = fLabelPosition_y - (NewWidth.y) - 10;
                        TempLabel.transform.localPosition = new Vector3(fLabelPosition_x - (fMaxWidth / 2) + 40, fLabelPosition_y, -1.0f);
                        fLabelPosition_x = fLabelPosition_x + NewWidth.x + 10;
                    }
                } else {
                    fLabelPosition_x = 0;
                    fLabelPosition_y = fLabelPosition_y - (NewWidth.y) - 10;
                    TempLabel.transform.localPosition = new Vector3(fLabelPosition_x - (fMaxWidth / 2) + 40, fLabelPosition_y, -1.0f);
                    TempLabel.SetActive(false);
                    fLabelPosition_x = fLabelPosition_x + NewWidth.x + 10; // 예문 위치
                }
            }
        }
    }

    private void MakeRandomSequenceButton() {
        listButtonObj = new ArrayList();
        fBtnPosition_x = 0;
        fBtnPosition_y = 0;

        // One button per word, in shuffled order.
        for (int i = 0; i < arrButtonWords.Length; i++) {
            GameObject TempButton = (GameObject) Instantiate(Prefab_Button);

            listButtonObj.Add(TempButton);
            TempButton.GetComponent<UIButton>().transform.Find("Label").GetComponent<UILabel>().text = (arrButtonWords[i]).ToString();
            TempButton.transform.parent = parent_Ex_Button.transform;
            TempButton.GetComponent<UIButton>().transform.Find("Label").GetComponent<UILabel>().MakePixelPerfect();
            TempButton.GetComponentInChildren<UILabel>().UpdateNGUIText();
            // Unlike the labels, the button width uses the unscaled printed size.
            Vector3 NewWidth = NGUIText.CalculatePrintedSize(TempButton.GetComponentInChildren<UILabel>().text); // 예문 길이

            // Wraps before placing when the previous button left x at or beyond the width.
            if (fBtnPosition_x >= fMaxWidth) {
                fBtnPosition_x = 0;
                fBtnPosition_y = fBtnPosition_y - fButton_Default_Height - 10;
            }

            TempButton.transform.localPosition = new Vector3(fBtnPosition_x - (fMaxWidth / 2), fBtnPosition_y, -1.0f); // 버튼 위치
            TempButton.transform.localScale = Vector3.one;

            // A label width of 20 gives 20+40+40 = 100, which is under 106, so the width is 75. A
            // label width of 60 gives 60+40 = 100.
            if ((NewWidth.x + fButton_In_Label_Margin + 40) < fButton_Default_Width) {
                fButton_width = 75;
            } else {
                fButton_width = NewWidth.x + fButton_In_Label_Margin;
            }

            TempButton.transform.Find("Background").GetComponent<UISprite>().width = (int) fButton_width;
            TempButton.transform.Find("Background").GetComponent<UISprite>().height = (int) fButton_Default_Height;
            TempButton.transform.Find("Background").GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
            TempButton.GetComponent<UIButton>().transform.Find("Label").GetComponent<UILabel>().transform.localPosition = new Vector3(
                    (fButton_width - NewWidth.x) / 2, 0, -1.0f);
            NGUITools.CalculateNextDepth(TempButton);
            NGUIMath.CalculateRelativeWidgetBounds(TempButton.transform);
            // The collider matches the background size, so a tap anywhere on the button registers.
            TempButton.GetComponent<BoxCollider>().center = TempButton.transform.Find("Background").transform.localPosition;
            TempButton.GetComponent<BoxCollider>().size =
                new Vector3(TempButton.transform.Find("Background").GetComponent<UISprite>().width, TempButton.transform.Find("Background").GetComponent<UISprite>().height, 0);
            TempButton.SetActive(true);
            fBtnPosition_x = fBtnPosition_x + TempButton.transform.Find("Background").GetComponent<UISprite>().width + 10;
            // A button that pushes x past the width moves to the start of the next row, 85 units
            // lower, and x continues after it.
            if (fBtnPosition_x > fMaxWidth) {
                fBtnPosition_x = 0;
                fBtnPosition_y = fBtnPosition_y - fButton_Default_Height - 10;
                TempButton.transform.localPosition = new Vector3(fBtnPosition_x - (fMaxWidth / 2), fBtnPosition_y, -1.0f);
                fBtnPosition_x = fBtnPosition_x + TempButton.transform.Find("Background").GetComponent<UISprite>().width + 10;
            }
        }
    }

    private void RandomIndexNumber(int iMaxNumber) {
        // Through array covariance, listArray is the same array as arrButtonWords, so ShuffleArray
        // is applied to the button words themselves, not a copy.
        object[] listArray = arrButtonWords;
        listArray.ShuffleArray();
    }

    private void ButtonEvent(GameObject ButtonObj) {
        int nCount = 0;
        string Answer = "";

        Answer = ButtonObj.transform.Find("Label").GetComponent<UILabel>().text;
        foreach (GameObject Obj in listLabelObj) {
            if (Obj.activeSelf == false) {
                if (Obj.GetComponent<UILabel>().text == Answer) {
                    Obj.SetActive(true);
                    Obj.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
                    PlayerPrefs.SetString("SENTENCE_MAKING_LOW_MODE_BTN_STATE", "N");
                    LabelAnswer.GetComponent<UILabel>().text = LabelAnswer.GetComponent<UILabel>().text + " " + Answer;
                    break;
                } else {
                    break;
                }
            }
        }

        //정답 확인 및 마지막 예문 만들기
        foreach (GameObject Obj in listLabelObj) {
            if (Obj.activeSelf == false) {
                nCount++;
            }
        }

        // On completion the gauge pauses and all objects are destroyed. Only the file name of
        // sound_nm is kept and joined under the contents root and goods_code folder. After a
        // time-out the MP3 is not opened, because TimeGauageOver has already started scoring.
        if (nCount == 0) {
            TimeGauage.SendMessage("PauseTimeGauage");
            DeleteLabelObject();
            var file_nm = Path.GetFileName(htNowData["sound_nm"].ToString());
            var mp3_path = "";
            mp3_path = Consts.contentsRootPath +ValueManager.getInstance.hashValue["goods_code"].ToString()+Path.DirectorySeparatorChar+file_nm;
            UnityEngine.Debug.Log("Trying to play file: " + mp3_path);
            if (!isTimegauageOver) {
                MP3Player.Open(mp3_path);
            }

        }
    }

    private void StartIndicator() {
        LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
    }

    private void StopIndicator() {
        LoadingManager.IndicatorStop();
    }
    private void OnOpenFinished(object sender,EventArgs e){
        // Stops the gauge and fades the background music to 0 over 0.5 before the sentence audio
        // plays.
        Study_TimeGauage_Manager.isItemState = false;
        TimeGauage.SendMessage("PauseTimeGauage");
        AudioSource audioSource = SoundManager.StoredAudioSource[Sound.BGM_STU_SM.Name()] as AudioSource;
        if (audioSource != null) {
            SoundManager.TweenVolumeTo(audioSource, 0.0f, 0.5f);
        }
        MP3Player.Play();
        }

    private void OnPlayFinished(object sender,EventArgs e){
        // Fades the music back to 0.3, then posts the score.
        AudioSource audioSource = SoundManager.StoredAudioSource[Sound.BGM_STU_SM.Name()] as AudioSource;
        if (audioSource != null) {
            SoundManager.TweenVolumeTo(audioSource, 0.3f, 0.5f);
        }
        StartCoroutine(initScore());
        }

    private void OnPlayError(object sender,EventArgs e){
        // Reports the missing file and shows an alert whose OK calls OnMp3NotFoundError.
        StartCoroutine(initErrorReportSend());
        OnShowAlert("COM_MSG_MP3_ERROR", "OnMp3NotFoundError");
        }

    private void OnMp3NotFoundError() {
        //mp3 파일이 없어도 넘어갈수있도록 함.
        Study_TimeGauage_Manager.isItemState = false;
        TimeGauage.SendMessage("PauseTimeGauage");
        StartCoroutine(initScore());
    }

    private void OnShowAlert(string msg, string event_ok) {
        PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController", "Event_OK_Target", this.gameObject, "Event_OK_Message", event_ok, "Set_Label", msg));
    }

    private void FeverStart(object sender, EventArgs e){
        // The fever count arrives as the event sender.
        iFeverCount = (int) sender;
    }

    private IEnumerator initErrorReportSend() {
        Hashtable ht = new Hashtable();

        // The error report sends an empty chap_sent_cd and division "S". A transport error throws
        // without showing a popup.
        ht.Add("goods_code", ExtensionMethods.getObject(ValueManager.getInstance.hashValue, "goods_code", "").ToString());
        ht.Add("chapter_code", ExtensionMethods.getObject(ValueManager.getInstance.hashValue, "chapter_code", "").ToString());
        ht.Add("chap_serv_type", "WR");
        ht.Add("chap_sent_cd", "");
        ht.Add("division", "S");
        ht.Add("report_content", "MP3 Not found.");

        WWW www = WWWFactory.create("tp4030", ht);
        WWWRetry retry = new WWWRetry( www , "tp4030", ht);
        yield return StartCoroutine( WWWFactory.isResult( retry ) );
        www = retry.WWW;
        if (!String.IsNullOrEmpty(www.error)) {
            throw new Exception(www.error);
        }
    }

    private IEnumerator initScore() {
        StartCoroutine("StartIndicator");

        Hashtable ht = new Hashtable();
        // Builds the tp4023 score request from the current sentence.
        ht.Add("goods_code", ValueManager.getInstance.hashValue["goods_code"].ToString());
        ht["chapter_code"] = ValueManager.getInstance.hashValues["chapter_code"];
        ht.Add("chap_sent_cd", strChapterSentCd);
        ht.Add("run_time", _runTime.Stop());

        // A time-out sends zero life and time. Otherwise remain_time is fTotalTime times 1000
        // minus runLifeTime; for example, 8 and 3000 give 5000.
        if (isTimegauageOver) {
            ht.Add("remain_life", ("0").ToString());
            ht.Add("remain_time", ("0").ToString());
        } else {
            ht.Add("remain_life", (Study_TimeGauage_Manager.iLifeCount).ToString());
            ht.Add("remain_time", (Study_TimeGauage_Manager.fTotalTime * 1000 - Study_TimeGauage_Manager.runLifeTime).ToString());
        }
        ht.Add("hint_view", ItemManager.iUseItemAmount);
        ht.Add("click_count", PlayerPrefs.GetInt("SENTENCE_MAKING_LOW_MODE_CLICK_COUNT").ToString());

        ht.Add("combo", ComboManager.getInstance.comboCount.ToString());
        ht.Add("fever", (iFeverCount + 1).ToString());

        // The gauge percentage is a third of the fill plus a third for each life beyond the first,
        // clamped to 0..100. Fill 0.5 with 3 lives gives 16.67 + 66.67 = 83.33. A time-out sends
        // 0.
        float fTimeGauge = TimeGauage.GetComponent<Study_TimeGauage_Manager>().TimeGauage.GetComponent<UISprite>().fillAmount * 100 / 3;
        int iLifeCount = Study_TimeGauage_Manager.iLifeCount - 1;
        if (iLifeCount <= 0) {
            iLifeCount = 0;
        }

        float fLastTimeGauge = fTimeGauge + iLifeCount * 100f / 3;
        if (isTimegauageOver) {
            fLastTimeGauge = 0;
        }
        if (fLastTimeGauge > 100) {
            fLastTimeGauge = 100;
        } else if (fLastTimeGauge < 0) {
            fLastTimeGauge = 0;
        }

        ht["gauge"] = fLastTimeGauge.ToString();
        ht.Add("try_again_count", _tryAgainCount.ToString());
        // Reset after being added, so each score reports only fever reached during its sentence.
        iFeverCount = 0;

        if (MissionYN.Equals("Y")) {
            ht["mission_seq"] = mission_seq;
        }

        WWW www = WWWFactory.create("tp4023", ht);
        WWWRetry retry = new WWWRetry( www , "tp4023", ht);
        yield return StartCoroutine( WWWFactory.isResult( retry ) );
        www = retry.WWW;

        // A transport error shows the network popup and throws, leaving the player on the popup.
        if (!String.IsNullOrEmpty(www.error)) {
            StartCoroutine("StopIndicator");
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
            throw new Exception(www.error);
        } else {
            Hashtable htBody = JSonUtils.JSONStringToHashtable(www.text);
            StartCoroutine("StopIndicator");

            ConnectScore(htBody);
        }
    }

    private void ConnectScore(Hashtable ht_Data) { //점수 계산이 성공적이면, 맞았는지 틀렸는지 보고 처리
        // On "0000" a time-out goes to the try-again panel. Otherwise result_yn chooses between
        // the clear screen and the try-again panel.
        if (ht_Data["result_code"].ToString().Equals("0000")) {
            if (isTimegauageOver) {
                GameObject tryAgainObject = TimeGauage.GetComponent<Study_TimeGauage_Manager>().TryAgain;
                tryAgainObject.SetActive(true);
                // After a time-out, remove_point is prefixed with "-" only when it is positive.
                if (int.Parse(ht_Data["remove_point"].ToString()) > 0) {
                    tryAgainObject.GetComponent<Study_TryAgain_Manager>().label.text = "-" + ht_Data["remove_point"].ToString();
                } else {
                    tryAgainObject.GetComponent<Study_TryAgain_Manager>().label.text = ht_Data["remove_point"].ToString();
                }
            } else {
                if (ht_Data["result_yn"].ToString().Equals("Y")) { //정답
                    Hashtable ht_Score_Setting = new Hashtable();
                    GameObject CongratulationsObj = Instantiate(Resources.Load("Prefabs/StepClear") as GameObject);
                    CongratulationsObj.transform.localPosition = new Vector3(0, 0, 0);
                    CongratulationsObj.transform.localScale = new Vector3(1, 1, 1);

                    ht_Score_Setting["add_point"] = ht_Data["add_point"].ToString();
                    ht_Score_Setting["plus_point"] = ht_Data["plus_point"].ToString();
                    ht_Score_Setting["score"] = ht_Data["score"].ToString();
                    ht_Score_Setting["high_score"] = ht_Data["high_score"].ToString();
                    ht_Score_Setting["starcount"] = ht_Data["starcount"].ToString();
                    ht_Score_Setting["MissionYN"] = MissionYN;
                    if (ht_Data["mission_info"] != null) {
                        ht_Score_Setting["mission_info"] = ht_Data["mission_info"] as Hashtable;
                    }
                    // The scores are stored in the static setting before SettingData is sent to
                    // the clear prefab.
                    GameScore_Multiscreen.ht_Score_Setting = ht_Score_Setting;
                    CongratulationsObj.SendMessage("SettingData");
                } else { //틀림
                    GameObject tryAgainObject = TimeGauage.GetComponent<Study_TimeGauage_Manager>().TryAgain;
                    tryAgainObject.SetActive(true);
                    // A wrong answer always shows remove_point with a "-" prefix.
                    tryAgainObject.GetComponent<Study_TryAgain_Manager>().label.text = "-" + ht_Data["remove_point"].ToString();
                }
            }
        } else { //오류

            // Any other result code shows the network failure popup.
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
        }
    }



    //-------- StageScore event setting

    private void StepScoreEnd(object sender,EventArgs e){
        TimeGauage.SendMessage("PauseTimeGauage");
        // After the score screen closes, the end of the list branches three ways. A cleared
        // mission goes to the mission chapter list. An uncleared mission refetches, starting again
        // from the first unpassed sentence. Normal mode goes to the chapter clear screen.
        // Otherwise the next sentence is built.
        if (_iDataListnumber == iTotalListCount) {
            if (MissionYN.Equals("Y")) {
                if (missionClear.Equals(true)) {
                    CommonFunction.MissionChapterListGo();
                } else {
                    _iDataListnumber = 0;
                    missionRestart = true;
                    // Clearing sentence_code makes initGameData pick the first unpassed sentence.
                    // The fetch shows the ready-go intro again, which builds that sentence.
                    ValueManager.getInstance.hashValue["sentence_code"] = "";
                    StartCoroutine("initGameData");
                }
            } else {
                _commonfunction.ChapterClearGo();
            }
        } else {
            SettingArrData();
        }

        }

    private void StepScoreReplay(object sender,EventArgs e){
        // Steps back so SettingArrData rebuilds the same sentence with freshly computed time.
        _iDataListnumber--;
        SettingArrData();
        }

    private void MissionRewardEnd(object sender,EventArgs e){
        TimeGauage.SendMessage("PauseTimeGauage");
        // Same end-of-list check without the mission branches.
        if (_iDataListnumber == iTotalListCount) {
            _commonfunction.ChapterClearGo();
        } else {
            SettingArrData();
        }

        }

    private void OnClickReplay(object sender, EventArgs e) {
        // Stopping every coroutine on this component cancels pending requests such as a score in
        // flight before the same sentence is rebuilt.
        StopAllCoroutines();
        MP3Player.Stop();
        _iDataListnumber--;
        SettingArrData();
    }

    private void OnClickMode(object sender, EventArgs e) {
        // Stores the current sentence and switches the preference to EXPERT. The study scene loads
        // only after the tp1053 log succeeds.
        ValueManager.getInstance.hashValue["sentence_code"] = strChapterSentCd;
        _iDataListnumber = 0;
        if (SceneManager.getInstance() != null) {
            ValueManager.getInstance.hashValue["study_kind"] = "gram";
            PlayerPrefs.SetString("SENTENCE_MODE", "EXPERT");

            Hashtable ht = new Hashtable();
            ht.Add("wr_game_type", "EXPERT");
            StartCoroutine(SavePlayingLog(ht, true));
        }
    }

    private void OnClickTutorial(object sender, EventArgs e) {
        // Clears the tutorial-played preference to "" and loads the study scene directly.
        ValueManager.getInstance.hashValue["sentence_code"] = strChapterSentCd;
        _iDataListnumber = 0;
        if (SceneManager.getInstance() != null) {
            ValueManager.getInstance.hashValue["study_kind"] = "gram";
            PlayerPrefs.SetString("SENTENCE_BASIC_TUTORIAL_PLAYED", "");
            SceneManager.getInstance().LoadScene(Scene.SC_STU_MAN.Attribute());
        }
    }


    private void OnClickPause(object sender, EventArgs e) {
        // Pausing freezes both the run timer and the sentence audio.
        _runTime.Pause();
        MP3Player.Pause();
    }

    private void OnClickPauseExit(object sender, EventArgs e) {
        // Leaving pause resumes the timer and calls MP3Player.Play.
        _runTime.Resume();
        MP3Player.Play();
    }
    
    private void TimeGauageOver(object sender, EventArgs e) {
        // Scoring starts at once; ButtonEvent will not open the MP3 after this.
        isTimegauageOver = true;
        StartCoroutine("initScore");
    }

    private void TryAgain_Replay(object sender, EventArgs e) {
        // Counts the retry and steps back. The flag makes SettingArrData give 1.5 times the
        // previous time.
        _tryAgainCount = _tryAgainCount + 1;
        _iDataListnumber--;
        _isTryAgainReplay = true;
        SettingArrData();
    }

    private void TryAgain_Next(object sender, EventArgs e) {
        // Resets the retry count, then follows the same three-way end-of-list logic as
        // StepScoreEnd.
        _tryAgainCount = 0;
        if (_iDataListnumber == iTotalListCount) {
            if (MissionYN.Equals("Y")) {
                if (missionClear.Equals(true)) {
                    CommonFunction.MissionChapterListGo();
                } else {
                    _iDataListnumber = 0;
                    missionRestart = true;
                    ValueManager.getInstance.hashValue["sentence_code"] = "";
                    StartCoroutine("initGameData");
                }
            } else {
                _commonfunction.ChapterClearGo();
            }
        } else {
            SettingArrData();
        }

    }

    void OnDestroy() {
        // Stops the run timer, returns the session to LOBBY, stops the background music, and
        // removes every static handler added in Start.
        _runTime.Stop();
        BattleSocketManager.ChangeChannelState(SessionStateType.LOBBY);
        AudioSource audioSource = SoundManager.StoredAudioSource[Sound.BGM_STU_SM.Name()] as AudioSource;
        if (audioSource != null) {
            audioSource.Stop();
        }
        ReadyGoInit.ReadyGoEnd-=ReadyGoEnd;
        GameScore_Multiscreen.StepScoreEnd-=StepScoreEnd;
        GameScore_Multiscreen.StepScoreReplay-=StepScoreReplay;
        MissionReward.MissionRewardEnd-=MissionRewardEnd;
        MP3Player.OnPlayFinished-=OnPlayFinished;
        MP3Player.OnOpenFinished-=OnOpenFinished;
        MP3Player.OnPlayError-=OnPlayError;
        Study_TimeGauage_Manager.OnClickReplay-=OnClickReplay;
        Study_TimeGauage_Manager.OnClickMode-=OnClickMode;
        Study_TimeGauage_Manager.OnClickTutorial-=OnClickTutorial;
        Study_TimeGauage_Manager.OnClickPauseExit-=OnClickPauseExit;
        Study_TimeGauage_Manager.OnClickPause-=OnClickPause;
        Study_TimeGauage_Manager.TimeGauageOver-=TimeGauageOver;
        Study_TryAgain_Manager.TryAgain_Replay-=TryAgain_Replay;
        Study_TryAgain_Manager.TryAgain_Next-=TryAgain_Next;
        ComboManager.FeverStart-=FeverStart;
    }

    private IEnumerator SavePlayingLog(Hashtable ht_input, bool loadScene = false) {
        // Posts the log. A transport error throws before any scene is loaded.
        WWW www = WWWFactory.create("tp1053", ht_input);
        WWWRetry retry = new WWWRetry( www , "tp1053", ht_input);
        yield return StartCoroutine( WWWFactory.isResult( retry ) );
        www = retry.WWW;

        if (!String.IsNullOrEmpty(www.error)) {
            throw new Exception(www.error);
        } else {
            // Only the mode switch passes loadScene, so the scene change waits for the log
            // response.
            if (loadScene) {
                SceneManager.getInstance().LoadScene(Scene.SC_STU_MAN.Attribute());
            }
        }
    }
}
