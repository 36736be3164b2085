// Part of the game's own battle library com.timecontents.tp: a battle room joined by two members (RPC, shared server values, session states).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using WebSocketSharp;
using com.timecontents.tp.message;

namespace com.timecontents.tp.client
{
    // Events are raised on the game's main thread. RPC calls from the other member run the target's
    // [RPCMethod] on the room's socket thread, so RPC blocks the caller without waiting for a frame.
    public class TpRoom : IDisposable
    {
        private readonly string _sessionId;
        private TpLink _link;
        private SessionStateType _state = SessionStateType.Waiting;
        private object _target;
        private List<Action> _held = new List<Action>();

        // A member's session in the room has the id of its channel.
        internal TpRoom(string roomId, PlayType playType, string sessionId)
        {
            RoomId = roomId;
            _sessionId = sessionId;
            PlayType = playType;
            JoinedList = new TpSession[0];
        }

        public event EventHandler OnOpen;
        public event EventHandler OnSessionInit;
        public event EventHandler<CloseEventArgs> OnClose;
        public event EventHandler<WebSocketSharp.ErrorEventArgs> OnError;
        public event EventHandler<StateChangedEventArgs> OnStateChanged;
        public event EventHandler<ServerValueChangedEventArgs> OnServerValueChanged;

        public string RoomId { get; private set; }

        public PlayType PlayType { get; private set; }

        // The members in the room, in the server's order.
        public TpSession[] JoinedList { get; private set; }

        public TpSession MySession
        {
            get { return JoinedList.FirstOrDefault(s => s.SessionId == _sessionId) ?? new TpSession(_sessionId, _state); }
        }

        public bool IsAlive { get { return _link != null && _link.IsOpen; } }

        // This member's state; setting sends it, and the server sends every member the new list.
        // It becomes End when the server closes the room normally.
        public SessionStateType SessionState
        {
            get { return _state; }
            set
            {
                _link.Send(new JObject { ["t"] = "state", ["state"] = value.ToString() });
                _state = value;
            }
        }

        public void setRPCTarget(object target)
        {
            _target = target;
        }

        // Calls the other member's [RPCMethod] by name and returns what it returned.
        // A room that closes before the answer comes gives none (null): the game also calls this from pool threads.
        public object RPC(string name, params object[] args)
        {
            try
            {
                return TpLink.ToValue(_link.Request(new JObject { ["t"] = "rpc", ["name"] = name, ["args"] = JArray.FromObject(args) }));
            }
            catch (InvalidOperationException) when (!_link.IsOpen)
            {
                return null;
            }
        }

        // The sentence list the server gives this room.
        public TpMessage GetSentList()
        {
            return (TpMessage)TpLink.ToValue(_link.Request(new JObject { ["t"] = "sentlist" }));
        }

        public void SetServerValue(string name, object value)
        {
            _link.Send(new JObject { ["t"] = "set", ["name"] = name, ["value"] = value == null ? JValue.CreateNull() : JToken.FromObject(value) });
        }

        // The server adds the amount to the value it keeps (0 when it keeps none).
        public void AddServerValue(string name, double amount)
        {
            _link.Send(new JObject { ["t"] = "add", ["name"] = name, ["value"] = amount });
        }

        // Leaves the room; the server closes this connection and tells the other member.
        public void RequestClose()
        {
            _link.Send(new JObject { ["t"] = "leave" });
        }

        // Closes this member's connection to the room, which the server takes as leaving it.
        public void Close()
        {
            _link.Close();
        }

        public void Dispose()
        {
            if (_link != null)
            {
                _link.Dispose();
            }
        }

        internal void Open(string endpoint, string token)
        {
            _link = new TpLink(endpoint, Receive, e => Post(() => OnError?.Invoke(this, e)), e =>
            {
                if (e.Code == (ushort)CloseStatusCode.Normal)
                {
                    _state = SessionStateType.End;
                }
                Post(() => OnClose?.Invoke(this, e));
            });
            _link.Open(new JObject { ["t"] = "room", ["room"] = RoomId, ["token"] = token });
            Post(() => OnOpen?.Invoke(this, EventArgs.Empty));
            Post(() => OnSessionInit?.Invoke(this, EventArgs.Empty));
        }

        // Lets the events held since Open go, after the channel has raised OnJoined.
        internal void Release()
        {
            lock (this)
            {
                foreach (Action raise in _held)
                {
                    TpDispatcher.Post(raise);
                }
                _held = null;
            }
        }

        // Runs on the socket's thread.
        private void Receive(JObject frame)
        {
            switch ((string)frame["t"])
            {
                case "states":
                    TpSession[] list = frame["list"].Select(s => new TpSession((string)s["sid"], ParseState((string)s["state"]))).ToArray();
                    JoinedList = list;
                    StateChangedEventArgs changed = new StateChangedEventArgs(list,
                        list.FirstOrDefault(s => s.SessionId == _sessionId),
                        list.FirstOrDefault(s => s.SessionId != _sessionId));
                    Post(() => OnStateChanged?.Invoke(this, changed));
                    break;
                case "value":
                    ServerValueChangedEventArgs value = new ServerValueChangedEventArgs((string)frame["name"], TpLink.ToValue(frame["value"]));
                    Post(() => OnServerValueChanged?.Invoke(this, value));
                    break;
                case "rpc":
                    _link.Send(Call(frame));
                    break;
            }
        }

        private JObject Call(JObject frame)
        {
            JObject answer = new JObject { ["t"] = "ret", ["id"] = frame["id"] };
            JArray args = (JArray)frame["args"];
            string name = (string)frame["name"];
            MethodInfo method = _target == null ? null : _target.GetType()
                .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == name && m.IsDefined(typeof(RPCMethodAttribute), true) && m.GetParameters().Length == args.Count);
            if (method == null)
            {
                answer["error"] = "no RPC method " + name;
                return answer;
            }

            try
            {
                ParameterInfo[] parameters = method.GetParameters();
                object[] values = new object[args.Count];
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = args[i].ToObject(parameters[i].ParameterType);
                }

                object result = method.Invoke(_target, values);
                answer["value"] = result == null ? JValue.CreateNull() : JToken.FromObject(result);
            }
            catch (Exception e)
            {
                answer["error"] = (e.InnerException ?? e).Message;
            }

            return answer;
        }

        private static SessionStateType ParseState(string state)
        {
            return (SessionStateType)Enum.Parse(typeof(SessionStateType), state);
        }

        private void Post(Action raise)
        {
            Action guarded = () =>
            {
                if (!_link.Disposed)
                {
                    raise();
                }
            };

            lock (this)
            {
                if (_held != null)
                {
                    _held.Add(guarded);
                    return;
                }
            }

            TpDispatcher.Post(guarded);
        }
    }
}
