/*
 * Runs one client's link to the battle server and the two-player match built on it. A static
 * TpChannel carries invites, quick-match offers and the join. The TpRoom handed over on join
 * carries RPCs between the two players and shared server values. Room session states move Waiting
 * → Ready → SingleBattleReady → DualBattleReady as both sessions reach each step. Server-value
 * counters (RoundReadyCount, SentenceBattleStartSync, OneRoundFinishValue) mark that both sides
 * are done when they read 2. Handlers that touch Unity objects run that work through
 * Perform.OnMainThread, and one persistent instance receives every channel event, room event and
 * RPC.
 */
using UnityEngine;
using System.Collections;
using com.timecontents.tp.client;
using com.timecontents.tp.message;
using System;
using System.Linq;
using com.timecontents.tp;

/// <summary>
/// Singleton MonoBehaviour: the instance methods are the event handlers and the RPC target, while
/// connection and match state sit in static fields so other scenes can read them.
/// </summary>
public class BattleSocketManager : MonoBehaviour
{
    public static BattleSocketManager Instance { get; private set; }

    /// <summary>
    /// The open channel, replaced by Connect2BattleServer and cleared by BattleSessionLogout; null
    /// before a successful connect.
    /// </summary>
    public static TpChannel _channel = null;
    /// <summary>
    /// Room set in OnJoined and disposed and nulled by OnRoomClose or OnRoomError, so room calls
    /// made after either of those find it null.
    /// </summary>
    public static TpRoom _room = null;
    /// <summary>
    /// Latest incoming offer, kept for AcceptBattleInvite, RejectBattleInvite and the rejection in
    /// SetMemberInfo.
    /// </summary>
    public static OfferEventArgs _offer = null;
    /// <summary>
    /// Sentence list fetched from the room when both sessions reach Ready.
    /// </summary>
    public static TpMessage sentenceDataHolder = null;

    /// <summary>
    /// Nine-cell board values, each 1, 2 or 3; generated by whichever player answers
    /// GetNineOwnCheck and copied by the other.
    /// </summary>
    public static int[] arrNineOwnCheck;
    /// <summary>
    /// Reset by InitBattle; OnRoomClose only returns to the lobby when this is above zero.
    /// </summary>
    public static int battleRoundCount = 0;

    /// <summary>
    /// Signed point total for the current round; comparisons and the reported score use its
    /// absolute value.
    /// </summary>
    public static int myBattlePoint = 0;
    /// <summary>
    /// Kept as a string because it holds the ToString of the rival's GetNineOwnCheck-style RPC
    /// reply; parsed back with int.Parse in the WinRoundCount handler.
    /// </summary>
    public static string rivalBattlePoint = "0";

    /// <summary>
    /// Notice bar shown for an incoming offer; at most one is created while this reference is
    /// non-null.
    /// </summary>
    private GameObject battleNoticeBarPrefs;

    private bool _isCounting;
    /// <summary>
    /// Absolute value of the last WinRoundCount server value; zeroed when a battle starts.
    /// </summary>
    private static int winRoundCount = 0;

    /// <summary>
    /// When true the surviving instance outlives scene loads, which the static channel and room
    /// rely on for their event handlers.
    /// </summary>
    public bool makePersistent = true;

    /// <summary>
    /// A second instance destroys its own GameObject, so Instance always points at the first one
    /// that woke.
    /// </summary>
    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            if (makePersistent)
            {
                DontDestroyOnLoad(gameObject);
            }
        }
    }

    /// <summary>
    /// True only when a channel exists and reports itself alive.
    /// </summary>
    public static bool IsChannelOpened
    {
        get
        {
            if (_channel == null || !_channel.IsAlive)
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Called by the rival through the room, so the value returned is this player's point total,
    /// which the caller stores as its rival's.
    /// </summary>
    [RPCMethod]
    public string GetRivalBattlePoint()
    {
        return myBattlePoint.ToString();
    }

    /// <summary>
    /// The string must name an Item member: Enum.Parse throws ArgumentException for any other
    /// value.
    /// </summary>
    [RPCMethod]
    public void UseItem(string sItem)
    {
        //반드시 MainThread로 return 해야 합니다~!      

        Perform.OnMainThread(() =>
        {
            ItemManager.UseItem((Item)Enum.Parse(typeof(Item), sItem), StudyType.All, false);
        });
    }

    /// <summary>
    /// Stores the goods code sent by the rival for a rematch.
    /// </summary>
    [RPCMethod]
    public void SendBattleGoodsCode(string goodsCode)
    {
        Perform.OnMainThread(() =>
        {
            ValueManagerBattle.Battle_Goods_Code_Rematch = goodsCode;
        });
    }

    /// <summary>
    /// Rival's signal that it finished every sentence; mirrors the flag set locally by
    /// SentenceFinished and ends the round if the SentenceMaking object is present.
    /// </summary>
    [RPCMethod]
    public void AllSentenceFinished()
    {
        Perform.OnMainThread(() =>
        {
            SentenceMakingBattle.isAllSentenceFinished = true;

            GameObject SentenceMaking = GameObject.Find("SentenceMaking");

            if (SentenceMaking != null)
            {
                SentenceMaking.SendMessage("FinishOneRound");
            }
        });
    }

    /// <summary>
    /// Removes the first die whose child UILabel text exactly matches the given text
    /// (case-sensitive); later matches are left in place.
    /// </summary>
    [RPCMethod]
    public void OnRemoveCorrectDice(string text)
    {
        Perform.OnMainThread(() =>
        {
            var gos = GameObject.FindGameObjectsWithTag("dice");
            // Once set, the inner break and this flag make the outer loop stop after the first
            // matching die.
            bool isDeteted = false;

            foreach (var item in gos.ToList())
            {
                var labels = item.GetComponentsInChildren<UILabel>();

                if (labels != null)
                {
                    foreach (var label in labels)
                    {
                        if (label.text.Equals(text))
                        {
                            isDeteted = true;
                            break;
                        }
                    }
                }

                if (isDeteted)
                {
                    SoundManager.PlaySound(Sound.EFF_OTHER_CORRECT_DICE_REMOVE);

                    if (item != null)
                    {
                        item.GetComponent<Dice>().OnDiceDestoryParticle(false);
                    }

                    break;
                }
            }
        });
    }

    /// <summary>
    /// Ordered round reset when the rival clears a sentence. GameObject.Find returns null if
    /// SentenceManager or SentenceMaking is absent, so this expects the sentence battle scene to be
    /// loaded.
    /// </summary>
    [RPCMethod]
    public void OnSentenceClearAndRemoveAllDice()
    {
        Perform.OnMainThread(() =>
        {
            // Stops the five-second timer animation before the dice are destroyed.
            GameObject.Find("SentenceManager").GetComponent<NewSentenceBattleManager>().On5TimerAnimationStop();

            foreach (var item in GameObject.FindGameObjectsWithTag("dice"))
            {
                if (item != null)
                {
                    Destroy(item);
                }
            }

            // Informs the round manager that the other player took the round, before the next
            // sentence is set up.
            GameObject.Find("SentenceMaking").GetComponent<SentenceMakingBattle>().RoundManager.GetComponent<NewSentenceBattleRoundManager>().IsOtherRoundAdd();

            if (GameObject.Find("SentenceManager").GetComponent<NewSentenceBattleManager>().InCorrectTimer.activeSelf)
            {
                GameObject.Find("SentenceManager").GetComponent<NewSentenceBattleManager>().InCorrectTimer.GetComponent<NewSentenceBattleIncorrectTimerManager>().OnStopAnimation();
            }

            GameObject.Find("SentenceMaking").GetComponent<SentenceMakingBattle>().OnNextSentenceSetting();
        });
    }

    /// <summary>
    /// Builds a fresh board on every call, so the board the caller receives is the one now stored
    /// here, and both players share it.
    /// </summary>
    [RPCMethod]
    public int[] GetNineOwnCheck()
    {       
        SetDefaultFloorCount();
        return arrNineOwnCheck;
    }


    /// <summary>
    /// Fills arrNineOwnCheck from the first nine of ten values 0..9 after ShuffleArray; the tenth
    /// value is never read.
    /// </summary>
    private void SetDefaultFloorCount()
    {
        arrNineOwnCheck = new int[9];

        var tmpArr = new int[10];

        for (int i = 0; i < 10; i++)
        {
            tmpArr[i] = i;
        }

        // After the shuffle, each cell's value is picked from its own slot of tmpArr.
        tmpArr.ShuffleArray();

        for (int i = 0; i < arrNineOwnCheck.Length; i++)
        {
            // Centre cell: 0–6 gives 2, 7–8 gives 3, anything else gives 1; e.g. tmpArr[4] = 8
            // yields 3. It is the only cell that can be 3.
            if (i == 4)
            {
                if (0 <= tmpArr[i] && tmpArr[i] <= 6)
                {
                    arrNineOwnCheck[i] = 2;
                }
                else if (7 <= tmpArr[i] && tmpArr[i] <= 8)
                {
                    arrNineOwnCheck[i] = 3;
                }
                else
                {
                    arrNineOwnCheck[i] = 1;
                }
            }
            else if (i == 2 || i == 6)
            {
                if (0 <= tmpArr[i] && tmpArr[i] <= 6)
                {
                    arrNineOwnCheck[i] = 1;
                }
                else
                {
                    arrNineOwnCheck[i] = 2;
                }
            }
            else
            {
                if (0 <= tmpArr[i] && tmpArr[i] <= 8)
                {
                    arrNineOwnCheck[i] = 1;
                }
                else
                {
                    arrNineOwnCheck[i] = 2;
                }
            }
        }
    }


    // ///////////////////////// 채널 /////////////////////////

    public static void Connect2BattleServer(string secureToken, string targetEp)
    {
        // Any previous channel is disposed first, so at most one channel is held.
        if (_channel != null)
        {
            _channel.Dispose();
            _channel = null;
        }
        
        TpChannel channel = null;
        try
        {
            channel = new TpChannel(secureToken);
            channel.Connect(targetEp);
            // _channel is assigned only after Connect returns, so a failed connect leaves it null
            // and IsChannelOpened false.
            _channel = channel;
            // Requires Instance to exist, since the handlers are bound to that object.
            Instance.ChannelEventRegister();
        }
        catch (Exception)
        {
            if (channel != null)
            {
                channel.Dispose();
            }

            return;
        }
    }

    /// <summary>
    /// Disposes the given channel and, unless the login scene is already loaded, loads it.
    /// </summary>
    public static void LogoutFromBattleServer(TpChannel channel)
    {
        Debug.Log("logoutBattleServer");
        if (channel != null)
        {
            channel.Dispose();
            channel = null;
        }
        
        Perform.OnMainThread(() =>
        {
            if (SceneManager.getInstance() != null &&
                !Application.loadedLevelName.Equals(Scene.SC_LOGIN.Attribute()))
            {
                SceneManager.getInstance().LoadScene(Scene.SC_LOGIN.Attribute(), true);
            }
        });
    }

    /// <summary>
    /// Alert whose OK button sends MainSceneLoad to this object.
    /// </summary>
    void MessageBox(string msg)
    {
        PopupManager.AlertWindow(PopupManager.Hash(
            "Controller_Name", "Prefabs/AlertWindowController", "Event_OK_Target",
            gameObject, "Event_OK_Message", "MainSceneLoad",
            "Set_Label", msg));
    }

    void MainSceneLoad()
    {
        if (SceneManager.getInstance() != null && !Application.loadedLevelName.Equals(Scene.SC_LOGIN.Attribute()))
        {
            SceneManager.getInstance().LoadScene(Scene.SC_LOGIN.Attribute(), true);
        }
    }

    /// <summary>
    /// "VO" maps to dice and "WR2" to sentence play; any other service type keeps the dice default.
    /// Any failure to send the offer logs out of the battle server.
    /// </summary>
    public static void InviteFriends(string target_id)
    {
        PlayType playType = PlayType.SocialDice;
        if (ValueManagerBattle.Battle_Service_Type.Equals("VO"))
        {
            playType = PlayType.SocialDice;
        }
        else if (ValueManagerBattle.Battle_Service_Type.Equals("WR2"))
        {
            playType = PlayType.SocialSentence;
        }

        try
        {
            _channel.Offer(playType, target_id);
        }
        catch (AlreadyJoinedException)
        {
            LogoutFromBattleServer(_channel);
        }
        catch (Exception)
        {
            LogoutFromBattleServer(_channel);
        }
    }


    /// <summary>
    /// Same service-type mapping as InviteFriends, but asks the server for a quick match instead of
    /// naming a target.
    /// </summary>
    public static void QuickMatch(string target_id)
    {
        PlayType playType = PlayType.SocialDice;

        if (ValueManagerBattle.Battle_Service_Type.Equals("VO"))
        {
            playType = PlayType.SocialDice;
        }
        else if (ValueManagerBattle.Battle_Service_Type.Equals("WR2"))
        {
            playType = PlayType.SocialSentence;
        }

        try
        {
            _channel.OfferQuickMatch(playType);
        }
        catch (AlreadyJoinedException)
        {
            LogoutFromBattleServer(_channel);
        }
        catch (Exception)
        {
            LogoutFromBattleServer(_channel);
        }
    }

    public static void AcceptBattleInvite()
    {
        if (_offer != null)
        {
            _offer.Accept();
        }
    }

    public static void RejectBattleInvite(bool flg)
    {
        if (_offer != null)
        {
            _offer.Reject(flg);
        }
    }

    /// <summary>
    /// Adds this player's balance direction (+1 or -1, set when the battle starts) to
    /// BalanceBarValue, so each correct answer moves the shared bar toward the player who answered.
    /// </summary>
    public static void OnCorrectAnswer(int point)
    {
        _room.AddServerValue("BalanceBarValue", BattleBalanceBar.balanceBarDirection);
    }

    /// <summary>
    /// Each player adds 1; OnJoined resets the value to 0, and OnServerValueChanged starts the
    /// sentence battle only when it reads 2.
    /// </summary>
    public static void OnSentenceBattleStartSync()
    {
        _room.AddServerValue("SentenceBattleStartSync", 1);
    }

    public static void OnWrongAnswer()
    {
    }

    public static void InitRound()
    {
        myBattlePoint = 0;
        rivalBattlePoint = "0";
    }

    public static void InitBattle()
    {
        battleRoundCount = 0;
    }

    /// <summary>
    /// Writes the channel state only when it differs; does nothing while the channel is closed, and
    /// any failure logs out.
    /// </summary>
    public static void ChangeChannelState(SessionStateType state)
    {
        if (IsChannelOpened)
        {
            try
            {
                if (_channel.SessionState != state)
                {
                    _channel.SessionState = state;
                }
            }
            catch (Exception)
            {
                LogoutFromBattleServer(_channel);
            }
        }
    }


    /// <summary>
    /// Asks the rival's UseItem RPC to apply the item; silently skipped when no room is held.
    /// </summary>
    public static void UseItemByName(Item item)
    {
        if (_room != null)
        {
            _room.RPC("UseItem", item.Name());
        }
    }

    /// <summary>
    /// Adds to RoundReadyCount; when that value reaches 2 the room moves this session to
    /// DualBattleReady.
    /// </summary>
    public static void AddServerValue(string key, int _value)
    {
        _room.AddServerValue("RoundReadyCount", _value);
    }

    public static void BattleSessionLogout()
    {
        if (_channel != null)
        {
            _channel.Dispose();
            _channel = null;
        }
    }

    /// <summary>
    /// Sets the finished flag locally, then RPCs the rival so its AllSentenceFinished sets the same
    /// flag.
    /// </summary>
    public static void SentenceFinished()
    {
        SentenceMakingBattle.isAllSentenceFinished = true;
        _room.RPC("AllSentenceFinished");
    }

    void OnOpen(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Enables the battle button once the channel session is initialised.
    /// </summary>
    void OnSessionInit(object sender, EventArgs e)
    {
        Perform.OnMainThread(() =>
        {
            GameObject BattleBtn = GameObject.Find("BattleBtn");
            if (BattleBtn != null)
            {
                BattleBtn.GetComponent<UIButton>().EnableButtonSprite();
            }
        });
    }

    void OnJoined(object sender, JoinedEventArgs e)
    {
        _room = e.Room;
        // RPC calls from the rival are routed to this instance's RPCMethod members.
        _room.setRPCTarget(this);
        // Resets the start counter so both players' later additions of 1 reach exactly 2.
        _room.SetServerValue("SentenceBattleStartSync", 0f);
        _isCounting = false;

        // Takes the service type from the joined room, overriding any value set by an invite, as
        // the service code ("VO" or "WR2") that the popups and the balance bar compare.
        ValueManagerBattle.Battle_Service_Type = _room.PlayType == PlayType.SocialSentence ? "WR2" : "VO";
        // Room handlers are hooked after the service type is set, since they branch on it.
        RoomEventRegister();

        Perform.OnMainThread(() =>
        {
            GameObject battle_lobby = GameObject.Find("BattleLobbyPrefs");

            if (battle_lobby != null) { battle_lobby.SetActive(false); }

            // Creates the waiting popup only if none is tagged in the scene yet.
            if (GameObject.FindGameObjectWithTag("BattleWaitingPopup") == null)
            {
                GameObject battle_waiting = Instantiate(Resources.Load("Prefabs/BattleWaitingPopupPrefs") as GameObject) as GameObject;
                battle_waiting.SendMessage("BattleMyInfo", _channel.SessionId);
            }
        });
    }

    /// <summary>
    /// Keeps the offer for accept or reject, then loads the sender's profile before showing the
    /// notice bar.
    /// </summary>
    void OnOffer(object sender, OfferEventArgs offer)
    {
        _offer = offer;
        Perform.OnMainThread(() =>
        {
            StartCoroutine(SetMemberInfo(offer.SenderId, offer.PlayType));
        });
    }

    void OnOfferCanceled(object sender, EventArgs e)
    {
        Perform.OnMainThread(() =>
        {
            if (battleNoticeBarPrefs != null)
            {
                battleNoticeBarPrefs.SendMessage("DismissNoticeBar");
            }
        });
    }

    /// <summary>
    /// Fetches the offering member's rank info for the given play type. A failed request rejects
    /// the offer; success stores the rival info and service type and shows the notice bar.
    /// </summary>
    IEnumerator SetMemberInfo(string member_no, PlayType playType)
    {
        Hashtable param = new Hashtable();
        param.Add("member_no", member_no);
        param.Add("play_type", playType.ToString());
        var loadUrl = WWWFactory.create("tp4110", param);

        var wrp = new WWWRetry(loadUrl, "tp4110", param);
        yield return StartCoroutine(WWWFactory.isResult(wrp));
        loadUrl = wrp.WWW;

        // WWWFactory.isResult runs the retry wrapper; its final WWW holds the error or the
        // response text.
        if (!string.IsNullOrEmpty(loadUrl.error))
        {
            Debug.Log("SetMemberInfo:" + loadUrl.error);
            _offer.Reject(false);
        }
        else
        {
            ValueManagerBattle.Battle_RivalInfo = (Hashtable)JSonUtils.JSONStringToHashtable(loadUrl.text)["rank_info"];
            ValueManagerBattle.Battle_Service_Type = playType == PlayType.SocialSentence ? "WR2" : "VO";

            if (battleNoticeBarPrefs == null)
                battleNoticeBarPrefs = Instantiate(Resources.Load("Prefabs/BattleNoticeBarPrefs")) as GameObject;
        }
    }

    /// <summary>
    /// A failed offer becomes a localised alert chosen by result; a successful one resets
    /// RoundReadyCount to 0 for the coming readiness count.
    /// </summary>
    void OnOfferResult(object sender, OfferResultEventArgs e)
    {
        if (e.OfferResult != OfferResultType.Success)
        {
            string local_key = "";
            string replace_label = "";

            switch (e.OfferResult)
            {
                case OfferResultType.Invalid:
                    local_key = "BAT_POPUP_DEF_EXIT_ROOM";
                    break;
                case OfferResultType.Busy:
                    local_key = "BAT_POPUP_DEF_RIVAL_BUSY";
                    break;
                // Only a rejection fills the replacement label, with the rival name from
                // Battle_RivalInfo or "" if it is missing.
                case OfferResultType.Rejected:
                    local_key = "BAT_POPUP_DEF_REJECT";
                    replace_label = ValueManagerBattle.Battle_RivalInfo.getObject("member_name", "").ToString();
                    break;
                case OfferResultType.TryLater:
                    local_key = "BAT_POPUP_DEF_TRY_LATER";
                    break;
            }

            Perform.OnMainThread(() =>
            {
                PopupManager.AlertWindow(PopupManager.Hash(
                    "Controller_Name", "Prefabs/AlertWindowController",
                    "Set_Label", local_key, "Replace_Label", replace_label));
            });
        }
        else
        {
            _room.SetServerValue("RoundReadyCount", 0);
        }
    }

    void OnClose(object sender, EventArgs e)
    {
        ChannelEventUnRegister();
    }

    /// <summary>
    /// Shows the duplicate-login alert; its OK button leads to MainSceneLoad and the login scene.
    /// </summary>
    void OnDisconnecting(object sender, DisconnectingEventArgs e)
    {
        Perform.OnMainThread(() =>
        {
            Debug.Log("LogoutFromBattleServer: >>> " + Application.loadedLevelName);
            Instance.MessageBox("BAT_POPUP_DEF_DUPL_LOGOUT");
        });
    }

    /// <summary>
    /// Unhooks the channel handlers before logging out, so no further channel events reach this
    /// instance.
    /// </summary>
    void OnError(object sender, WebSocketSharp.ErrorEventArgs e)
    {
        ChannelEventUnRegister();
        LogoutFromBattleServer(_channel);
    }

    void OnRoomOpen(object sender, EventArgs e)
    {
    }

    void OnRoomSessionInit(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Reports the round to the server when the rival has left mid-battle, sending the absolute
    /// score. Both outcomes show the same exit alert, then after 3 seconds the room is closed
    /// unless OnRoomClose or OnRoomError has already cleared it.
    /// </summary>
    IEnumerator SendRoundResultWhenError()
    {
        BattleResult.room_id = _room.RoomId;

        Hashtable param = new Hashtable();
        param["room_id"] = _room.RoomId;
        param["round_no"] = battleRoundCount.ToString();
        param["score"] = Mathf.Abs(myBattlePoint).ToString();

        var loadUrl = WWWFactory.create("tp4120", param);

        var wrp = new WWWRetry(loadUrl, "tp4120", param);
        yield return StartCoroutine(WWWFactory.isResult(wrp));
        loadUrl = wrp.WWW;

        if (!string.IsNullOrEmpty(loadUrl.error))
        {
            ValueManagerBattle.isNeedShowFinalRoundPopup = true;
            string local_key = "BAT_POPUP_DEF_EXIT_ROOM";

            Perform.OnMainThread(() =>
            {
                PopupManager.AlertWindow(PopupManager.Hash(
                    "Controller_Name", "Prefabs/AlertWindowController",
                    "Event_OK_Target", gameObject, "Event_OK_Message", "OnOkButtonPressed",
                    "Set_Label", local_key));
            });
        }
        else
        {
            ValueManagerBattle.isNeedShowFinalRoundPopup = true;
            string local_key = "BAT_POPUP_DEF_EXIT_ROOM";

            Perform.OnMainThread(() =>
            {
                PopupManager.AlertWindow(PopupManager.Hash(
                    "Controller_Name", "Prefabs/AlertWindowController",
                    "Event_OK_Target", gameObject, "Event_OK_Message", "OnOkButtonPressed",
                    "Set_Label", local_key));
            });
        }

        yield return new WaitForSeconds(3);

        if (_room != null)
        {
            _room.RequestClose();
        }
    }

    /// <summary>
    /// OK handler for the exit alerts; OnRoomClose then disposes the room.
    /// </summary>
    void OnOkButtonPressed()
    {
        if (_room != null)
        {
            _room.RequestClose();
        }
    }

    /// <summary>
    /// Drives the match from the joined sessions' states. One joined session means this player is
    /// alone in the room; with two, the pair of states picks the next step, and each step advances
    /// the room state until both sessions reach DualBattleReady and the battle scene loads.
    /// </summary>
    void OnStateChanged(object sender, StateChangedEventArgs e)
    {
        int count = e.JoinedList.Count();

        // for debug.
        foreach (TpSession s in e.JoinedList)
        {
            Debug.Log(" session_id=" + s.SessionId);
        }

        // Alone: Waiting only updates the popup, Ready means the rival left before the battle
        // (alert and close), and either battle-ready state means it left during a battle, so the
        // round result is reported.
        if (e.JoinedList.Length == 1)
        {
            if (e.MySession.SessionState == SessionStateType.Waiting)
            {
                Perform.OnMainThread(() =>
                {
                    GameObject battle_waiting = GameObject.FindGameObjectWithTag("BattleWaitingPopup");
                    if (battle_waiting != null)
                    {
                        battle_waiting.SendMessage("SetRivalInfo2Waiting");
                    }
                });
            }
            else if (e.MySession.SessionState == SessionStateType.Ready)
            {
                string local_key = "BAT_POPUP_DEF_EXIT_ROOM";

                Perform.OnMainThread(() =>
                {
                    PopupManager.AlertWindow(PopupManager.Hash(
                        "Controller_Name", "Prefabs/AlertWindowController",
                        "Event_OK_Target", gameObject, "Event_OK_Message", "OnOkButtonPressed",
                        "Set_Label", local_key));
                });

                if (_room != null)
                {
                    _room.RequestClose();
                }
            }
            else if (e.MySession.SessionState == SessionStateType.SingleBattleReady)
            {
                Perform.OnMainThread(() => { StartCoroutine("SendRoundResultWhenError"); });
                return;
            }
            else if (e.MySession.SessionState == SessionStateType.DualBattleReady)
            {
                Perform.OnMainThread(() => { StartCoroutine("SendRoundResultWhenError"); });
            }
        }
        else
        {
            // Rival Busy is checked first, so it only refreshes the rival's info in the popup and
            // skips the state pairs below.
            if (e.OtherSession.SessionState == SessionStateType.Busy)
            {
                Perform.OnMainThread(() =>
                {
                    GameObject battle_waiting = GameObject.FindGameObjectWithTag("BattleWaitingPopup");
                    if (battle_waiting != null)
                    {
                        var sessionId = e.OtherSession.SessionId;
                        battle_waiting.SendMessage("BattleMemberInfo", sessionId);
                    }
                });
                return;
            }
            else if (e.MySession.SessionState == SessionStateType.Waiting &&
                     e.OtherSession.SessionState == SessionStateType.Waiting)
            {
                Perform.OnMainThread(() =>
                {
                    GameObject battle_waiting = GameObject.FindGameObjectWithTag("BattleWaitingPopup");
                    if (battle_waiting != null)
                    {
                        var sessionId = e.OtherSession.SessionId;
                        battle_waiting.SendMessage("BattleMemberInfo", sessionId);
                    }
                });

                // Both Waiting: advance this session to Ready.
                _room.SessionState = SessionStateType.Ready;
            }
            else if (e.MySession.SessionState == SessionStateType.Ready &&
                     e.OtherSession.SessionState == SessionStateType.Ready)
            {
                try
                {
                    // In dice play the session that joined second copies the board from the first
                    // by RPC. The reply arrives as double[], and each value is truncated to int.
                    if (_room.PlayType == PlayType.SocialDice &&
                        e.JoinedList[0].SessionId != e.MySession.SessionId)
                    {
                        arrNineOwnCheck = ((double[])_room.RPC("GetNineOwnCheck")).Select((doubleValue) => (int)doubleValue).ToArray();
                    }

                    sentenceDataHolder = _room.GetSentList();
                    // Moves to SingleBattleReady only after the board and sentence list are held;
                    // any failure here logs out.
                    _room.SessionState = SessionStateType.SingleBattleReady;
                }
                catch (Exception ex)
                {
                    Debug.Log("OnStateChanged: " + ex.Message);
                    LogoutFromBattleServer(_channel);
                }
            }
            else if (e.MySession.SessionState == SessionStateType.SingleBattleReady &&
                     e.OtherSession.SessionState == SessionStateType.SingleBattleReady)
            {
                // Both SingleBattleReady: the waiting popup starts its ready countdown, which
                // feeds RoundReadyCount toward 2.
                Perform.OnMainThread(() =>
                {
                    GameObject battle_waiting = GameObject.FindGameObjectWithTag("BattleWaitingPopup");
                    if (battle_waiting != null)
                    {
                        battle_waiting.SendMessage("BattleReadyCountStart");
                    }
                });
            }
            else if (e.MySession.SessionState == SessionStateType.DualBattleReady &&
                     e.OtherSession.SessionState == SessionStateType.DualBattleReady)
            {
                // The first joined session gets direction +1 and the other -1, so their
                // balance-bar additions pull in opposite directions.
                if (_room.MySession.SessionId.Equals(e.JoinedList[0].SessionId))
                {
                    BattleBalanceBar.balanceBarDirection = 1;
                }
                else
                {
                    BattleBalanceBar.balanceBarDirection = -1;
                }

                Perform.OnMainThread(() =>
                {
                    InitBattle();
                    winRoundCount = 0;
                    InitRound();

                    if (_room.PlayType == PlayType.SocialSentence)
                    {
                        _room.SetServerValue("WinRoundCount", 0);
                    }

                    if (_room.PlayType == PlayType.SocialDice)
                    {
                        SceneManager.getInstance()
                            .LoadScene(Scene.SC_VC_BAT.Attribute(), true);
                    }
                    else if (_room.PlayType == PlayType.SocialSentence)
                    {
                        SceneManager.getInstance()
                            .LoadScene(Scene.SC_SM_BAT.Attribute(), true);
                    }
                    else
                    {
                        // A play type other than dice or sentence stops the scene load by throwing
                        // inside the main-thread action.
                        throw new System.Exception();
                    }
                });
            }
        }
    }

    /// <summary>
    /// Reacts to shared room values. The counters reach 2 when both players have contributed, and
    /// BalanceBarValue is passed straight to the on-screen bar.
    /// </summary>
    void OnServerValueChanged(object sender, ServerValueChangedEventArgs e)
    {
        if ("SentenceBattleStartSync".Equals(e.Name))
        {
            Perform.OnMainThread(() =>
            {
                GameObject sentenceMaking = GameObject.Find("SentenceMaking");

                // The value comes back as double; the battle starts only once both players have
                // added 1.
                if (sentenceMaking != null && (double)e.Value == 2)
                {
                    sentenceMaking.GetComponent<SentenceMakingBattle>().OnDataSettingAndStartBattle();
                }
            });
        }
        else if ("BalanceBarValue".Equals(e.Name))
        {
            Perform.OnMainThread(() =>
            {
                GameObject balanceBar = GameObject.Find("BattleBalanceBarPrefs");
                if (balanceBar != null)
                {
                    balanceBar.SendMessage("BalanceBarValue", Convert.ToInt32(e.Value));
                }
            });

            return;
        }
        else if ("OneRoundFinishValue".Equals(e.Name))
        {
            // Ignored once the room is gone or ended, so a late update cannot close it twice.
            if (_room == null || _room.SessionState == SessionStateType.End)
                return;

            if (int.Parse(e.Value.ToString()) == 2)
            {
                Perform.OnMainThread(() =>
                {
                    ValueManagerBattle.isNeedShowFinalRoundPopup = true;
                    BattleResult.room_id = _room.RoomId;
                    // OnStateChanged is unhooked before closing so the single-session branch does
                    // not also show an exit alert or report a result while the room shuts.
                    _room.OnStateChanged -= OnStateChanged;
                    _room.RequestClose();
                });
            }
        }
        else if ("WinRoundCount".Equals(e.Name))
        {
            // Asks the rival for its points and adds 1 to OneRoundFinishValue only when this
            // player's absolute total is strictly higher; e.g. -5 against 3 gives 5 - 3 = 2 > 0,
            // so it adds, while a tie adds nothing.
            winRoundCount = Mathf.Abs(int.Parse(e.Value.ToString()));
            rivalBattlePoint = _room.RPC("GetRivalBattlePoint").ToString();

            //라운드 결과 1개 설정
            if (Mathf.Abs(myBattlePoint) - Mathf.Abs(int.Parse(rivalBattlePoint)) > 0)
            {
                _room.AddServerValue("OneRoundFinishValue", 1);
            }
        }
        else if ("RoundReadyCount".Equals(e.Name) && int.Parse(e.Value.ToString()) == 2)
        {
            _room.SessionState = SessionStateType.DualBattleReady;
        }
    }

    /// <summary>
    /// Dismisses the waiting popup and returns to the lobby only if at least one round was counted
    /// and the room had ended; the room is then disposed and cleared either way.
    /// </summary>
    void OnRoomClose(object sender, WebSocketSharp.CloseEventArgs e)
    {
        Perform.OnMainThread(() =>
        {
            GameObject battle_waiting = GameObject.FindGameObjectWithTag("BattleWaitingPopup");
            if (battle_waiting != null)
            {
                battle_waiting.SendMessage("DismissPopup");
            }
        });

        if (battleRoundCount > 0 && _room != null && _room.SessionState == SessionStateType.End)
        {
            Perform.OnMainThread(() =>
            {
                SceneManager.getInstance()
                    .LoadScene(Scene.SC_BT_LOBBY.Attribute(), true);
            });
        }

        if (_room != null)
        {
            _room.Dispose();
            _room = null;
        }
    }

    /// <summary>
    /// Same cleanup as a close, without the scene change.
    /// </summary>
    void OnRoomError(object sender, WebSocketSharp.ErrorEventArgs e)
    {
        Perform.OnMainThread(() =>
        {
            GameObject battle_waiting = GameObject.FindGameObjectWithTag("BattleWaitingPopup");
            if (battle_waiting != null)
            {
                battle_waiting.SendMessage("DismissPopup");
            }
        });

        if (_room != null)
        {
            _room.Dispose();
            _room = null;
        }
    }

    /// <summary>
    /// Binds room events to this instance; called from OnJoined once _room is set.
    /// </summary>
    void RoomEventRegister()
    {
        if (_room != null)
        {
            _room.OnOpen += OnRoomOpen;
            _room.OnSessionInit += OnRoomSessionInit;
            _room.OnStateChanged += OnStateChanged;
            _room.OnServerValueChanged += OnServerValueChanged;
            _room.OnClose += OnRoomClose;
            _room.OnError += OnRoomError;
        }
    }

    /// <summary>
    /// Called only after _channel is assigned, since it dereferences it without a check.
    /// </summary>
    void ChannelEventRegister()
    {
        _channel.OnDisconnecting += OnDisconnecting;
        _channel.OnOpen += OnOpen;
        _channel.OnSessionInit += OnSessionInit;
        _channel.OnOfferResult += OnOfferResult;
        _channel.OnError += OnError;

        _channel.OnJoined += OnJoined;
        _channel.OnOffer += OnOffer;
        _channel.OnOfferCanceled += OnOfferCanceled;
        _channel.OnClose += OnClose;
    }

    /// <summary>
    /// Removes exactly the delegates added by ChannelEventRegister for this instance.
    /// </summary>
    void ChannelEventUnRegister()
    {
        if (_channel != null)
        {
            _channel.OnOpen -= OnOpen;
            _channel.OnSessionInit -= OnSessionInit;
            _channel.OnOfferResult -= OnOfferResult;
            _channel.OnError -= OnError;
            _channel.OnJoined -= OnJoined;
            _channel.OnOffer -= OnOffer;
            _channel.OnOfferCanceled -= OnOfferCanceled;
            _channel.OnClose -= OnClose;
            _channel.OnDisconnecting -= OnDisconnecting;
        }
    }

    /// <summary>
    /// Hides the system navigation UI each time the app regains focus.
    /// </summary>
    private void OnApplicationFocus(bool focusStatus)
    {
        Debug.Log("LOG0 : bsm 1217");
        if (focusStatus)
        {
            DisableSystemUI.DisableNavUI();
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        Debug.Log("OnApplicationPause : " + pauseStatus.ToString());
        Debug.Log("platform" + Application.platform.ToString());
    }

    private void OnApplicationQuit()
    {
    }
}
