// Part of the game's own battle library com.timecontents.tp: the arguments of the channel's and the room's events.
using System;

namespace com.timecontents.tp.client
{
    public class OfferEventArgs : EventArgs
    {
        private readonly TpChannel _channel;

        internal OfferEventArgs(TpChannel channel, string senderId, PlayType playType)
        {
            _channel = channel;
            SenderId = senderId;
            PlayType = playType;
        }

        public string SenderId { get; private set; }
        public PlayType PlayType { get; private set; }

        public void Accept()
        {
            _channel.Answer(SenderId, OfferResultType.Success);
        }

        // busy answers that this player cannot play now; otherwise the offer is plainly rejected.
        public void Reject(bool busy)
        {
            _channel.Answer(SenderId, busy ? OfferResultType.Busy : OfferResultType.Rejected);
        }
    }

    public class OfferResultEventArgs : EventArgs
    {
        internal OfferResultEventArgs(OfferResultType result) { OfferResult = result; }
        public OfferResultType OfferResult { get; private set; }
    }

    public class JoinedEventArgs : EventArgs
    {
        internal JoinedEventArgs(TpRoom room) { Room = room; }
        public TpRoom Room { get; private set; }
    }

    public class StateChangedEventArgs : EventArgs
    {
        internal StateChangedEventArgs(TpSession[] joinedList, TpSession mySession, TpSession otherSession)
        {
            JoinedList = joinedList;
            MySession = mySession;
            OtherSession = otherSession;
        }

        public TpSession[] JoinedList { get; private set; }
        public TpSession MySession { get; private set; }
        public TpSession OtherSession { get; private set; }
    }

    public class ServerValueChangedEventArgs : EventArgs
    {
        internal ServerValueChangedEventArgs(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }
    }

    // Raised when another login of the same member takes the channel over.
    public class DisconnectingEventArgs : EventArgs
    {
    }

    public class TpSession
    {
        internal TpSession(string sessionId, SessionStateType sessionState)
        {
            SessionId = sessionId;
            SessionState = sessionState;
        }

        public string SessionId { get; private set; }
        public SessionStateType SessionState { get; private set; }
    }
}
