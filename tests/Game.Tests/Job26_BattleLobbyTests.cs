/*
 * Runs the battle lobby end to end on a hand-built scene: Lobby and the prefab helpers add the
 * parts the lobby, waiting popup and notice bar look up, and BattlePair puts the game (member
 * 1001) and a test-driven rival (1002) on one relay. Each test pokes the scene with SendMessage
 * and then polls with RunUntil until the lobby, the socket manager's static state or the rival's
 * recorded events reach the expected point. BattlePair resets those statics when it is built and
 * tears the room and sessions down in Dispose, so every test wraps it in using.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using com.timecontents.tp;
using com.timecontents.tp.client;
using UnityEngine;
using Xunit;
using static StudyScene;

// Job 26: the battle lobby through BattleLobby (the scene's root, tagged "UIRoot", which the buttons'
// BattleLobbyClickEventReceivers look up) and BattleSocketManager, on the replies tp4102 (book, services,
// ranking), tp2076 (who is on line), tp4110 (member info) and the relay's sentence list (battle_sentlist).
// The rival is the battle library's own channel, driven by the test (BattlePair).
public class Job26_BattleLobbyTests
{
    // The lobby scene as BattleLobby looks it up: a service button per kind under EducationButtons, the selected
    // book under quickMatch, the ranking (BattleRanking) whose rows are Item_Battle_Friend prefabs with a VS button.
    internal static BattleLobby Lobby(GameFixture game)
    {
        game.LoadScene("BattleLobby");
        // Bare objects named as the lobby finds them; they carry no components.
        new GameObject("1.Bg_Sprite");
        new GameObject("UIGrid");
        GameFixture.NamedLabel("AlertMsgLabel");
        BattleLobby lobby = game.Root<BattleLobby>("UIRoot");
        lobby.tag = "UIRoot";
        // One service button per kind; its SelectedRound marker starts hidden so the test can see
        // which service tp4102 selects (voca on, gram off in Job26_BattleLobby).
        foreach (string kind in new[] { "voca", "gram" })
        {
            Part(lobby.EducationButtons, kind + "/btn_education", typeof(UIButton), typeof(BoxCollider));
            Part(lobby.EducationButtons, kind + "/btn_education/SelectedRound").SetActive(false);
        }
        // The cover texture, a fallback cover sprite that starts hidden, and the goods label; with
        // no book the lobby is expected to show the sprite and disable the label.
        Part(lobby.quickMatch, "SelectedBook/BookCoverTexture", typeof(UITexture));
        Part(lobby.quickMatch, "SelectedBook/BookCoverSprite").SetActive(false);
        Part(lobby.quickMatch, "4.Bg_Select_Good", typeof(UILabel));
        lobby.RankingList.AddComponent<BattleRanking>();

        // The component goes on the loaded prefab itself, so every ranking row made from it
        // carries ItemBattleFriend and the parts added below.
        ItemBattleFriend row = Resources.Load<GameObject>("Prefabs/Item_Battle_Friend").AddComponent<ItemBattleFriend>();
        Part(row.ProfilePhotoImage, "member_image", typeof(UITexture));
        Part(row.ProfilePhotoImage, "member_noimage", typeof(UITexture));
        // The win count is drawn through a child label named "Number", which Job26 reads back as
        // "12".
        CommonNumberToSprite wins = row.battleCount.AddComponent<CommonNumberToSprite>();
        wins.isSystemStatus = "1";
        wins.strSpriteName = "Number";
        Part(row.battleCount, "Number", typeof(UILabel));
        row.vsBtn.gameObject.AddComponent<BoxCollider>();
        // The VS receiver is keyed "VS_BTN" and given the row's member number label as its target,
        // which is what the click passes on when it invites.
        BattleLobbyClickEventReceiver vs = row.vsBtn.gameObject.AddComponent<BattleLobbyClickEventReceiver>();
        vs.targetName = "VS_BTN";
        vs.targetNo = row.member_no_Label;
        return lobby;
    }

    // The waiting popup prefab: both members' panels, the 3-2-1 count, the level character and its cards.
    static void WaitingPopupPrefab()
    {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/BattleWaitingPopupPrefs");
        // Tagged so the popup can be found by tag once instantiated; both member panels get the
        // same labels, which the tests read by these paths.
        prefab.tag = "BattleWaitingPopup";
        BattleWatingPopup popup = prefab.AddComponent<BattleWatingPopup>();
        foreach (GameObject side in new[] { popup.MyInfoObj, popup.RivalInfoObj })
        {
            Part(side, "3.ProfilePhoto/member_image", typeof(UITexture));
            foreach (string label in new[] { "4.NameSheet/3.Name", "5.CompanyInfoSheet/2.CompanyName", "Ranking/WorldRankingTxt", "Ranking/BattleRankingTxt", "BookInfo/BookTitle" })
                Part(side, label, typeof(UILabel));
            Part(side, "4.NameSheet/2.Flag");
            Part(side, "BookInfo/BookCover");
            Part(side, "WeeklyMedal", typeof(UISprite));
            Part(side, "LevelPosition");
        }
        // The rival panel starts hidden; Job26 waits for it to turn active as the sign that the
        // rival has joined.
        popup.RivalInfoObj.SetActive(false);
        // Count sprites named "3", "2", "1", all disabled until the ready count shows them.
        for (int i = 3; i > 0; i--)
            Part(popup.BattleReadyCount, i.ToString(), typeof(UISprite)).GetComponent<UISprite>().enabled = false;
        Resources.Load<GameObject>("Particles/Prefabs/02_character").AddComponent<Animation>();
        Resources.Load<GameObject>("Prefabs/Level4To6").AddComponent<UISprite>();
    }

    /// <summary>
    /// UILocalize on the message lets a test read the localization key the bar was given instead of
    /// its translated text.
    /// </summary>
    static void NoticeBarPrefab() =>
        Resources.Load<GameObject>("Prefabs/BattleNoticeBarPrefs").AddComponent<BattleNoticeBar>().message.gameObject.AddComponent<UILocalize>();

    /// <summary>
    /// Yields null when nothing of that type exists, which the tests use to assert a popup or bar
    /// is gone.
    /// </summary>
    static T Found<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault();

    static string Text(GameObject parent, string path) => parent.transform.Find(path).GetComponent<UILabel>().text;

    /// <summary>
    /// Null until the ranking has built a row with that name, so callers poll it through RunUntil.
    /// </summary>
    static ItemBattleFriend Row(string name) => UnityEngine.Object.FindObjectsOfType<ItemBattleFriend>().FirstOrDefault(r => r.nameLabel.text == name);

    [Fact]
    public void Job26_BattleLobby()
    {
        using var pair = new BattlePair();
        // PlayAlong and the accept handler are attached before the lobby loads, so the rival
        // reacts as soon as an offer or a join arrives.
        pair.PlayAlong();
        pair.Rival.OnOffer += (s, e) => e.Accept();
        BattleLobby lobby = Lobby(pair.Game);
        WaitingPopupPrefab();

        // The book and services from tp4102, the ranking with the VS button on for the friend on line (tp2076).
        Assert.True(pair.Game.RunUntil(() => lobby.Goods_Name.text == "Animals" && Row("Hyun Lee") != null), "lobby not loaded");
        Transform services = lobby.EducationButtons.transform;
        Assert.True(services.Find("voca/btn_education/SelectedRound").gameObject.activeSelf);
        Assert.False(services.Find("gram/btn_education/SelectedRound").gameObject.activeSelf);
        // Jisoo Park's VS button turns on only after the online list arrives; Hyun Lee's stays
        // off.
        Assert.True(pair.Game.RunUntil(() => Row("Jisoo Park").vsBtn.isEnabled), "VS button off");
        Assert.Equal("12", Text(Row("Jisoo Park").battleCount, "Number"));
        Assert.False(Row("Hyun Lee").vsBtn.isEnabled);

        // VS on Jisoo Park's row invites member 1002, who accepts: the waiting popup shows both members (tp4110).
        Row("Jisoo Park").vsBtn.SendMessage("OnClick");
        Assert.True(pair.Game.RunUntil(() => Found<BattleWatingPopup>()?.RivalInfoObj.activeSelf == true, 1000), "no rival in the popup");
        BattleWatingPopup popup = Found<BattleWatingPopup>();
        Assert.Equal("VO", ValueManagerBattle.Battle_Service_Type);
        Assert.Equal("library_view_studyicon_Vocabulary", popup.service.spriteName);
        Assert.Equal("Jisoo Park", Text(popup.RivalInfoObj, "4.NameSheet/3.Name"));
        Assert.Equal("1,234", Text(popup.RivalInfoObj, "Ranking/WorldRankingTxt"));
        // The battle rank text joins the win count and the rate, giving "12(75%)".
        Assert.Equal("12(75%)", Text(popup.RivalInfoObj, "Ranking/BattleRankingTxt"));
        Assert.False(popup.RivalWaitingObj.activeSelf);

        // Both ready: the rival takes the game's cube layout by RPC, the game the sentence list; after the 3-2-1
        // count both are ready for the round and the vocabulary battle loads.
        Assert.True(pair.Game.RunUntil(() => Application.loadedLevelName == "VocaBattle", 1500), "battle not loaded");
        // RivalLayout is what the rival got back from its GetNineOwnCheck RPC, so equality shows
        // the game answered with its own arrNineOwnCheck.
        Assert.Equal(BattleSocketManager.arrNineOwnCheck, pair.RivalLayout);
        Assert.All(pair.RivalLayout, n => Assert.InRange(n, 1, 3));
        Assert.Equal(9, ((IList)BattleSocketManager.sentenceDataHolder["list"]).Count);
        Assert.Equal(1, BattleBalanceBar.balanceBarDirection);
        // DualBattleReady is set by PlayAlong once RoundReadyCount reaches 2.
        Assert.Equal(SessionStateType.DualBattleReady, BattleSocketManager._room.SessionState);
    }

    [Fact]
    public void Job26_BattleLobby_QuickMatchWithoutBook_PointsAtTheBookAndSendsNothing()
    {
        using var pair = new BattlePair();
        // This tp4102 reply has an empty battle option and empty lists: no book, no service and no
        // ranking rows.
        pair.Game.Reply("tp4102",
            "{\"result_code\":\"0000\",\"battle_option\":{\"battle_chap_serv_type\":\"\",\"battle_goods_code\":\"\"},\"goods_list\":[],\"rank_list\":[]}");
        BattleLobby lobby = Lobby(pair.Game);
        // Waits until the lobby has asked for the online list, then gives it two frames to apply
        // the empty reply.
        Assert.True(pair.Game.RunUntil(() => pair.Game.Server.Requests.Contains("/tp/interface/tp2076")));
        pair.Game.Frames(2);
        Assert.True(lobby.quickMatch.transform.Find("SelectedBook/BookCoverSprite").gameObject.activeSelf);
        Assert.False(lobby.quickMatch.transform.Find("4.Bg_Select_Good").GetComponent<UILabel>().enabled);
        Assert.False(lobby.EducationButtons.transform.Find("voca/btn_education").GetComponent<UIButton>().isEnabled);

        // The rival offers a quick match that the game must not take up.
        pair.Rival.OfferQuickMatch(PlayType.SocialDice);
        // Lobby builds no quick match button, so one is made here with the receiver's key.
        new GameObject("QuickMatch").AddComponent<BattleLobbyClickEventReceiver>().targetName = "QUICK_MATCH_BTN";
        GameObject.Find("QuickMatch").SendMessage("OnClick");
        pair.Game.Frames(30);
        // The guide finger is expected as the newest child of quickMatch, pointing at the missing
        // book.
        Assert.Equal("GuideFinger(Clone)", lobby.quickMatch.transform.Cast<Transform>().Last().name);
        Assert.Null(pair.RivalRoom);
        Assert.Null(BattleSocketManager._room);
    }

    [Fact]
    public void Job26_BattleLobby_RivalsInvite_NoticeBarNamesThemAndRejectAnswers()
    {
        using var pair = new BattlePair();
        Lobby(pair.Game);
        NoticeBarPrefab();
        // The rival invites the game's member 1001 to a sentence battle.
        pair.Rival.Offer(PlayType.SocialSentence, "1001");

        Assert.True(pair.Game.RunUntil(() => Found<BattleNoticeBar>() != null), "no notice bar");
        BattleNoticeBar bar = Found<BattleNoticeBar>();
        pair.Game.Frames(2);
        Assert.Equal("Jisoo Park", ValueManagerBattle.Battle_RivalInfo["member_name"]);
        // A SocialSentence offer maps to the service type "WR2".
        Assert.Equal("WR2", ValueManagerBattle.Battle_Service_Type);
        Assert.Equal("library_view_studyicon_Sentencemaking", bar.battleService.spriteName);
        Assert.Equal("BAT_POPUP_DEF_BATTLE_ACCEPT", bar.message.GetComponent<UILocalize>().key);

        bar.SendMessage("OnReject");
        Assert.True(pair.Game.RunUntil(() => pair.RivalResult == OfferResultType.Rejected), "not rejected");
        Assert.True(pair.Game.RunUntil(() => Found<BattleNoticeBar>() == null), "bar still shown");
        Assert.Null(pair.RivalRoom);
    }

    [Fact]
    public void Job26_BattleLobby_InviteWhoseMemberInfoFails_IsRejectedWithoutBar()
    {
        using var pair = new BattlePair();
        // Without a tp4110 reply the member info lookup fails; the invite is then expected to be
        // rejected and no bar shown.
        File.Delete(Path.Combine(pair.Game.Server.RepliesFolder, "tp4110.json"));
        Lobby(pair.Game);
        NoticeBarPrefab();
        pair.Rival.Offer(PlayType.SocialDice, "1001");

        Assert.True(pair.Game.RunUntil(() => pair.RivalResult == OfferResultType.Rejected, 1000), "not rejected");
        Assert.Null(Found<BattleNoticeBar>());
    }

    [Fact]
    public void Job26_BattleLobby_RivalLeavesBeforeTheStart_ShowsExitAlertAndClosesTheRoom()
    {
        using var pair = new BattlePair();
        Lobby(pair.Game);
        WaitingPopupPrefab();
        pair.Join("VO");
        // Without PlayAlong the rival only accepts, so this waits on the game's own side reaching
        // Ready.
        Assert.True(pair.Game.RunUntil(() => BattleSocketManager._room.SessionState == SessionStateType.Ready), "not ready");

        // The rival closes its room before the count starts.
        pair.RivalRoom.RequestClose();
        Assert.True(pair.Game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "BAT_POPUP_DEF_EXIT_ROOM"), "no exit alert");
        Assert.True(pair.Game.RunUntil(() => BattleSocketManager._room == null), "room kept");
    }
}

// Two players on one test's relay: the game as member 1001, connected through BattleSocketManager as the login
// connects it (the relay takes the secure token as the member number), and the rival 1002 as a TpChannel the test
// drives. The rival's room answers the game's RPCs and records them.
internal sealed class BattlePair : IDisposable
{
    public readonly GameFixture Game;
    public readonly TpChannel Rival;
    /// <summary>
    /// Set when the rival joins a room; stays null when no room forms.
    /// </summary>
    public TpRoom RivalRoom;
    /// <summary>
    /// Null until the rival's offer gets an answer.
    /// </summary>
    public OfferResultType? RivalResult;
    /// <summary>
    /// Set by PlayAlong when both sides are ready.
    /// </summary>
    public int[] RivalLayout;
    /// <summary>
    /// Keeps only the last value seen per server value name.
    /// </summary>
    public readonly ConcurrentDictionary<string, object> RivalValues = new ConcurrentDictionary<string, object>();
    /// <summary>
    /// Every RPC the game made on the rival, in arrival order; SetCubeInfo stores its raw JSON.
    /// </summary>
    public readonly ConcurrentQueue<string> RivalCalls = new ConcurrentQueue<string>();

    public BattlePair()
    {
        Game = new GameFixture();
        Game.Root<BattleSocketManager>().gameObject.AddComponent<Perform>();
        Game.Root<ValueManagerBattle>();
        Game.Root<ValueManager>();
        Game.Root<SoundManager>();
        Game.Root<SceneManager>();
        Game.Root<PopupManager>();
        Game.Root<LoadingManager>();
        // These statics would otherwise carry over from an earlier test.
        BattleSocketManager._room = null;
        ValueManagerBattle.isNeedShowFinalRoundPopup = false;
        ValueManagerBattle.Battle_RivalInfo = ValueManagerBattle.Battle_MyInfo = null;
        // The relay is reached on the fixture's server: the http scheme becomes ws and "/battle"
        // is appended.
        string endpoint = Game.Server.Url.Replace("http://", "ws://") + "/battle";
        BattleSocketManager.Connect2BattleServer("1001", endpoint);
        Rival = new TpChannel("1002");
        Rival.Connect(endpoint);
        Rival.OnOfferResult += (s, e) => RivalResult = e.OfferResult;
        Rival.OnJoined += (s, e) =>
        {
            RivalRoom = e.Room;
            // Makes the [RPCMethod] members below answer the game's RPCs on the rival's side.
            e.Room.setRPCTarget(this);
            e.Room.OnServerValueChanged += (_, v) => RivalValues[v.Name] = v.Value;
        };
    }

    // The game invites the rival (as the lobby's VS button does), who accepts.
    public void Join(string service)
    {
        // The service type is set before the invite so the offer carries it.
        ValueManagerBattle.Battle_Service_Type = service;
        // A new accept handler is added on each call, so Join is meant once per pair.
        Rival.OnOffer += (s, e) => e.Accept();
        BattleSocketManager.InviteFriends("1002");
        // Joined means the game's room lists two members and the rival has a room of its own.
        Assert.True(Game.RunUntil(() => BattleSocketManager._room?.JoinedList.Length == 2 && RivalRoom != null, 1000), "not joined");
    }

    // The rival's client going along: ready when both wait, the layout from the game and single-ready when both
    // are ready, ready for the round when the game's count has ended.
    public void PlayAlong()
    {
        Rival.OnJoined += (s, e) =>
        {
            TpRoom room = e.Room;
            room.OnStateChanged += (_, c) =>
            {
                // State changes are ignored until both members are in the room.
                if (c.JoinedList.Length < 2) return;
                // Both waiting: the rival goes Ready. Both ready: it fetches the game's layout
                // first, then goes SingleBattleReady.
                if (room.SessionState == SessionStateType.Waiting && c.OtherSession.SessionState == SessionStateType.Waiting)
                    room.SessionState = SessionStateType.Ready;
                else if (room.SessionState == SessionStateType.Ready && c.OtherSession.SessionState == SessionStateType.Ready)
                {
                    // The layout comes back as double[], so each value is cast to int for
                    // comparing with arrNineOwnCheck.
                    RivalLayout = ((double[])room.RPC("GetNineOwnCheck")).Select(d => (int)d).ToArray();
                    room.SessionState = SessionStateType.SingleBattleReady;
                }
            };
            room.OnServerValueChanged += (_, v) =>
            {
                // Values arrive boxed as double, so they are compared with 1.0 and 2.0; when the
                // game's count makes it 1 the rival adds its 1, and at 2 it goes DualBattleReady.
                if (v.Name == "RoundReadyCount" && Equals(v.Value, 1.0)) room.AddServerValue("RoundReadyCount", 1);
                if (v.Name == "RoundReadyCount" && Equals(v.Value, 2.0)) room.SessionState = SessionStateType.DualBattleReady;
            };
        };
    }

    public bool Called(string call) => RivalCalls.Contains(call);

    /// <summary>
    /// Records the call and answers a battle point of "0".
    /// </summary>
    [RPCMethod] public string GetRivalBattlePoint() { RivalCalls.Enqueue("GetRivalBattlePoint"); return "0"; }
    /// <summary>
    /// Keeps the cube state JSON as sent; Job27 parses it for CubeIndex and FloorList.
    /// </summary>
    [RPCMethod] public void SetCubeInfo(string info) { RivalCalls.Enqueue(info); }
    [RPCMethod] public void OnRemoveCorrectDice(string word) { RivalCalls.Enqueue("OnRemoveCorrectDice " + word); }
    [RPCMethod] public void OnSentenceClearAndRemoveAllDice() { RivalCalls.Enqueue("OnSentenceClearAndRemoveAllDice"); }
    [RPCMethod] public void AllSentenceFinished() { RivalCalls.Enqueue("AllSentenceFinished"); }

    public void Dispose()
    {
        // The game's room and battle session go first, then the rival's room and channel, and the
        // fixture last.
        BattleSocketManager._room?.Dispose();
        BattleSocketManager._room = null;
        BattleSocketManager.BattleSessionLogout();
        RivalRoom?.Dispose();
        Rival.Dispose();
        Game.Dispose();
    }
}
