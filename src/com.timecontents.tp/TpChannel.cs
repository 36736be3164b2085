// Part of the game's own battle library com.timecontents.tp: the player's channel to the battle session server (offers, quick match, joined rooms).
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using WebSocketSharp;

namespace com.timecontents.tp.client
{
    // Events are raised on the game's main thread, in the order the server sent them.
    public class TpChannel : IDisposable
    {
        private readonly string _token;
        private string _endpoint;
        private TpLink _link;
        private TpRoom _room;
        private SessionStateType _state = SessionStateType.NONE;

        public TpChannel(string secureToken)
        {
            _token = secureToken;
            TpDispatcher.Ensure();
        }

        public event EventHandler OnOpen;
        public event EventHandler OnSessionInit;
        public event EventHandler<JoinedEventArgs> OnJoined;
        public event EventHandler<OfferEventArgs> OnOffer;
        public event EventHandler OnOfferCanceled;
        public event EventHandler<OfferResultEventArgs> OnOfferResult;
        public event EventHandler<DisconnectingEventArgs> OnDisconnecting;
        public event EventHandler<WebSocketSharp.ErrorEventArgs> OnError;
        public event EventHandler<CloseEventArgs> OnClose;

        // The member number the server gave this channel.
        public string SessionId { get; private set; }

        public bool IsAlive { get { return _link != null && _link.IsOpen; } }

        // Setting sends the new state to the server.
        public SessionStateType SessionState
        {
            get { return _state; }
            set
            {
                _link.Send(new JObject { ["t"] = "state", ["state"] = value.ToString() });
                _state = value;
            }
        }

        // Blocks until the server has taken the channel in; throws when it cannot.
        public void Connect(string endpoint)
        {
            _endpoint = endpoint;
            _link = new TpLink(endpoint, Receive, e => Post(() => OnError?.Invoke(this, e)), e => Post(() => OnClose?.Invoke(this, e)));
            SessionId = (string)_link.Open(new JObject { ["t"] = "hello", ["token"] = _token })["sid"];
            Post(() => OnOpen?.Invoke(this, EventArgs.Empty));
            Post(() => OnSessionInit?.Invoke(this, EventArgs.Empty));
        }

        // Invites the member targetId; the answer comes as OnOfferResult.
        public void Offer(PlayType playType, string targetId)
        {
            CheckNotJoined();
            _link.Send(new JObject { ["t"] = "offer", ["play"] = playType.ToString(), ["target"] = targetId });
        }

        // Waits for another quick match of the same play type; both then join one room.
        public void OfferQuickMatch(PlayType playType)
        {
            CheckNotJoined();
            _link.Send(new JObject { ["t"] = "quick", ["play"] = playType.ToString() });
        }

        public void Dispose()
        {
            if (_link != null)
            {
                _link.Dispose();
            }
        }

        internal void Answer(string senderId, OfferResultType result)
        {
            _link.Send(new JObject { ["t"] = "answer", ["sender"] = senderId, ["result"] = result.ToString() });
        }

        private void CheckNotJoined()
        {
            if (_room != null && _room.IsAlive)
            {
                throw new AlreadyJoinedException();
            }
        }

        // Runs on the socket's thread.
        private void Receive(JObject frame)
        {
            switch ((string)frame["t"])
            {
                case "offer":
                    OfferEventArgs offer = new OfferEventArgs(this, (string)frame["sender"], ParsePlayType(frame));
                    Post(() => OnOffer?.Invoke(this, offer));
                    break;
                case "offercanceled":
                    Post(() => OnOfferCanceled?.Invoke(this, EventArgs.Empty));
                    break;
                case "result":
                    OfferResultEventArgs result = new OfferResultEventArgs((OfferResultType)Enum.Parse(typeof(OfferResultType), (string)frame["result"]));
                    Post(() => OnOfferResult?.Invoke(this, result));
                    break;
                case "joined":
                    Join((string)frame["room"], ParsePlayType(frame));
                    break;
                case "disconnecting":
                    Post(() => OnDisconnecting?.Invoke(this, new DisconnectingEventArgs()));
                    break;
            }
        }

        // The room opens its own connection first; its events wait until OnJoined has been raised.
        private void Join(string roomId, PlayType playType)
        {
            TpRoom room = new TpRoom(roomId, playType, SessionId);
            try
            {
                room.Open(_endpoint, _token);
            }
            catch (Exception e)
            {
                Debug.Log("TpChannel: cannot join room " + roomId + ": " + e.Message);
                room.Dispose();
                return;
            }

            _room = room;
            JoinedEventArgs joined = new JoinedEventArgs(room);
            Post(() => OnJoined?.Invoke(this, joined));
            room.Release();
        }

        private static PlayType ParsePlayType(JObject frame)
        {
            return (PlayType)Enum.Parse(typeof(PlayType), (string)frame["play"]);
        }

        private void Post(Action raise)
        {
            TpDispatcher.Post(() =>
            {
                if (_link != null && !_link.Disposed)
                {
                    raise();
                }
            });
        }
    }
}
