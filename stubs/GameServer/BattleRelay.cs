// Stands in for the battle session server: a plain relay of offers, rooms, room RPCs, room values and session states between connected channels.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebSocketSharp;
using WebSocketSharp.Server;

// Frames are JSON objects named by "t". A connection starts with {"t":"hello","token":T} (a channel)
// or {"t":"room","token":T,"room":R} (a member's link to a room); frames wanting an answer carry an
// "id" and get {"t":"ret","id":n,"value":...} or {"t":"ret","id":n,"error":"..."}. The secure token
// is taken as the member number: the stand-in has no member database.
public class BattleRelay : WebSocketBehavior
{
    private sealed class Offer
    {
        public string Target;
        public string Play;
    }

    private sealed class Room
    {
        public string Id;
        public List<string> Members = new List<string>();
        public Dictionary<string, string> States = new Dictionary<string, string>();
        public Dictionary<string, BattleRelay> Links = new Dictionary<string, BattleRelay>();
        public Dictionary<string, JToken> Values = new Dictionary<string, JToken>();
    }

    // What one server keeps; every connection of that server locks it while it works.
    private sealed class Hub
    {
        public Dictionary<string, BattleRelay> Channels = new Dictionary<string, BattleRelay>();
        public Dictionary<string, Offer> Offers = new Dictionary<string, Offer>();
        public Dictionary<string, string> QuickMatches = new Dictionary<string, string>();
        public Dictionary<string, Room> Rooms = new Dictionary<string, Room>();
        public int LastRoomId;
        public string SentListUrl;
    }

    private Hub _hub;
    private string _member;
    private Room _room;

    public static void Register(HttpServer server, string path)
    {
        Hub hub = new Hub { SentListUrl = "http://127.0.0.1:" + server.Port + "/tp/interface/battle_sentlist" };
        server.AddWebSocketService<BattleRelay>(path, relay => relay._hub = hub);
    }

    protected override void OnMessage(MessageEventArgs e)
    {
        JObject frame;
        using (JsonTextReader reader = new JsonTextReader(new StringReader(e.Data)) { DateParseHandling = DateParseHandling.None })
        {
            frame = JObject.Load(reader);
        }

        if ((string)frame["t"] == "sentlist")
        {
            SentList(frame);
            return;
        }

        lock (_hub)
        {
            switch ((string)frame["t"])
            {
                case "hello": Hello(frame); break;
                case "offer": OfferTo(frame); break;
                case "answer": Answer(frame); break;
                case "quick": QuickMatch((string)frame["play"]); break;
                case "room": JoinRoom(frame); break;
                case "state": ChangeState((string)frame["state"]); break;
                case "set": ChangeValue((string)frame["name"], frame["value"]); break;
                case "add": ChangeValue((string)frame["name"], Number(_room.Values.GetValueOrDefault((string)frame["name"])) + Number(frame["value"])); break;
                case "rpc": ToOther(frame, e.Data); break;
                case "ret": ToOther(null, e.Data); break;
                case "leave": Leave(); Close(); break;
            }
        }
    }

    protected override void OnClose(CloseEventArgs e)
    {
        lock (_hub)
        {
            if (_room != null)
            {
                Leave();
            }
            else if (_member != null)
            {
                Disconnect();
            }
        }
    }

    // A second login of the same member takes the channel over from the first.
    private void Hello(JObject frame)
    {
        _member = (string)frame["token"];
        BattleRelay old;
        if (_hub.Channels.TryGetValue(_member, out old))
        {
            old.Deliver(Frame("disconnecting"));
            old.Disconnect();
            old.Close();
        }

        _hub.Channels[_member] = this;
        Reply(frame, new JObject { ["sid"] = _member }, null);
    }

    private void OfferTo(JObject frame)
    {
        string target = (string)frame["target"];
        string result = null;
        if (target == _member || !_hub.Channels.ContainsKey(target))
        {
            result = "Invalid";
        }
        else if (_hub.Offers.ContainsKey(_member))
        {
            result = "TryLater";
        }
        else if (InRoom(target) || _hub.Offers.ContainsKey(target) || _hub.Offers.Values.Any(o => o.Target == target))
        {
            result = "Busy";
        }

        if (result != null)
        {
            Deliver(Frame("result", "result", result));
            return;
        }

        _hub.Offers[_member] = new Offer { Target = target, Play = (string)frame["play"] };
        _hub.Channels[target].Deliver(Frame("offer", "sender", _member, "play", (string)frame["play"]));
    }

    private void Answer(JObject frame)
    {
        string sender = (string)frame["sender"];
        Offer offer;
        if (!_hub.Offers.TryGetValue(sender, out offer) || offer.Target != _member)
        {
            return;
        }

        _hub.Offers.Remove(sender);
        string result = (string)frame["result"];
        if (result == "Success")
        {
            OpenRoom(offer.Play, sender, _member);
        }
        _hub.Channels[sender].Deliver(Frame("result", "result", result));
    }

    // Two quick matches of one play type are paired; the one that waited comes first in the room.
    private void QuickMatch(string play)
    {
        string waiting;
        if (_hub.QuickMatches.TryGetValue(play, out waiting) && waiting != _member && _hub.Channels.ContainsKey(waiting))
        {
            _hub.QuickMatches.Remove(play);
            OpenRoom(play, waiting, _member);
            _hub.Channels[waiting].Deliver(Frame("result", "result", "Success"));
            Deliver(Frame("result", "result", "Success"));
        }
        else
        {
            _hub.QuickMatches[play] = _member;
        }
    }

    private void OpenRoom(string play, string first, string second)
    {
        Room room = new Room { Id = (++_hub.LastRoomId).ToString() };
        foreach (string member in new[] { first, second })
        {
            room.Members.Add(member);
            room.States[member] = "Waiting";
            _hub.Channels[member].Deliver(Frame("joined", "room", room.Id, "play", play));
        }
        _hub.Rooms[room.Id] = room;
    }

    private void JoinRoom(JObject frame)
    {
        Room room;
        string member = (string)frame["token"];
        if (!_hub.Rooms.TryGetValue((string)frame["room"], out room) || !room.Members.Contains(member))
        {
            Reply(frame, null, "no such room for this member");
            return;
        }

        _member = member;
        _room = room;
        room.Links[member] = this;
        Reply(frame, new JObject { ["sid"] = member }, null);
        SendStates();
    }

    // A channel's own state stays with it (the stand-in keeps no presence list); a room member's state
    // goes to the whole room.
    private void ChangeState(string state)
    {
        if (_room != null)
        {
            _room.States[_member] = state;
            SendStates();
        }
    }

    private void ChangeValue(string name, JToken value)
    {
        _room.Values[name] = value;
        SendRoom(Frame("value", "name", name, "value", value));
    }

    private void ToOther(JObject call, string data)
    {
        BattleRelay other = _room.Links.Values.FirstOrDefault(l => l != this);
        if (other != null)
        {
            other.Deliver(data);
        }
        else if (call != null)
        {
            Reply(call, null, "no other member in the room");
        }
    }

    private void Leave()
    {
        if (_room.Links.GetValueOrDefault(_member) != this)
        {
            return;
        }

        _room.Members.Remove(_member);
        _room.Links.Remove(_member);
        if (_room.Members.Count == 0)
        {
            _hub.Rooms.Remove(_room.Id);
        }
        SendStates();
    }

    // Offers from this member are withdrawn; offers to it fail.
    private void Disconnect()
    {
        if (_hub.Channels.GetValueOrDefault(_member) != this)
        {
            return;
        }

        _hub.Channels.Remove(_member);
        Offer offer;
        if (_hub.Offers.TryGetValue(_member, out offer))
        {
            _hub.Offers.Remove(_member);
            _hub.Channels.GetValueOrDefault(offer.Target)?.Deliver(Frame("offercanceled", "sender", _member));
        }
        foreach (string sender in _hub.Offers.Where(o => o.Value.Target == _member).Select(o => o.Key).ToList())
        {
            _hub.Offers.Remove(sender);
            _hub.Channels[sender].Deliver(Frame("result", "result", "Invalid"));
        }
        foreach (string play in _hub.QuickMatches.Where(q => q.Value == _member).Select(q => q.Key).ToList())
        {
            _hub.QuickMatches.Remove(play);
        }
    }

    // A member may go while a frame is on its way to it.
    private void Deliver(string data)
    {
        if (State == WebSocketState.Open)
        {
            Send(data);
        }
    }

    // Closed on another thread: a close waits for the other end's answer.
    private void Close()
    {
        WebSocket socket = Context.WebSocket;
        Task.Run(() => socket.Close(CloseStatusCode.Normal));
    }

    private bool InRoom(string member)
    {
        return _hub.Rooms.Values.Any(r => r.Members.Contains(member));
    }

    private void SendStates()
    {
        JArray list = new JArray(_room.Members.Where(m => _room.Links.ContainsKey(m))
            .Select(m => new JObject { ["sid"] = m, ["state"] = _room.States[m] }));
        SendRoom(Frame("states", "list", list));
    }

    private void SendRoom(string frame)
    {
        foreach (BattleRelay link in _room.Links.Values)
        {
            link.Deliver(frame);
        }
    }

    private void Reply(JObject request, JToken value, string error)
    {
        JObject answer = new JObject { ["t"] = "ret", ["id"] = request["id"] };
        if (error != null)
        {
            answer["error"] = error;
        }
        else
        {
            answer["value"] = value;
        }
        Deliver(answer.ToString(Formatting.None));
    }

    // The room's sentence list is what the game server's interface battle_sentlist answers.
    private void SentList(JObject request)
    {
        try
        {
            using (HttpClient http = new HttpClient())
            {
                Reply(request, JToken.Parse(http.GetStringAsync(_hub.SentListUrl).GetAwaiter().GetResult()), null);
            }
        }
        catch (Exception e)
        {
            Reply(request, null, "no sentence list: " + e.Message);
        }
    }

    private static double Number(JToken token)
    {
        return token != null && (token.Type == JTokenType.Integer || token.Type == JTokenType.Float) ? (double)token : 0;
    }

    private static string Frame(string type, params object[] pairs)
    {
        JObject frame = new JObject { ["t"] = type };
        for (int i = 0; i < pairs.Length; i += 2)
        {
            frame[(string)pairs[i]] = pairs[i + 1] as JToken ?? JToken.FromObject(pairs[i + 1]);
        }
        return frame.ToString(Formatting.None);
    }
}
