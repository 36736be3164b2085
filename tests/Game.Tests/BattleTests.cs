// Tests of the battle library com.timecontents.tp and the battle relay, through BattleSocketManager as the game joins them.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using com.timecontents.tp;
using com.timecontents.tp.client;
using Newtonsoft.Json.Linq;
using UnityEngine;
using WebSocketSharp;
using WebSocketSharp.Server;
using Xunit;

public class BattleTests : IDisposable
{
    /// <summary>
    /// Each test gets a fresh game fixture with its local server, plus a second client, session
    /// "200", that plays the rival.
    /// </summary>
    readonly GameFixture game = new GameFixture();
    readonly TpChannel rival = new TpChannel("200");
    readonly Dictionary<string, object> rivalValues = new Dictionary<string, object>();
    TpRoom rivalRoom;

    public BattleTests()
    {
        // Canned server reply for the sentence list, which the quick-match test reads back through
        // sentenceDataHolder.
        File.WriteAllText(Path.Combine(game.Server.RepliesFolder, "battle_sentlist.json"), "{\"list\":[{\"eng_sentence\":\"I am a boy\"}]}");
        string endpoint = "ws://127.0.0.1:" + game.Server.Port + "/battle";
        game.Root<Perform>();
        game.Root<BattleSocketManager>();
        // _room is static and would otherwise carry over a room from an earlier test.
        BattleSocketManager._room = null;
        ValueManagerBattle.Battle_Service_Type = "VO";
        BattleSocketManager.Connect2BattleServer("100", endpoint);
        rival.Connect(endpoint);
        // On joining, the rival records each server value change of its room into rivalValues; the
        // quick-match test adds another OnJoined handler on top of this one.
        rival.OnJoined += (s, e) =>
        {
            rivalRoom = e.Room;
            rivalRoom.OnServerValueChanged += (_, v) => rivalValues[v.Name] = v.Value;
        };
    }

    public void Dispose()
    {
        BattleSocketManager._room?.Dispose();
        BattleSocketManager.BattleSessionLogout();
        rivalRoom?.Dispose();
        rival.Dispose();
        game.Dispose();
    }

    void RunUntil(Func<bool> done)
    {
        // Fails the test unless the fixture reports the condition met within its limit of 1000.
        Assert.True(game.RunUntil(done, 1000));
    }

    // The game invites the rival, who accepts; the game's own answer handler resets RoundReadyCount.
    void Join()
    {
        bool answered = false;
        BattleSocketManager._channel.OnOfferResult += (s, e) => answered = true;
        rival.OnOffer += (s, e) => e.Accept();
        BattleSocketManager.InviteFriends("200");
        RunUntil(() => answered && rivalRoom != null && rivalRoom.JoinedList.Length == 2);
    }

    [Fact]
    public void InviteAccepted_BothJoinOneRoom_RivalRpcReachesGame()
    {
        Join();
        Assert.Equal(rivalRoom.RoomId, BattleSocketManager._room.RoomId);
        Assert.Equal(PlayType.SocialDice, rivalRoom.PlayType);
        RunUntil(() => BattleSocketManager._room.JoinedList.Length == 2);
        // Joined sessions are listed inviter first: the game "100", then the rival "200".
        Assert.Equal(new[] { "100", "200" }, BattleSocketManager._room.JoinedList.Select(s => s.SessionId));

        BattleSocketManager.myBattlePoint = 7;
        // The rival's RPC reaches the game's handler, which answers with myBattlePoint as a
        // string.
        Assert.Equal("7", rivalRoom.RPC("GetRivalBattlePoint"));
    }

    /// <summary>
    /// RPC target for the rival: the quick-match test expects the game to fetch this nine-cell
    /// layout from it.
    /// </summary>
    class RivalTarget
    {
        [RPCMethod]
        public int[] GetNineOwnCheck() { return new[] { 2, 1, 1, 1, 3, 1, 1, 1, 2 }; }
    }

    [Fact]
    public void QuickMatch_Pairs_GameTakesRivalsLayoutByRpcAndSentenceList()
    {
        rival.OnJoined += (s, e) =>
        {
            e.Room.setRPCTarget(new RivalTarget());
            e.Room.OnStateChanged += (_, c) =>
            {
                // The rival marks itself Ready once both sessions are in and it is still Waiting;
                // the test then waits for the game's room to reach SingleBattleReady.
                if (c.JoinedList.Length == 2 && c.MySession.SessionState == SessionStateType.Waiting)
                    e.Room.SessionState = SessionStateType.Ready;
            };
        };
        rival.OfferQuickMatch(PlayType.SocialDice);
        Thread.Sleep(300); // the rival waits first, so the game comes second and fetches the layout
        BattleSocketManager.QuickMatch("");

        RunUntil(() => BattleSocketManager._room?.SessionState == SessionStateType.SingleBattleReady);
        Assert.Equal(new[] { 2, 1, 1, 1, 3, 1, 1, 1, 2 }, BattleSocketManager.arrNineOwnCheck);
        Assert.Equal("I am a boy", ((IDictionary)((IList)BattleSocketManager.sentenceDataHolder["list"])[0])["eng_sentence"]);
    }

    [Fact]
    public void RoundReadyCountFromBothSides_MovesRoomToDualBattleReady()
    {
        Join();
        BattleSocketManager.AddServerValue("RoundReadyCount", 1);
        // The rival sees the number as a double, so the test compares with 1.0; waiting here makes
        // the rival's add come after the game's.
        RunUntil(() => Equals(rivalValues.GetValueOrDefault("RoundReadyCount"), 1.0));
        rivalRoom.AddServerValue("RoundReadyCount", 1);

        // With both sides' counts added, the game's room and then the rival's own session must
        // both reach DualBattleReady.
        RunUntil(() => BattleSocketManager._room.SessionState == SessionStateType.DualBattleReady);
        RunUntil(() => rivalRoom.JoinedList[0].SessionState == SessionStateType.DualBattleReady);
    }

    [Fact]
    public void RejectedOffer_ShowsRejectAlert()
    {
        // The test watches the key of this UILocalize, on an object that also has a UILabel, for
        // the reject message.
        UILocalize alert = new GameObject("AlertMsgLabel").AddComponent<UILocalize>();
        alert.gameObject.AddComponent<UILabel>();
        ValueManagerBattle.Battle_RivalInfo = new Hashtable { { "member_name", "Kim" } };
        rival.OnOffer += (s, e) => e.Reject(false);
        BattleSocketManager.InviteFriends("200");

        RunUntil(() => alert.key == "BAT_POPUP_DEF_REJECT");
        Assert.Null(BattleSocketManager._room);
    }

    /// <summary>
    /// Minimal relay: it answers each hello frame with a reply for the same id giving session
    /// "100", and queues the state of every other frame.
    /// </summary>
    class StateSpy : WebSocketBehavior
    {
        /// <summary>
        /// Static because the server creates the behaviour instances itself; the test reads the
        /// queue directly.
        /// </summary>
        public static readonly ConcurrentQueue<string> States = new ConcurrentQueue<string>();

        protected override void OnMessage(MessageEventArgs e)
        {
            JObject frame = JObject.Parse(e.Data);
            if ((string)frame["t"] == "hello")
                Send(new JObject { ["t"] = "ret", ["id"] = frame["id"], ["value"] = new JObject { ["sid"] = "100" } }.ToString());
            else
                States.Enqueue((string)frame["state"]);
        }
    }

    [Fact]
    public void ChangeChannelState_WritesOnlyAChangedState()
    {
        // Binding to port 0 makes the system pick a free port, which is released at once for the
        // spy server to take.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        WebSocketServer spy = new WebSocketServer(IPAddress.Loopback, port);
        spy.AddWebSocketService<StateSpy>("/battle");
        spy.Start();
        BattleSocketManager.Connect2BattleServer("100", "ws://127.0.0.1:" + port + "/battle");

        // The repeated LOBBY must not be sent, so the spy should see exactly LOBBY then STUDY.
        BattleSocketManager.ChangeChannelState(SessionStateType.LOBBY);
        BattleSocketManager.ChangeChannelState(SessionStateType.LOBBY);
        BattleSocketManager.ChangeChannelState(SessionStateType.STUDY);

        // Waiting for two frames and then asserting the whole queue also fails if the duplicate
        // had been sent before STUDY.
        RunUntil(() => StateSpy.States.Count >= 2);
        Assert.Equal(new[] { "LOBBY", "STUDY" }, StateSpy.States);
        BattleSocketManager.BattleSessionLogout();
        spy.Stop();
    }
}
