/*
 * Loads and shows one book's detail view, then lets the user download it, open its PDF, start a
 * study mode or post a rating. ShowDetailWindowInit records the goods code and starts
 * initSceneData, which fetches "tp3030" and passes the result to SetDataForItems. SetDataForItems
 * fills the slider, child components, shared ValueManager values and the label sprite, then calls
 * DownloadStateSetting to choose between the download button and the education buttons. A download
 * goes BookDownLoadStart, OKPressedWifi, initDownLoad ("tp3061"), DownLoadFileList,
 * ContentsHelper, and ends in OnDownloadFinished or OnError. Many steps are reached through
 * SendMessage or StartCoroutine by method name, so renaming them breaks those calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;
using System.Diagnostics;

public class TP300_BookListDetail : MonoBehaviour
{
    private CommonFunction _commonFunction = new CommonFunction();

    /// <summary>
    /// Replaced as a whole by each "tp3030" response in SetDataForItems. DownloadStateSetting may
    /// set my_yn in it, and the button, download, PDF, popup and study methods all read from it.
    /// </summary>
    Hashtable detailData = new Hashtable();

    public GameObject detailWindow;
    public UISprite books;

    /// <summary>
    /// Sprite names indexed as recommend (0), finish (1) and sample (2). SetDataForItems checks
    /// complete_yn first, then sample_yn, then recommend_yn, so a book flagged both complete and
    /// sample shows index 1.
    /// </summary>
    private string[] booksNames = new string[]{"library_list_book_label_recommend", "library_list_book_label_finish",
		"library_list_book_label_sample"};

    /// <summary>
    /// Download guard. BookDownLoadStart sets it to 0, and OKPressedWifi returns when it is above 0
    /// and otherwise raises it to 1. A second OK therefore starts nothing until BookDownLoadStart
    /// runs again.
    /// </summary>
    private int selgoodscodeidx = 0;
    /// <summary>
    /// Set by ShowDetailWindowInit and sent as goods_code in the tp3030, tp3061, tp3031 and tp3050
    /// requests.
    /// </summary>
    public string sel_goods_code = "";

    /// <summary>
    /// Cached in Awake because GameObject.Find cannot locate these objects again once they are
    /// deactivated.
    /// </summary>
    private GameObject DownLoadButton;
    private GameObject EducationButtons;

    #region PDF 변수
    /// <summary>
    /// Shared by LoadPDFFile and SaveToFile. SaveToFile writes to whatever fullPath holds when it
    /// runs, so a new LoadPDFFile call changes the target.
    /// </summary>
    string fullPath = string.Empty;
    string fileName = string.Empty;
    #endregion

    //tip

    private ArrayList htTip;
    /// <summary>
    /// htTip holds tip hashtables that each need a "message" key; tipIdx is the one on screen.
    /// OKPressedWifi resets both, setTipList fills htTip, and setTipContents picks and shows an
    /// entry.
    /// </summary>
    private int tipIdx = 0;

    #region 다운로드 버튼의 intance 찾아냄
    /// <summary>
    /// GameObject.Find only returns active objects, so every object looked up here must be active
    /// when Awake runs. A null result makes the SetActive or GetComponent call that follows throw.
    /// </summary>
    void Awake()
    {
        DownLoadButton = GameObject.Find("btn_download");
        EducationButtons = GameObject.Find("TP300_BookEduList");

        DownLoadButton.SetActive(false);
        EducationButtons.SetActive(false);

        GameObject.Find("DetailMenuButtons").transform.Find("btn_my").gameObject.SetActive(true);
        GameObject.Find("DetailMenuButtons").transform.Find("btn_category").gameObject.SetActive(true);
        GameObject.Find("DetailMenuButtons").transform.Find("btn_program").gameObject.SetActive(true);
        GameObject.Find("btn_search_detail").SetActive(true);

        // Movie, PDF and ebook stay greyed until DownloadStateSetting or OnDownloadFinished
        // decides from the loaded data.
        GameObject.Find("TP300_DetailButtons/btn_movie").GetComponent<UIButton>().DisableButtonSprite();
        GameObject.Find("btn_pdf").GetComponent<UIButton>().DisableButtonSprite();
        GameObject.Find("TP300_DetailButtons/btn_ebook").GetComponent<UIButton>().DisableButtonSprite();
    }
    #endregion

    #region Destroy
    /// <summary>
    /// ContentsHelper's events are static. Without removing these handlers, a later download would
    /// still call into this destroyed component.
    /// </summary>
    void OnDestroy()
    {
        ContentsHelper.OnDownloadFinished -= OnDownloadFinished;
        ContentsHelper.OnError -= OnError;

    }
    #endregion



    #region ShowDetailWindow

    /// <summary>
    /// Entry point for a new book: store the code, slide the category browser popup, then start
    /// loading and showing.
    /// </summary>
    void ShowDetailWindowInit(string goods_code)
    {
        sel_goods_code = goods_code;

        GameObject browser = GameObject.Find("TP300_UIRootPopup/Camera/Anchor/PopupSearch/categoryWindow");
        if (browser != null)
        {
            browser.transform.localPosition = browser.transform.localPosition;

            //2018.02.03.레이아웃 수정되면서 브라우저 가림 현상 수정.
            Vector3 pos = new Vector3(browser.transform.localPosition.x, 280,
                browser.transform.localPosition.z);
            // Only y changes, to 280, over 0.1 seconds with ease-in; x and z keep their current
            // values.
            TweenPosition.Begin(browser, 0.1f, pos).method = UITweener.Method.EaseIn;
        }

        ShowDetailWindowStart();
    }

    /// <summary>
    /// The fetch runs as a coroutine, so the window is asked to show in the same frame and its data
    /// arrives later through SetDataForItems.
    /// </summary>
    void ShowDetailWindowStart()
    {
        StartCoroutine("initSceneData");

        GameObject popupRoot = GameObject.FindGameObjectWithTag("UIRootDetail");
        if (popupRoot != null)
        {
            popupRoot.SendMessage("ShowDetailWindow");
        }
    }

    #endregion

    #region Web 호출

    /// <summary>
    /// Publishes the goods code to ValueManager, runs the tp3030 request under WWWRetry, and hands
    /// a result_code "0000" response to SetDataForItems. Any other code gets the same failure popup
    /// as a network error.
    /// </summary>
    IEnumerator initSceneData()
    {
        if (ValueManager.getInstance != null)
        {
            ValueManager.getInstance.hashValue["goods_code"] = sel_goods_code;
        }

        StartCoroutine("StartIndicator");

        Hashtable userinfo = new Hashtable();
        userinfo.Add("goods_code", sel_goods_code);

        WWW w = WWWFactory.create("tp3030", userinfo);

        WWWRetry wr = new WWWRetry(w, "tp3030", userinfo);
        yield return StartCoroutine( WWWFactory.isResult(wr));
        // The finished request is read back from the retry wrapper rather than from the original
        // w.
        w = wr.WWW;

        // A failed request stops the indicator and shows a popup whose OK leads back to the main
        // scene. The throw then ends the coroutine.
        if (!string.IsNullOrEmpty(w.error))
        {
            StopIndicator();
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);

            throw new Exception(w.error);
        }

        StartCoroutine("StopIndicator");

        Hashtable ht_output = JSonUtils.JSONStringToHashtable(w.text);

        if (ht_output["result_code"].ToString() == "0000")
        {
            SetDataForItems(ht_output);
        }
        else
        {
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
        }

    }

    /// <summary>
    /// OK target of every failure popup in this class; returns to the main scene.
    /// </summary>
    void NetworkOKPressed()
    {
        if (SceneManager.getInstance() != null)
        {
            SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
        }
    }

    void StartIndicator()
    {
        LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
    }

    void StopIndicator()
    {
        LoadingManager.IndicatorStop();
    }
    #endregion

    #region 컨텐츠 데이타 정리

    /// <summary>
    /// proc_per arrives as text such as "45%": the "%" is stripped, giving 45, which becomes the
    /// label "45%" and the fill amount 0.45. A missing value defaults to "0".
    /// </summary>
    void SetDataForItems(Hashtable list)
    {
        detailData = list;

        Single proc_per = Convert.ToSingle((detailData.getObject("proc_per", "0").ToString()).Replace("%", ""));

        GameObject slider = GameObject.Find("SliderBar");
        (slider.transform.Find("Label")).GetComponent<UILabel>().text = (proc_per) + "%";
        (slider.transform.Find("Slider")).GetComponent<UISprite>().fillAmount = proc_per / 100;

        GameObject parent = detailWindow;
        // Every component under detailWindow that has these methods receives the whole response
        // table.
        parent.BroadcastMessage("LoadTextureFromFileOrWWW", detailData);

        parent.BroadcastMessage("LoadText", detailData);

        if (ValueManager.getInstance != null)
        {
            ValueManager.getInstance.hashValues["goods_code"] = sel_goods_code.ToString();
            ValueManager.getInstance.hashValue["goods_name"] = detailData.getObject("goods_name", "").ToString();

            // Each yes/no flag defaults to "N" when absent, so code that reads ValueManager sees
            // this book's flags or "N".
            ValueManager.getInstance.hashValue["voca_yn"] = detailData.getObject("voca_yn", "N").ToString();
            ValueManager.getInstance.hashValue["gram_yn"] = detailData.getObject("gram_yn", "N").ToString();
            ValueManager.getInstance.hashValue["speak_yn"] = detailData.getObject("speak_yn", "N").ToString();
            ValueManager.getInstance.hashValue["lc_yn"] = detailData.getObject("lc_yn", "N").ToString();
            ValueManager.getInstance.hashValue["mov_yn"] = detailData.getObject("mov_yn", "N").ToString();
            ValueManager.getInstance.hashValue["svoca_yn"] = detailData.getObject("svoca_yn", "N").ToString();
            ValueManager.getInstance.hashValue["dic_yn"] = detailData.getObject("dic_yn", "N").ToString();

            ValueManager.getInstance.hashValue["ebook_url"] = detailData.getObject("ebook_url", "").ToString();
        }

        if (detailData.getObject("complete_yn", "N").ToString() == "Y")
        {
            books.enabled = true;
            books.spriteName = booksNames[1];
        }
        else if (detailData.getObject("sample_yn", "N").ToString() == "Y")
        {
            books.enabled = true;
            books.spriteName = booksNames[2];
        }
        else if (detailData.getObject("recommend_yn", "N").ToString() == "Y")
        {
            books.enabled = true;
            books.spriteName = booksNames[0];
        }
        else
        {
            books.enabled = false;
        }

        DownloadStateSetting();

    }


    void DownloadStateSetting()
    {

        // Guest and free logins are treated as owning the book, so only the local-file check
        // decides for them.
        string loginType = PlayerPrefs.GetString("LOGIN_TYPE");

        if (loginType.Equals("guest") || loginType.Equals("free"))
        {
            detailData["my_yn"] = "Y";
        }

        // A missing goods_version counts as "1". The book is ready only when that version exists
        // locally and my_yn is "Y"; otherwise the download button is shown.
        if (ContentsHelper.ExistsProduct(detailData.getObject("goods_code", "").ToString(), detailData.getObject("goods_version", "1").ToString())
             && detailData.getObject("my_yn", "N").ToString() == "Y")
        {

            settingEduButton();

            if (detailData.getObject("mov_yn", "N").ToString() == "N")
            {
                GameObject.Find("TP300_DetailButtons/btn_movie").GetComponent<UIButton>().DisableButtonSprite();
            }
            else
            {
                GameObject.Find("TP300_DetailButtons/btn_movie").GetComponent<UIButton>().EnableButtonSprite();
            }

            // The PDF button is enabled only for a non-empty pdf_explain, the same field
            // getBookPDFDown opens.
            if (detailData.getObject("pdf_explain", "").ToString() == "")
            {
                GameObject.Find("btn_pdf").GetComponent<UIButton>().DisableButtonSprite();
            }
            else
            {
                GameObject.Find("btn_pdf").GetComponent<UIButton>().EnableButtonSprite();
            }


            if (string.IsNullOrEmpty(detailData.getObject("ebook_url", "").ToString()))
                GameObject.Find("TP300_DetailButtons/btn_ebook").GetComponent<UIButton>().DisableButtonSprite();
            else
                GameObject.Find("TP300_DetailButtons/btn_ebook").GetComponent<UIButton>().EnableButtonSprite();

        }
        else
        {
            if (DownLoadButton != null)
            {
                DownLoadButton.SetActive(true);
            }

            if (EducationButtons != null)
            {
                EducationButtons.SetActive(false);
            }

            // The list button stays disabled until settingEduButton enables it.
            GameObject.Find("LeftObject/btn_list").GetComponent<UIButton>().DisableButtonSprite();
            GameObject.Find("TP300_DetailButtons/btn_movie").GetComponent<UIButton>().DisableButtonSprite();
        }
    }

    #endregion

    #region 컨텐츠 다운로드

    /// <summary>
    /// This is the download entry point, reached either straight away or from the OK of the
    /// mobile-data warning. The socket channel is paused for the download and set back to connected
    /// in OnDownloadFinished, or in OnError when the download is given up.
    /// </summary>
    void OKPressedWifi()
    {
        // Ignores repeat OKs while this download attempt is in progress.
        if (selgoodscodeidx > 0) return;

        BattleSocketManager.ChangeChannelState(com.timecontents.tp.client.SessionStateType.PAUSE);

        // Emptying the tip list lets initDownLoad take the tip_list from the new response, because
        // it only fills an empty list.
        tipIdx = 0;
        htTip = new ArrayList();

        selgoodscodeidx++;
        StartCoroutine(initDownLoad());

    }

    //다운로드 버튼 누룰때 넷웍이 폰블레이면 알림창 뛰움

    void BookDownLoadStart()
    {
        String setStr = "LIB_POPUP_MSG_NETWORK";

        // Each button press re-arms the guard so OKPressedWifi can start a download.
        selgoodscodeidx = 0;

        if (NetworkCheck.getInstance != null)
        {
            // On carrier data, a warning popup asks first: OK goes to OKPressedWifi, Cancel to
            // CancelPressed. On any other network type the download starts at once.
            if (NetworkReachability.ReachableViaCarrierDataNetwork.ToString().Equals(NetworkCheck.getInstance.getNetwork()))
            {
                PopupManager.SelectWindow(PopupManager.Hash(
                                               "Controller_Name", "Prefabs/SelectWindowController",
                                               "Event_OK_Target", this.gameObject, "Event_OK_Message", "OKPressedWifi",
                                               "Event_Cancel_Target", this.gameObject, "Event_Cancel_Message", "CancelPressed",
                                               "Set_Label", setStr
                                           ));
            }
            else
            {
                OKPressedWifi();
            }
        }
        else
        {
            // With no NetworkCheck instance the network type is unknown, so the same warning is
            // shown.
            PopupManager.SelectWindow(PopupManager.Hash(
                                           "Controller_Name", "Prefabs/SelectWindowController",
                                           "Event_OK_Target", this.gameObject, "Event_OK_Message", "OKPressedWifi",
                                           "Event_Cancel_Target", this.gameObject, "Event_Cancel_Message", "CancelPressed",
                                           "Set_Label", setStr
                                       ));
        }
    }

    /// <summary>
    /// Requests tp3061 for the download URL and tips. On a network error it sets the socket channel
    /// back to connected, because OKPressedWifi paused it.
    /// </summary>
    IEnumerator initDownLoad()
    {
        StartCoroutine("StartIndicator");

        Hashtable ht_input = new Hashtable();
        ht_input.Add("goods_code", sel_goods_code);

        WWW www = WWWFactory.create("tp3061", ht_input);
        WWWRetry wr = new WWWRetry(www, "tp3061" , ht_input);
        yield return StartCoroutine(WWWFactory.isResult(wr));
        www = wr.WWW;

        if (!string.IsNullOrEmpty(www.error))
        {
            StopIndicator();
            BattleSocketManager.ChangeChannelState(com.timecontents.tp.client.SessionStateType.CONNECTED);
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
            throw new Exception(www.error);
        }

        StartCoroutine("StopIndicator");

        Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);

        if (ht_output["tip_list"] != null)
        {
            if (htTip == null || htTip.Count < 1)
            {
                this.SendMessage("setTipList", ht_output["tip_list"]);
            }
        }

        // Waits half a second before starting the file download.
        yield return new WaitForSeconds(0.5f);

        // A missing file_url is passed on as an empty string.
        this.SendMessage("DownLoadFileList", ht_output.get("file_url", ""));

    }

    /// <summary>
    /// Copies the tips in order by index. Every element must be a Hashtable, or the foreach cast
    /// throws.
    /// </summary>
    private void setTipList(IList lst)
    {
        int iCnt = 0;
        foreach (Hashtable _ht in lst)
        {
            htTip.Add((Hashtable)lst[iCnt]);
            iCnt++;
        }
    }

    /// <summary>
    /// Removing each handler before adding it keeps one subscription per handler however many
    /// downloads run.
    /// </summary>
    void DownLoadFileList(string fileUrl)
    {
        ContentsHelper.OnDownloadFinished -= OnDownloadFinished;
        ContentsHelper.OnError -= OnError;

        ContentsHelper.OnDownloadFinished += OnDownloadFinished;
        ContentsHelper.OnError += OnError;

        Hashtable file1 = new Hashtable();
        file1["product_id"] = detailData.getObject("goods_code", "").ToString();
        file1["product_version"] = detailData.getObject("goods_version", "1").ToString();
        file1["product_url"] = fileUrl;




        List<Hashtable> productList = new List<Hashtable>();
        productList.Add(file1);


        // The progress window gets the book name as its label and this object as the target of its
        // full-gauge message.
        LoadingManager.ProgressbarWindow(LoadingManager.Hash("Controller_Name", "Prefabs/TP300_ProgressbarController",
                                                              "Event_FullGage_Target", this.gameObject, "Event_FullGage_Message", "ProgressbarFullGage",
                                                              "Set_Label", detailData.getObject("goods_name", "").ToString()));

        // A tip is shown before the download starts, so it is visible while the progress bar runs.
        setTipContents();
        ContentsHelper.DownloadProducts(productList);
    }

    /// <summary>
    /// Makes up to 20 random draws for an index different from tipIdx. With three tips and tipIdx
    /// 0, a first draw of 2 sets tipIdx to 2. With one tip every draw is 0, so the index stays 0.
    /// </summary>
    void setTipContents()
    {
        for (int i = 0; i < 20; i++)
        {
            // With an empty list Range(0, 0) returns 0, and the label update below is skipped by
            // the count check.
            int iNum = UnityEngine.Random.Range(0, htTip.Count);

            if (tipIdx != iNum)
            {
                tipIdx = iNum;
                break;
            }
        }

        GameObject.Find("Btn_tip_next").GetComponent<UIButton>().VisibleOnButtonSprite();
        if (htTip.Count > 0)
        {
            GameObject.Find("txt_tip_contents").GetComponent<UILabel>().text
                = ((Hashtable)htTip[tipIdx])["message"].ToString();
        }
    }

    /// <summary>
    /// Only the socket channel is restored. The guard stays at 1 until BookDownLoadStart runs
    /// again.
    /// </summary>
    void OnError(object sender, ContentsHelperEventArgs e)
    {
        BattleSocketManager.ChangeChannelState(com.timecontents.tp.client.SessionStateType.CONNECTED);
    }

    /// <summary>
    /// Restores the socket channel, then switches to the education buttons. A "normal" login
    /// registers the book through tp3031 first; other logins switch at once. The movie, PDF and
    /// ebook toggles repeat those in DownloadStateSetting.
    /// </summary>
    void OnDownloadFinished(object sender, ContentsHelperEventArgs e)
    {
        BattleSocketManager.ChangeChannelState(com.timecontents.tp.client.SessionStateType.CONNECTED);

        if (DownLoadButton != null)
        {
            if (PlayerPrefs.GetString("LOGIN_TYPE").Equals("normal"))
            {
                StartCoroutine("startMybookAddDetail");
            }
            else
            {
                settingEduButton();
            }

            if (detailData.getObject("mov_yn", "N").ToString() == "N")
            {
                GameObject.Find("TP300_DetailButtons/btn_movie").GetComponent<UIButton>().DisableButtonSprite();
            }
            else
            {
                GameObject.Find("TP300_DetailButtons/btn_movie").GetComponent<UIButton>().EnableButtonSprite();
            }

            if (detailData.getObject("pdf_explain", "").ToString() == "")
            {
                GameObject.Find("btn_pdf").GetComponent<UIButton>().DisableButtonSprite();
            }
            else
            {
                GameObject.Find("btn_pdf").GetComponent<UIButton>().EnableButtonSprite();
            }

            if (string.IsNullOrEmpty(detailData.getObject("ebook_url", "").ToString()))
                GameObject.Find("TP300_DetailButtons/btn_ebook").GetComponent<UIButton>().DisableButtonSprite();
            else
                GameObject.Find("TP300_DetailButtons/btn_ebook").GetComponent<UIButton>().EnableButtonSprite();
        }
    }

    /// <summary>
    /// Sends tp3031 for this goods code. Result codes "0000" and "3000" both lead to the education
    /// buttons.
    /// </summary>
    IEnumerator startMybookAddDetail()
    {
        StartCoroutine("StartIndicator");

        Hashtable ht_input = new Hashtable();
        ht_input.Add("goods_code", sel_goods_code);

        WWW www = WWWFactory.create("tp3031", ht_input);

        WWWRetry wr = new WWWRetry(www, "tp3031", ht_input);

        yield return StartCoroutine(WWWFactory.isResult(wr));
        www = wr.WWW;

        if (!string.IsNullOrEmpty(www.error))
        {
            StopIndicator();
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
            throw new Exception(www.error);
        }

        Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);

        // Stops every coroutine on this component, including any load still waiting. This method
        // still runs to its end because no yield follows.
        StopAllCoroutines();

        StartCoroutine("StopIndicator");

        if (ht_output["result_code"].ToString() == "0000" || ht_output["result_code"].ToString() == "3000")
        {
            settingEduButton();
        }
    }

    /// <summary>
    /// Each button's type comes from the third "_" part of its parent's name: a parent named
    /// a_b_voca gives "voca". That type selects voca_proc (default "1/1"), voca_chapter_code,
    /// voca_yn and voca_complete_yn. A parent name with fewer than three parts throws.
    /// </summary>
    private void settingEduButton ()
    {
        if (DownLoadButton != null)
        {
            DownLoadButton.SetActive(false);
        }

        if (EducationButtons != null)
        {
            EducationButtons.SetActive(true);

            UIButton[] educationButtons = EducationButtons.GetComponentsInChildren<UIButton>();

            string typeName = "";
            for (int i = 0; i < educationButtons.Length; i++)
            {
                // Each button needs at least two UISprites below it. The one at index 1 is shown
                // only when both the type's _yn and _complete_yn are "Y".
                UISprite[] cs = educationButtons[i].GetComponentsInChildren<UISprite>();
                typeName = educationButtons[i].transform.parent.name.Split(Convert.ToChar("_"))[2].ToString();

                detailData.getObject(typeName + "_proc", "1/1").ToString().Split(Convert.ToChar("/"));

                (educationButtons[i].transform.parent.Find("txt_count")).GetComponent<UILabel>().text = detailData.getObject(typeName + "_proc", "1/1").ToString();
                (educationButtons[i].transform.parent.Find("txt_chapter_code")).GetComponent<UILabel>().text =
                    (detailData.getObject(typeName + "_chapter_code", "") + "").ToString();

                if (detailData.getObject(typeName + "_yn", "N").ToString() == "Y")
                {
                    educationButtons[i].EnableButtonSprite();

                    if (detailData.getObject(typeName + "_complete_yn", "").ToString() == "Y")
                    {
                        cs[1].enabled = true;
                    }
                    else
                    {
                        cs[1].enabled = false;
                    }
                }
                else
                {
                    educationButtons[i].DisableButtonSprite();

                    cs[1].enabled = false;
                }
            }

            // Enabled here because the not-owned branch of DownloadStateSetting disables it.
            GameObject.Find("LeftObject/btn_list").GetComponent<UIButton>().EnableButtonSprite();
        }
    }

    /// <summary>
    /// Sends the detail table to an open PopupWindow-tagged object, or creates the popup root
    /// prefab and sends it there.
    /// </summary>
    void setBookDetail()
    {
        GameObject popupRoot = GameObject.FindGameObjectWithTag("PopupWindow");
        if (popupRoot != null)
        {
            popupRoot.SendMessage("ShowBookDetailWindow", detailData);
        }
        else
        {
            GameObject obj = Instantiate(Resources.Load("Prefabs/TP300_UIRootPopup")) as GameObject;
            obj.SendMessage("ShowBookDetailWindow", detailData);
            
        }
    }

    #endregion

    #region PDF
    /// <summary>
    /// An empty pdf_explain has no ".pdf" extension, so LoadPDFFile stops at once.
    /// </summary>
    void getBookPDFDown()
    {
        string fileNames = detailData.getObject("pdf_explain", "").ToString();
        StartCoroutine("LoadPDFFile", fileNames);
    }

    private static bool IsPDFFile(string path)
    {
        // The comparison ignores case, so "Guide.PDF" passes.
        return string.Equals(Path.GetExtension(path), ".pdf", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The local copy lives at contentsRootPathPDF + "PDF" + separator + file name. An existing
    /// copy is opened with the system's default handler. Otherwise the file is downloaded, saved
    /// and then opened.
    /// </summary>
    IEnumerator LoadPDFFile(String fName)
    {
        if (fName != null)
        {
            fileName = Path.GetFileName(fName.ToString());
            if (!IsPDFFile(fileName))
            {
                yield break;
            }
            fullPath = Consts.contentsRootPathPDF +
                        "PDF" + Path.DirectorySeparatorChar.ToString() + fileName;

            WWW www;

            if (System.IO.File.Exists(fullPath))
            {
                www = new WWW("file: //" + fullPath);
                yield return www;
                 try
				{
					System.Diagnostics.Process.Start(fullPath);
				}catch{}
			}
            else
            {
                string strPDFUrl = fName.ToString();
                // A leading "/" marks a path on the server: "/files/a b.pdf" becomes domain_url +
                // "/files/a%20b.pdf". Only spaces are encoded.
                if (strPDFUrl.StartsWith("/"))
                {
                    strPDFUrl = Consts.domain_url + strPDFUrl.Replace(" ", "%20");
                }
                www = new WWW(strPDFUrl);
                yield return www;
                // StartCoroutine runs SaveToFile up to its first yield at once, so the bytes are
                // written before the Dispose below.
                StartCoroutine("SaveToFile", www);
            }
            www.Dispose();
            www = null;
        }
    }

    /// <summary>
    /// Writes only when the request had no error and creates the folder first. Write exceptions are
    /// dropped. After one frame it tries to open fullPath in either case, and any exception from
    /// opening is dropped.
    /// </summary>
    IEnumerator SaveToFile(WWW www)
    {
        if (String.IsNullOrEmpty(www.error))
        {
            string directoryPath = Path.GetDirectoryName(fullPath);

            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            try
            {
                System.IO.File.WriteAllBytes(fullPath, www.bytes);
            }
            catch (Exception)
            {
            }
        }
        yield return null;
		try
		{
			System.Diagnostics.Process.Start(fullPath);
		}catch{}
	}
    #endregion

    /// <summary>
    /// Cancel target of the mobile-data warning. The guard and socket channel are left as they are.
    /// </summary>
    void CancelPressed()
    {
    }

    ///////////학습시작

    void BookSelectStudyStart(string targetValue)
    {
        // The first "_" part of targetValue picks the study kind. For "voca_start" that is "voca",
        // and its voca_chapter_code becomes chapter_code with the sentence code cleared.
        if (ValueManager.getInstance != null)
        {
            string kindName = targetValue.Split(Convert.ToChar("_"))[0].ToString();

            ValueManager.getInstance.hashValues["chapter_code"] = detailData.getObject(kindName + "_chapter_code", "").ToString();
            ValueManager.getInstance.hashValue["study_kind"] = kindName;
            ValueManager.getInstance.hashValue["sentence_code"] = "";

            CommonFunction.SentenceSelectClick();
        }
    }



    ///리뷰

    void ReviewWriteOK(string ratingValue)
    {
        // The rating is forwarded to the coroutine by method name.
        StartCoroutine("ReviewWriteOKSave", ratingValue);
    }

    /// <summary>
    /// Sends tp3050 with the rating and an empty comment. On "0000" it closes the review window and
    /// reruns initSceneData to reload the detail. Otherwise it shows result_message and closes the
    /// window. A network error also closes the window before the failure popup.
    /// </summary>
    IEnumerator ReviewWriteOKSave(string ratingValue)
    {
        StartCoroutine("StartIndicator");

        Hashtable userinfo = new Hashtable();
        userinfo.Add("goods_code", sel_goods_code);
        userinfo.Add("starpoint", ratingValue);
        userinfo.Add("comment", "");

        WWW www = WWWFactory.create("tp3050", userinfo);

        WWWRetry wr = new WWWRetry(www, "tp3050", userinfo);
        yield return StartCoroutine(WWWFactory.isResult(wr));
        www = wr.WWW;

        if (!string.IsNullOrEmpty(www.error))
        {
            StopIndicator();
            GameObject reviewPopup = GameObject.FindGameObjectWithTag("PopupWindow");
            if (reviewPopup != null)
            {
                reviewPopup.SendMessage("DestroyReviewWriteWindow");
            }
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
            throw new Exception(www.error);
        }

        Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);

        StartCoroutine("StopIndicator");

        GameObject popupRoot = GameObject.FindGameObjectWithTag("PopupWindow");
        if (ht_output["result_code"].ToString() == "0000")
        {
            if (popupRoot != null)
            {
                popupRoot.SendMessage("DestroyReviewWriteWindow");
            }

            StartCoroutine("initSceneData");
        }
        else
        {
            CommonFunction.MessageBox(ht_output["result_message"].ToString());
            if (popupRoot != null)
            {
                popupRoot.SendMessage("DestroyReviewWriteWindow");
            }
        }
    }
}
