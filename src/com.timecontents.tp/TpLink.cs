// Part of the game's own battle library com.timecontents.tp: one WebSocket to the battle session server carrying JSON frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebSocketSharp;
using com.timecontents.tp.message;

namespace com.timecontents.tp.client
{
    // Every frame is a JSON object whose "t" names it. A frame that wants an answer carries an "id";
    // the answer is {"t":"ret","id":n,"value":...} or {"t":"ret","id":n,"error":"..."}.
    internal sealed class TpLink
    {
        private const int WaitMilliseconds = 10000;
        private const int OpenPauseMilliseconds = 30;

        private readonly string _endpoint;
        private readonly Action<JObject> _onFrame;
        private readonly Action<WebSocketSharp.ErrorEventArgs> _onError;
        private readonly Action<CloseEventArgs> _onClose;
        private readonly Dictionary<int, TaskCompletionSource<JToken>> _waits = new Dictionary<int, TaskCompletionSource<JToken>>();
        private WebSocket _ws;
        private bool _opened;
        private int _lastId;

        // The callbacks run on the socket's thread; errors and the close are passed on once the link is open.
        public TpLink(string endpoint, Action<JObject> onFrame, Action<WebSocketSharp.ErrorEventArgs> onError, Action<CloseEventArgs> onClose)
        {
            _endpoint = endpoint;
            _onFrame = onFrame;
            _onError = onError;
            _onClose = onClose;
        }

        public bool Disposed { get; private set; }

        public bool IsOpen { get { return !Disposed && _ws != null && _ws.ReadyState == WebSocketState.Open; } }

        // Connects, sends the greeting and returns the server's answer to it. WebSocketSharp's server drops a
        // new connection whose first frame comes before it has finished opening it (it then calls
        // BeginInvoke, which .NET does not support), so the greeting waits a little after the connect, and a
        // connection dropped before the answer is made again.
        public JToken Open(JObject hello)
        {
            for (int attempt = 1; ; attempt++)
            {
                WebSocket ws = new WebSocket(_endpoint);
                ws.OnMessage += (s, e) => Receive(e.Data);
                ws.OnError += (s, e) => { if (_opened && ws == _ws) _onError(e); };
                ws.OnClose += (s, e) =>
                {
                    if (ws != _ws) return;
                    FailWaits();
                    if (_opened) _onClose(e);
                };
                _ws = ws;
                ws.Connect();
                if (ws.ReadyState != WebSocketState.Open)
                {
                    throw new InvalidOperationException("cannot connect to " + _endpoint);
                }

                Thread.Sleep(OpenPauseMilliseconds * attempt);
                try
                {
                    JToken answer = Request(hello);
                    _opened = true;
                    return answer;
                }
                catch (InvalidOperationException) when (attempt < 4 && ws.ReadyState != WebSocketState.Open)
                {
                }
            }
        }

        public void Send(JObject frame)
        {
            if (!IsOpen)
            {
                throw new InvalidOperationException("the battle session connection is closed");
            }

            _ws.Send(frame.ToString(Formatting.None));
        }

        // Sends the frame and blocks until its answer comes.
        public JToken Request(JObject frame)
        {
            TaskCompletionSource<JToken> wait = new TaskCompletionSource<JToken>(TaskCreationOptions.RunContinuationsAsynchronously);
            int id;
            lock (_waits)
            {
                id = ++_lastId;
                _waits[id] = wait;
            }

            try
            {
                frame["id"] = id;
                Send(frame);
                if (!((IAsyncResult)wait.Task).AsyncWaitHandle.WaitOne(WaitMilliseconds))
                {
                    throw new TimeoutException("no answer to " + (string)frame["t"]);
                }

                return wait.Task.GetAwaiter().GetResult();
            }
            finally
            {
                lock (_waits)
                {
                    _waits.Remove(id);
                }
            }
        }

        public void Dispose()
        {
            Disposed = true;
            Close();
        }

        public void Close()
        {
            WebSocket ws = _ws;
            if (ws != null && ws.ReadyState == WebSocketState.Open)
            {
                // A close waits for the server's answer, so it runs on another thread.
                ThreadPool.QueueUserWorkItem(_ => ws.Close(CloseStatusCode.Normal));
            }
        }

        private void Receive(string data)
        {
            JObject frame;
            using (JsonTextReader reader = new JsonTextReader(new StringReader(data)) { DateParseHandling = DateParseHandling.None })
            {
                frame = JObject.Load(reader);
            }

            if ((string)frame["t"] != "ret")
            {
                _onFrame(frame);
                return;
            }

            TaskCompletionSource<JToken> wait;
            lock (_waits)
            {
                _waits.TryGetValue((int)frame["id"], out wait);
            }

            if (wait == null)
            {
                return;
            }

            if (frame["error"] != null)
            {
                wait.TrySetException(new InvalidOperationException((string)frame["error"]));
            }
            else
            {
                wait.TrySetResult(frame["value"]);
            }
        }

        private void FailWaits()
        {
            lock (_waits)
            {
                foreach (TaskCompletionSource<JToken> wait in _waits.Values)
                {
                    wait.TrySetException(new InvalidOperationException("the battle session connection closed"));
                }
            }
        }

        // Numbers come out as double, lists of numbers as double[], other lists as object[], objects as TpMessage.
        public static object ToValue(JToken token)
        {
            if (token == null)
            {
                return null;
            }

            switch (token.Type)
            {
                case JTokenType.Object:
                    TpMessage message = new TpMessage();
                    foreach (KeyValuePair<string, JToken> pair in (JObject)token)
                    {
                        message[pair.Key] = ToValue(pair.Value);
                    }
                    return message;
                case JTokenType.Array:
                    JArray array = (JArray)token;
                    if (array.Count > 0 && array.All(x => x.Type == JTokenType.Integer || x.Type == JTokenType.Float))
                    {
                        return array.Select(x => (double)x).ToArray();
                    }
                    return array.Select(ToValue).ToArray();
                case JTokenType.Integer:
                case JTokenType.Float:
                    return (double)token;
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
