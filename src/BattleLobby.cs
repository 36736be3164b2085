/*
 * Runs the battle lobby scene: it loads the lobby state from the server, shows the ranking, the
 * selected book and the service (round) buttons, and starts quick or friend matches. Start calls
 * StartLoadData, which fetches job tp4102 and stores the response in detailData; every later
 * decision reads battle_option and goods_list from that table. Choosing a book or a service posts
 * job tp1053 through StartSendData and then fetches tp4102 again so detailData matches the server.
 * BattleLobbyClickEventReceiver drives most of this by calling public methods and sending messages
 * to the private ones, and GameStartCheck hands the chosen book and service to ValueManagerBattle
 * and BattleSocketManager.
 */
using System.Collections;
using UnityEngine;

public class BattleLobby : MonoBehaviour
{
    public GameObject EducationButtons;

    public UILabel Goods_Name;

    public GameObject RankingList;

    public GameObject quickMatch;
    public GameObject library;
    public GameObject fire;
    public GameObject btnQuickMatch;
    public GameObject goodsNewImage;

    private ArrayList rankDataHolder = new ArrayList();

    private Hashtable detailData;

    /// <summary>
    /// Either a friend's member number or the sentinel "QUICKMATCH"; GameStartCheck picks the
    /// socket call from it.
    /// </summary>
    private string friend_member_no;
    /// <summary>
    /// Service type from battle_option, such as WR2 or VO; it becomes
    /// ValueManagerBattle.Battle_Service_Type when a match starts.
    /// </summary>
    private string SelectEduKind;
    private string goods_code;

    private string battleChapServType;

    private GameObject guideFinger;

    void Awake()
    {
        // Any music still playing is stopped before the lobby theme starts looping; OnDestroy
        // stops that same stored source.
        CommonFunction.BGMPlayStop();
        SoundManager.PlaySound(Sound.BGM_BATTLE_LOBBY, true);
        ValueManagerBattle.getInstance.IsBattleLobby = true;
    }

    void OnDestroy()
    {
        AudioSource audio = SoundManager.StoredAudioSource[Sound.BGM_BATTLE_LOBBY.Name()] as AudioSource;
        if (audio != null)
        {
            audio.Stop();
        }

        ValueManagerBattle.getInstance.IsBattleLobby = false;
    }

    // Use this for initialization
    void Start()
    {
        // The flag is cleared before the result prefab is made, so the final-round popup appears
        // only once per flag set.
        if (ValueManagerBattle.isNeedShowFinalRoundPopup)
        {
            ValueManagerBattle.isNeedShowFinalRoundPopup = false;
            Instantiate(Resources.Load("Prefabs/BattleResult") as GameObject);
        }

        // An empty value means the key was never stored, so the "new" badge blinks until that key
        // is set.
        if(PlayerPrefs.GetString("SENTENCE_NEW_BATTLE_PLAYED").Equals(string.Empty))
        {
            StartCoroutine("EffectImg", goodsNewImage);
        }
        else
        {
            goodsNewImage.SetActive(false);
        }
        // The label width follows half the background's X scale plus 113; the name itself is
        // filled in later by SetEducationButton.
        int x = (int)(GameObject.Find("1.Bg_Sprite").transform.localScale.x / 2) + 113;
        Goods_Name.text = "";
        Goods_Name.width = x;
        StartLoadData();
    }

    public void StartLoadData()
    {
        StartIndicator();
        StartCoroutine("SetStartLoadData");
    }

    IEnumerator SetStartLoadData()
    {
        // Friend rows left from an earlier load are destroyed before reloading, so a refresh does
        // not stack duplicates.
        ItemBattleFriend[] itemFriend = GameObject.Find("UIGrid").GetComponentsInChildren<ItemBattleFriend>() as ItemBattleFriend[];

        foreach(ItemBattleFriend item in itemFriend)
        {
            Destroy(item.gameObject);
        }
        friend_member_no = "";
        // Waits for the whole load, so rankDataHolder and detailData are set before the ranking
        // and buttons are built.
        yield return StartCoroutine("LoadData", "tp4102");
        
        RankingList.SendMessage("SetBattleRank", (object)rankDataHolder);

        StopIndicator();

        SetEducationButton();
    }

    IEnumerator LoadData(string jobId)
    {
        Hashtable ht = new Hashtable();

        // tp4102 is sent with an empty table; WWWRetry wraps the request, and the result is read
        // back from retry.WWW because that may be a different request than the one created here.
        WWW www = WWWFactory.create(jobId, ht);
        WWWRetry retry = new WWWRetry(www, jobId, ht);
        yield return StartCoroutine(WWWFactory.isResult(retry));

        www = retry.WWW;

        if (!string.IsNullOrEmpty(www.error))
        {
            // A network error throws out of the coroutine. The indicator started in StartLoadData
            // is stopped first.
            StopIndicator();
            throw new System.Exception(www.error);
        }

        Hashtable table = JSonUtils.JSONStringToHashtable(www.text);

        // Only "0000" counts as success; the rank list, the detail table and the service type all
        // come from that same response.
        if (table["result_code"].ToString() == "0000")
        {
            rankDataHolder = JSonUtils.JSONStringToHashtable(www.text)["rank_list"] as ArrayList;

            detailData = table;
            SelectEduKind = (detailData["battle_option"] as Hashtable)["battle_chap_serv_type"].ToString();
        }
        else
        {
            // On any other result code a popup is shown whose OK button calls NetworkOKPressed on
            // this object, which returns to the main scene.
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
        }
    }

    void NetworkOKPressed()
    {
        if (SceneManager.getInstance() != null)
        {
            SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
        }
    }

    //라운드 및 책선택
    public void StartSendData(Hashtable ht_input, string selType)
    {
        StartCoroutine (SendData ("tp1053",ht_input, selType));
    }

    /// <summary>
    /// Posts tp1053 with the chosen book or service and then reloads tp4102, so detailData shows
    /// the saved choice. A "service" request only refreshes the data, since the button's selection
    /// mark was already set by the click handler; a "book" request also swaps the library view back
    /// to the quick-match view. The error path throws without stopping the loading indicator.
    /// </summary>
    IEnumerator SendData(string jobId, Hashtable ht_input, string selType) 
    {
        WWW www = WWWFactory.create(jobId, ht_input);
        WWWRetry retry = new WWWRetry(www, jobId, ht_input);
        yield return StartCoroutine(WWWFactory.isResult(retry));

        www = retry.WWW;

        if (!string.IsNullOrEmpty(www.error))
        {
            throw new System.Exception(www.error);
        }

        Hashtable table = JSonUtils.JSONStringToHashtable(www.text);

        if (table["result_code"].ToString() == "0000") 
        {

            yield return StartCoroutine ("LoadData", "tp4102");

            if (selType.Equals("book")) 
            {
                library.SendMessage ("InitBooks");
                library.SetActive (false);

                quickMatch.SetActive (true);
                btnQuickMatch.SetActive (true);

                SetEducationButton ();
                
                // Index 0 of goods_list is treated as the selected book.
                quickMatch.transform.Find ("SelectedBook").BroadcastMessage ("LoadTextureFromFileOrWWW", (detailData ["goods_list"] as IList) [0] as Hashtable);
                fire.SetActive (true);
            }
        }
        Resources.UnloadUnusedAssets ();
    }

    //교육서비스 버튼 활성화 및 도서 포스터 보여지게 하기
    private void SetEducationButton()
    {
        // Each child of EducationButtons is one service, and the child's name (such as "gram" or
        // "voca") is what matches the "_yn" flags in the book table.
        UIButton[] chaptersButton = new UIButton[EducationButtons.transform.childCount];
        for (int i = 0; i < chaptersButton.Length; i++)
        {
            chaptersButton.SetValue (EducationButtons.transform.GetChild (i).Find ("btn_education").GetComponent<UIButton> (), i);
        }

        string nShown = "";

        for(int i = 0; i < chaptersButton.Length; i++)
        {
            // A book is only selected when battle_option has a non-empty battle_goods_code;
            // without one every service button is disabled and the placeholder cover is shown.
            if (!string.IsNullOrEmpty((detailData["battle_option"] as Hashtable).get("battle_goods_code", ""))) 
            {
                nShown = chaptersButton [i].transform.parent.name;

                Hashtable tableBook = (detailData ["goods_list"] as IList) [0] as Hashtable;

                if (quickMatch.activeSelf)
                {
                    quickMatch.transform.Find("SelectedBook").BroadcastMessage("LoadTextureFromFileOrWWW", tableBook);
                }
                else
                {
                    quickMatch.transform.Find("SelectedBook/BookCoverTexture").GetComponent<UITexture>().mainTexture = null;
                }

                // For a child named "gram", the book's "gram_yn" flag must be "Y" for that service
                // to be enabled for this book.
                if(tableBook[nShown + "_yn"].Equals("Y"))
                {
                    chaptersButton[i].EnableButtonSprite();

                    string battleChapServ = (detailData["battle_option"] as Hashtable)["battle_chap_serv_type"].ToString();

                    // Server codes are mapped to the button names, WR2 to "gram" and VO to "voca",
                    // so the current service gets its SelectedRound mark.
                    if (battleChapServ.Equals("WR2"))
                    {
                        battleChapServ = "gram";
                    }
                    else if(battleChapServ.Equals("VO"))
                    {
                        battleChapServ = "voca";
                    }

                    if(nShown.Equals(battleChapServ))
                        chaptersButton[i].transform.Find("SelectedRound").gameObject.SetActive(true);

                    // The name and code come from the same first goods_list entry; goods_code is
                    // what the match start methods later store in ValueManagerBattle.
                    Goods_Name.text = tableBook.getObject("goods_name", "").ToString();
                    goods_code = tableBook.getObject("goods_code", "").ToString();
                }
                else
                {
                    chaptersButton[i].DisableButtonSprite();
                    chaptersButton[i].transform.Find("SelectedRound").gameObject.SetActive(false);
                }
            }
            else
            {
                quickMatch.transform.Find("SelectedBook/BookCoverSprite").gameObject.SetActive(true);
                quickMatch.transform.Find("4.Bg_Select_Good").GetComponent<UILabel>().enabled = false;

                chaptersButton[i].DisableButtonSprite();
            }
        }
    }

    private void DisableAllRoundSprites()
    {
        // The array is used only for its length, the number of service children; every
        // SelectedRound mark is hidden.
        UIButton[] chaptersButton = new UIButton[EducationButtons.transform.childCount];
        for (int i = 0; i < chaptersButton.Length; i++)
        {
            EducationButtons.transform.GetChild(i).Find("btn_education/SelectedRound").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// True when any service button shows its SelectedRound mark; the click handler needs this
    /// before it starts a match.
    /// </summary>
    public bool IsSelectedService()
    {
        UIButton[] chaptersButton = new UIButton[EducationButtons.transform.childCount];
        bool result = false;
        for (int i = 0; i < chaptersButton.Length; i++)
        {
            if(EducationButtons.transform.GetChild(i).Find("btn_education/SelectedRound").gameObject.activeSelf)
            {
                result = true;
            }
        }
        return result;
    }

    private void CreateGuideFinger(string target)
    {
        // Only one guide finger exists at a time; target is "book" or "service" and tells it which
        // control to point at.
        if(guideFinger == null)
        {
            guideFinger = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GuideFinger") as GameObject) as GameObject;
            guideFinger.transform.parent = quickMatch.transform;

            guideFinger.SendMessage("SetFingerPosition", target);
        }
    }
    private void DestroyGuideFigner()
    {
        if(guideFinger != null)
        {
            // Once Destroy has run, Unity's overloaded null check makes the field compare equal to
            // null, so CreateGuideFinger can build a new finger later.
            Destroy(guideFinger);
        }
    }

    private void FriendSelectStart(string member_no)
    {
        // The goods code is stored in both the current and the rematch slots before the empty
        // check, so even an empty member number updates them.
        ValueManagerBattle.Battle_Goods_Code = goods_code;
        ValueManagerBattle.Battle_Goods_Code_Rematch = goods_code;

        if (member_no == "")
        {
            return;
        }

        friend_member_no = member_no;

        GameStartCheck();
    }

    private void QuickMatchStart()
    {
        ValueManagerBattle.Battle_Goods_Code = goods_code;
        ValueManagerBattle.Battle_Goods_Code_Rematch = goods_code;

        // The sentinel value routes GameStartCheck to the quick match call instead of a friend
        // invite.
        friend_member_no = "QUICKMATCH";

        GameStartCheck();
    }

    private void RematchStart(string member_no)
    {
        // A rematch reuses the book saved by the last friend or quick match, not the lobby's
        // current goods_code.
        ValueManagerBattle.Battle_Goods_Code = ValueManagerBattle.Battle_Goods_Code_Rematch;
        friend_member_no = member_no;

        GameStartCheck();
    }

    private void GameStartCheck()
    {
        // The service type set here is what BattleBalanceBar reads to choose which round-finish
        // message to send.
        ValueManagerBattle.Battle_Service_Type = SelectEduKind;

        if("QUICKMATCH".Equals(friend_member_no))
        {
            BattleSocketManager.QuickMatch(friend_member_no);
        }
        else
        {
            BattleSocketManager.InviteFriends(friend_member_no);
        }
    }

    IEnumerator EffectImg(GameObject obj)
    {
        // Blinks the object until the coroutine is stopped or the object is gone; each 0.8-second
        // tween starts after only 0.7 seconds, so it begins before the previous fade has fully
        // ended.
        while(true)
        {
            TweenColor.Begin(obj, 0.8f, Color.clear);
            yield return new WaitForSeconds(0.7f);
            TweenColor.Begin(obj, 0.8f, Color.white);
            yield return new WaitForSeconds(0.7f);
        }
    }

    private void StartIndicator()
    {
        var controller = LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController");
        LoadingManager.IndicatorStart(controller);
    }

    private void StopIndicator()
    {
        LoadingManager.IndicatorStop();
    }

    /// <summary>
    /// Returns the last successful tp4102 response; it stays null until LoadData has succeeded
    /// once.
    /// </summary>
    public Hashtable GetDetailData()
    {
        return detailData;
    }
}
