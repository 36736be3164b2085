/*
 * Drives the battle waiting popup. It fetches each player's rank and study-book data from the
 * server and fills the player panel and the rival panel. It also spawns a level-based animated
 * character with level cards for each side, then plays a timed countdown before reporting the
 * round as ready to the battle socket. BattleMemberInfo starts the chain: the local player's data
 * is requested first, and the rival's request starts only when it arrives, unless the rival number
 * is empty or "QUICKMATCH". MemberInfo, goodsInfo and MemberInfoObj are shared by every setter and
 * hold whichever member was loaded last. SetRivalInfo2Waiting puts the rival side back into the
 * searching state that Awake sets up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using com.timecontents.tp.client;

public class BattleWatingPopup : MonoBehaviour
{
    /// <summary>
    /// Holds either a member number or the literal "QUICKMATCH". An empty value or "QUICKMATCH"
    /// means no rival lookup follows once my own info has arrived.
    /// </summary>
    private String friend_no = null;    //로비에서 상대방 번호
    /// <summary>
    /// Set from the battle socket session id. setMemberInfo compares each incoming number against
    /// it to decide which panel to fill.
    /// </summary>
    private String my_no = null;        //내 번호

    /// <summary>
    /// The rank_info table of the latest tp4110 response, overwritten by every response, mine or
    /// the rival's.
    /// </summary>
    private Hashtable MemberInfo = null;
    /// <summary>
    /// The goods_info table of the latest response, read by the book cover and title setters.
    /// </summary>
    private Hashtable goodsInfo = null;

    public UIButton ButtonBattleWaitingCancel;  //배틀 상태창 cancel 버튼

    public Camera orthCamera;               //2d camera, capCamera
    public Camera charCamera1P;   //1p 캐릭터 비추는 카메라
    public Camera charCamera2P;   //2p 캐릭터 비추는 카메라

    public GameObject BattleReadyCount;           //배틀 준비 시작
    public GameObject MyInfoObj;           //나 정보
    public GameObject RivalInfoObj;        //상대방 정보
    public GameObject RivalWaitingObj;     //상대찾는 중 정보
    /// <summary>
    /// Every Setting* method writes into this panel, so setMemberInfo assigns it before calling
    /// them.
    /// </summary>
    private GameObject MemberInfoObj;           //로직 처리에 쓰는 내용(나, 상대방 구분)

    public GameObject BattleSpark;

    public Transform myCharPosition;    //나만 보이는 캐릭터
    public Transform rivalCharPosition; //상대방만 보이는 캐릭터

    public Texture userDefaultPhoto;    //기본 이미지

    private GameObject characters;      //캐릭터 1종
    private GameObject levelPrefs;      //캐릭터 획득 단계

    public UISprite service;

    private GameObject ProfilePhotoImage;

    void Awake()
    {
        // The spark is only switched on at the end of the countdown in BattleVSParticle.
        BattleSpark.SetActive(false);
        RivalWaitingObj.SetActive(true); //나의 정보가 보내지기 전에 상대방을 찾을 수 없다. 

        // The cancel button stays visible until BattleVSParticle hides it when the countdown
        // begins.
        ExtensionFunction.VisibleOnButtonSprite(ButtonBattleWaitingCancel);
    }

    // Use this for initialization
    void Start()
    {
        // Only "VO" and "WR2" change the icon; any other service type keeps the sprite set in the
        // scene.
        if (ValueManagerBattle.Battle_Service_Type.Equals("VO"))
        {
            service.spriteName = "library_view_studyicon_Vocabulary";
        }
        else if (ValueManagerBattle.Battle_Service_Type.Equals("WR2"))
        {
            service.spriteName = "library_view_studyicon_Sentencemaking";
        }

        // If a ranking view is still present, found by its tag, it is removed.
        GameObject gobInfo = GameObject.FindGameObjectWithTag("RankingChange");
        if (gobInfo != null)
        {
            RankingChangeController.Instance.DestroyRanking();
        }
    }

    void DismissPopup()
    {
        // Inside the lobby scene the lobby is reloaded; anywhere else only this popup object is
        // destroyed.
        if (Application.loadedLevelName.Equals("BattleLobby"))
        {
            SceneManager.getInstance().LoadScene(Scene.SC_BT_LOBBY.Attribute(), true);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// 서버에 정보 요청
    /// </summary>
    /// <param name="member_no">request 후 수신받고 나서 member_no 판별용</param>
    void BattleMemberInfo(String member_no)
    {
        // The rival number is stored before the chain starts because setMemberInfo reads it after
        // my own data arrives.
        friend_no = member_no;
        BattleMyInfo();
    }
    void BattleMyInfo()
    {
        // My own data is always requested first; the rival request is started later from
        // setMemberInfo.
        my_no = BattleSocketManager._channel.SessionId;
        StartCoroutine("initSceneData", my_no);
    }
    IEnumerator initSceneData(String member_no)
    {
        // Any service type other than "WR2" is sent as VOCA.
        PlayType play_type = PlayType.VOCA;
        if (ValueManagerBattle.Battle_Service_Type.Equals("VO"))
        {
            play_type = PlayType.VOCA;
        }
        else if (ValueManagerBattle.Battle_Service_Type.Equals("WR2"))
        {
            play_type = PlayType.SENTENCE_DIVISION;
        }

        Hashtable data = new Hashtable();  //파라미터
        data.Add("key", "value");
        data.Add("member_no", member_no);
        data.Add("play_type", play_type.ToString());

        //통신
        WWW www = WWWFactory.create("tp4110", data);
        // The retry wrapper may swap the request, so the finished one is read back from retry.WWW
        // afterwards.
        WWWRetry retry = new WWWRetry(www, "tp4110", data);
        yield return StartCoroutine(WWWFactory.isResult(retry));

        www = retry.WWW;

        //통신 실패 시
        if (!string.IsNullOrEmpty(www.error))
            throw new Exception(www.error);

        // If a key is missing the field becomes null, and the fill in setMemberInfo then throws.
        Hashtable result = JSonUtils.JSONStringToHashtable(www.text);

        MemberInfo = (Hashtable)result["rank_info"];  //개인등급정보
        goodsInfo = (Hashtable)result["goods_info"]; //학습교재정보


        // SendMessage runs setMemberInfo on every component of this object, passing the requested
        // number so it can tell mine from the rival's.
        SendMessage("setMemberInfo", member_no);
    }


    /// <summary>
    /// 공통 셋팅
    /// </summary>
    /// <param name="member_no">로직 처리에 쓰는 내용(나, 상대방 구분)</param>
    void setMemberInfo(String member_no)
    {
        // Plain string equality with the session id; any other number is treated as the rival.
        if (member_no == my_no)  //나의 정보
        {
            MemberInfoObj = MyInfoObj;      //본인 정보를 보여줄 객체
            ValueManagerBattle.Battle_MyInfo = MemberInfo;  //나의 정보를 담는 변수
            ShowCharacter("my");
            // The rival request starts before my panel is filled below. MemberInfo is only
            // replaced after that request yields, so the lines below still read my data.
            if (!String.IsNullOrEmpty(friend_no))
            {
                if (!friend_no.Equals("QUICKMATCH"))
                {
                    //상대방 정보
                    StartCoroutine("initSceneData", friend_no);
                }
            }
        }
        else  //상대방 정보
        {
            RivalWaitingObj.SetActive(false);   //상대방 찾는 중인 객체 비활성화
            RivalInfoObj.SetActive(true);       //상대방 정보 객체 활성화

            MemberInfoObj = RivalInfoObj;   //상대방 정보를 보여줄 객체
            ValueManagerBattle.Battle_RivalInfo = MemberInfo;   //상대방의 정보를 담는 변수
            ShowCharacter("rival");
        }

        // From here on every setter writes into the panel chosen above and reads MemberInfo and
        // goodsInfo.
        ProfilePhotoImage = MemberInfoObj.transform.Find("3.ProfilePhoto/member_image").gameObject;
        Hashtable BattleMemberInfo = MemberInfo as Hashtable;

        SettingProfilePhoto(BattleMemberInfo.getObject("member_image", "").ToString());           //프로필 사진
        SettingFlag(BattleMemberInfo.getObject("flag_image", "").ToString());                   //국기
        SettingNameLabel(BattleMemberInfo.getObject("member_name", "").ToString());              //이름 
        SettingCompanyNameLabel(BattleMemberInfo.getObject("company_name", "").ToString());      //회사 이름
        SettingWorldRankingLabel(BattleMemberInfo.getObject("rank", "").ToString());              //세계 랭킹
        SettingBookCover();                                                                       //학습 교재 커버
        SettingBookTitle(goodsInfo.getObject("goods_name", "").ToString());          //학습 교재 제목
        // Convert.ToInt32 throws on a non-numeric medal count; the "0" default yields the lowest
        // medal.
        SettingWeeklyMedal(Convert.ToInt32(BattleMemberInfo.getObject("prev_week_medal", "0").ToString())); //주간 메달

        // For example, win_count 12 and win_percent 60 give "12(60%)".
        String winCountPercent = BattleMemberInfo.getObject("win_count", "0").ToString() + "(" +
                                 BattleMemberInfo.getObject("win_percent", "0").ToString() + "%)";    //배틀 승리 횟수 및 퍼센트
        SettingWinBattleLabel(winCountPercent);
    }

    /// <summary>
    /// 주간 메달
    /// </summary>
    void SettingWeeklyMedal(int count)
    {
        // Thresholds: 5 or more gives big04, 3 to 4 gives big03, exactly 2 gives big02, and
        // anything lower, including 0, 1 or a negative count, gives big01.
        if (5 <= count)
        {
            MemberInfoObj.transform.Find("WeeklyMedal").GetComponent<UISprite>().spriteName = "weeklymedal_big04";
        }
        else if (3 <= count)
        {
            MemberInfoObj.transform.Find("WeeklyMedal").GetComponent<UISprite>().spriteName = "weeklymedal_big03";
        }
        else if (2 <= count)
        {
            MemberInfoObj.transform.Find("WeeklyMedal").GetComponent<UISprite>().spriteName = "weeklymedal_big02";
        }
        else
        {
            MemberInfoObj.transform.Find("WeeklyMedal").GetComponent<UISprite>().spriteName = "weeklymedal_big01";
        }
    }

    /// <summary>
    /// 국기
    /// </summary>
    void SettingFlag(string index)
    {
        // The whole MemberInfo table is broadcast to the flag node and all its children, not a
        // single value.
        MemberInfoObj.transform.Find("4.NameSheet")
         .transform.Find("2.Flag").BroadcastMessage("LoadTextureFromFileOrWWW", MemberInfo);
    }

    /// <summary>
    /// 이름 텍스트 라벨
    /// </summary>
    void SettingNameLabel(string val)
    {
        MemberInfoObj.transform.Find("4.NameSheet")
                 .transform.Find("3.Name").GetComponent<UILabel>().text = val;
    }

    /// <summary>
    /// 회사 이름
    /// </summary>
    void SettingCompanyNameLabel(string val)
    {
        String showVal = val;

        MemberInfoObj.transform.Find("5.CompanyInfoSheet")
         .transform.Find("2.CompanyName").GetComponent<UILabel>().text = showVal;
    }

    /// <summary>
    /// 세계 랭킹
    /// </summary>
    void SettingWorldRankingLabel(string val)
    {
        // The "#,##0" format groups digits, so "1234567" becomes "1,234,567" under a
        // comma-grouping culture. An empty or non-numeric rank makes int.Parse throw.
        MemberInfoObj.transform.Find("Ranking")
         .transform.Find("WorldRankingTxt").GetComponent<UILabel>().text = int.Parse(val).ToString("#,##0");
    }

    /// <summary>
    /// 배틀 승리 횟수 및 퍼센트
    /// </summary>
    void SettingWinBattleLabel(string val)
    {
        MemberInfoObj.transform.Find("Ranking")
         .transform.Find("BattleRankingTxt").GetComponent<UILabel>().text = val;
    }

    /// <summary>
    /// 학습 교재 커버
    /// </summary>
    void SettingBookCover()
    {
        // The loader receives the whole goodsInfo table rather than one field.
        MemberInfoObj.transform.Find("BookInfo/BookCover").BroadcastMessage("LoadTextureFromFileOrWWW", goodsInfo);

    }

    /// <summary>
    /// 학습 교재 제목
    /// </summary>
    void SettingBookTitle(string val)
    {
        MemberInfoObj.transform.Find("BookInfo/BookTitle").GetComponent<UILabel>().text = val;
    }

    /// <summary>
    /// 프로필 이미지
    /// </summary>
    void SettingProfilePhoto(string index)
    {
        // An empty member_image shows the default photo and loads nothing.
        if (!string.IsNullOrEmpty(index))
        {
            ProfilePhotoImage.transform.BroadcastMessage("LoadTextureFromFileOrWWW", MemberInfo);
        }
        else
        {
            ProfilePhotoImage.GetComponent<UITexture>().mainTexture = userDefaultPhoto;
        }
    }
    //------------------- 셋팅 끝

    //배틀시작 숫자 준비 3 2 1
    IEnumerator BattleReadyCountStart()
    {
        //배틀 준비시작전 몇초의 딜레이 첨가
        yield return new WaitForSeconds(0.8f);

        // After the initial 0.8 second pause, control passes to the countdown.
        StartCoroutine("BattleVSParticle");
        yield break;
    }

    //배틀 시작전 3 2 1 파티클
    IEnumerator BattleVSParticle()
    {
        // The cancel button is hidden as soon as the countdown begins.
        ExtensionFunction.VisibleOffButtonSprite(ButtonBattleWaitingCancel);

        // Each UISprite under BattleReadyCount is one countdown step. At least one is needed,
        // because the last index is used after the loop.
        UISprite[] readyCount = BattleReadyCount.GetComponentsInChildren<UISprite>();

        yield return new WaitForSeconds(0.8f);

        // Each step shows its sprite for 0.8 seconds. Sounds play only for the first three steps,
        // so three sprites give three, two, one.
        for (int i = 0; i < readyCount.Length; i++)
        {
            if (i == 0)
            {
                SoundManager.PlaySound(Sound.EFF_BT_ROOM_THREE);
            }
            else if (i == 1)
            {
                SoundManager.PlaySound(Sound.EFF_BT_ROOM_TWO);
            }
            else if (i == 2)
            {
                SoundManager.PlaySound(Sound.EFF_BT_ROOM_ONE);
            }

            readyCount[i].enabled = true;
            yield return new WaitForSeconds(0.8f);

            // The last sprite stays visible through the extra wait after the loop.
            if (i < readyCount.Length - 1)
            {
                readyCount[i].enabled = false; //스프라이트 비활성화
            }
        }

        // With three sprites the server is told about 4.8 seconds after this coroutine starts (0.8
        // + 3 × 0.8 + 0.8 + 0.8). Counting BattleReadyCountStart's delay, that is 5.6 seconds.
        yield return new WaitForSeconds(0.8f);

        readyCount[readyCount.Length - 1].enabled = false; //마지막 스프라이트 비활성화
        SoundManager.PlaySound(Sound.EFF_BT_ROOM_MATCH);    // 매치가 이루어진다.

        //스파크
        BattleSpark.SetActive(true);
        yield return new WaitForSeconds(0.8f);

        // Reports the countdown as finished once the spark has shown for 0.8 seconds.
        BattleSocketManager.AddServerValue("RoundReadyCount", 1);
    }

    /// <summary>
    /// 상대방 사진 정보 셋팅
    /// </summary>
    private void SetRivalInfo2Waiting()
    {
        // Destroy takes effect at the end of the frame, so transform.Find still sees Characters2P
        // until then and ShowCharacter would skip the rival within the same frame.
        Transform objCharacter = transform.Find("Characters2P");
        //캐릭터 부분
        if (objCharacter != null)
        {
            Destroy(objCharacter.gameObject);
        }
        //레벨 부분
        Transform objLevelPosition = RivalInfoObj.transform.Find("LevelPosition");
        // Because Destroy is deferred, childCount does not shrink during the loop and GetChild(i)
        // reaches every level card.
        if (objLevelPosition.childCount > 0)
        {
            for (int i = 0; i < objLevelPosition.childCount; i++)
            {
                Destroy(objLevelPosition.GetChild(i).gameObject);
            }
        }

        // These two lines restore the searching state that Awake sets.
        RivalInfoObj.SetActive(false);
        RivalWaitingObj.SetActive(true);
    }

    //캐릭터 보여주기
    void ShowCharacter(String memberType)
    {
        // If a character with this side's name already sits under this object, no second one is
        // spawned; the found Transform converts to true.
        if ((memberType.Equals("my") && transform.Find("Characters1P")) ||
            (memberType.Equals("rival") && transform.Find("Characters2P")))
        {
            return;
        }
        // member_level must be an integer string, or int.Parse throws.
        int level = int.Parse(MemberInfo["member_level"].ToString());       //회원 레벨
        // Card count is the position within each group of three levels: level 4 gives 1, level 5
        // gives 2, and level 6 gives 0, which becomes 3 below.
        int getCardCount = level % 3;   //회원 레벨이 3로 나눈 나머지 (카드 수)
        getCardCount = getCardCount == 0 ? 3 : getCardCount;

        // Random.Range on ints excludes the upper bound, so the clip is one of "Take 001" to "Take
        // 008".
        int ranAni = UnityEngine.Random.Range(1, 9);
        String prefPath = "Level1To3";

        AnimationClip ani = Instantiate(Resources.Load("Animations/Take 00" + ranAni)) as AnimationClip;
        // Levels map to a prefab and card set in groups of three: 1-3, 4-6, 7-9, 10-12, 13-15 and
        // 16-18. Only these 18 values instantiate a prefab here.
        switch (level)
        {
            case 1:
                characters = Instantiate(Resources.Load("Particles/Prefabs/01_character")) as GameObject;
                prefPath = "Level1To3";
                break;
            case 2:
                characters = Instantiate(Resources.Load("Particles/Prefabs/01_character")) as GameObject;
                prefPath = "Level1To3";
                break;
            case 3:
                characters = Instantiate(Resources.Load("Particles/Prefabs/01_character")) as GameObject;
                prefPath = "Level1To3";
                break;
            case 4:
                characters = Instantiate(Resources.Load("Particles/Prefabs/02_character")) as GameObject;
                prefPath = "Level4To6";
                break;
            case 5:
                characters = Instantiate(Resources.Load("Particles/Prefabs/02_character")) as GameObject;
                prefPath = "Level4To6";
                break;
            case 6:
                characters = Instantiate(Resources.Load("Particles/Prefabs/02_character")) as GameObject;
                prefPath = "Level4To6";
                break;
            case 7:
                characters = Instantiate(Resources.Load("Particles/Prefabs/05_character")) as GameObject;
                prefPath = "Level7To9";
                break;
            case 8:
                characters = Instantiate(Resources.Load("Particles/Prefabs/05_character")) as GameObject;
                prefPath = "Level7To9";
                break;
            case 9:
                characters = Instantiate(Resources.Load("Particles/Prefabs/05_character")) as GameObject;
                prefPath = "Level7To9";
                break;
            case 10:
                characters = Instantiate(Resources.Load("Particles/Prefabs/06_character")) as GameObject;
                prefPath = "Level10To12";
                break;
            case 11:
                characters = Instantiate(Resources.Load("Particles/Prefabs/06_character")) as GameObject;
                prefPath = "Level10To12";
                break;
            case 12:
                characters = Instantiate(Resources.Load("Particles/Prefabs/06_character")) as GameObject;
                prefPath = "Level10To12";
                break;
            case 13:
                characters = Instantiate(Resources.Load("Particles/Prefabs/04_character")) as GameObject;
                prefPath = "Level13To15";
                break;
            case 14:
                characters = Instantiate(Resources.Load("Particles/Prefabs/04_character")) as GameObject;
                prefPath = "Level13To15";
                break;
            case 15:
                characters = Instantiate(Resources.Load("Particles/Prefabs/04_character")) as GameObject;
                prefPath = "Level13To15";
                break;
            case 16:
                characters = Instantiate(Resources.Load("Particles/Prefabs/03_character")) as GameObject;
                prefPath = "Level16To18";
                break;
            case 17:
                characters = Instantiate(Resources.Load("Particles/Prefabs/03_character")) as GameObject;
                prefPath = "Level16To18";
                break;
            case 18:
                characters = Instantiate(Resources.Load("Particles/Prefabs/03_character")) as GameObject;
                prefPath = "Level16To18";
                break;
        }

        if (characters != null)
        {
            // Parenting under this object is what lets the name check at the top find the
            // character later.
            characters.transform.parent = transform;

            Animation animation = characters.GetComponent<Animation>();
            // The random clip is added under the fixed name "Take" and played at once.
            animation.AddClip(ani, "Take");
            animation.Play("Take");

            if (memberType.Equals("my"))
            {
                characters.name = "Characters1P"; // 1P 캐릭터
                // Placed 0.4 world units left of the 1P camera, keeping its own y and z; the rival
                // uses +0.4 from the 2P camera.
                characters.transform.position = new Vector3(charCamera1P.transform.position.x - 0.4f,
                    characters.transform.position.y,
                    characters.transform.position.z);
                // Cards stack upward from the LevelPosition origin, 90 units apart (y 0, 90, 180
                // for three cards), anchored bottom-left on my side.
                for (int i = 0; i < getCardCount; i++)
                {
                    levelPrefs = Instantiate(Resources.Load("Prefabs/" + prefPath)) as GameObject;
                    levelPrefs.transform.parent = MyInfoObj.transform.Find("LevelPosition");
                    levelPrefs.name = "levelPrefs1P";
                    levelPrefs.GetComponent<UISprite>().pivot = UIWidget.Pivot.BottomLeft;
                    levelPrefs.GetComponent<UISprite>().MakePixelPerfect();
                    levelPrefs.transform.localPosition = new Vector3(0f, (90) * i, 0f);
                }
            }
            else
            {
                characters.name = "Characters2P"; // 2P 캐릭터
                characters.transform.position = new Vector3(charCamera2P.transform.position.x + 0.4f,
                    characters.transform.position.y,
                    characters.transform.position.z);
                for (int i = 0; i < getCardCount; i++)
                {
                    levelPrefs = Instantiate(Resources.Load("Prefabs/" + prefPath)) as GameObject;
                    levelPrefs.transform.parent = RivalInfoObj.transform.Find("LevelPosition");
                    levelPrefs.name = "levelPrefs2P";
                    // Anchored bottom-right so the rival's stack mirrors mine.
                    levelPrefs.GetComponent<UISprite>().pivot = UIWidget.Pivot.BottomRight;
                    levelPrefs.GetComponent<UISprite>().MakePixelPerfect();
                    levelPrefs.transform.localPosition = new Vector3(0f, (90) * i, 0f);
                }
            }

            // Local z is reset to 0 after the world-space x placement.
            characters.transform.localPosition = new Vector3(characters.transform.localPosition.x, characters.transform.localPosition.y, 0f);
        }
    }

    private void OnDestroy()
    {
        // Asks Unity to unload assets that are no longer referenced, such as the prefabs and clips
        // loaded by this popup.
        Resources.UnloadUnusedAssets();
    }
}
