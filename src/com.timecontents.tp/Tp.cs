// Part of the game's own battle library com.timecontents.tp: the RPC mark and the exception of an offer made from a joined channel.
using System;

namespace com.timecontents.tp
{
    // Marks a method of a room's RPC target that the other member may call by name.
    [AttributeUsage(AttributeTargets.Method)]
    public class RPCMethodAttribute : Attribute
    {
    }

    public class AlreadyJoinedException : Exception
    {
        public AlreadyJoinedException() : base("the channel has already joined a room") { }
    }
}

namespace com.timecontents.tp.message
{
    using System.Collections.Generic;

    // A message from the session server: names to strings, numbers (double), bools, lists and messages.
    public class TpMessage : Dictionary<string, object>
    {
    }
}

// Namespaces of the library that callers import without taking a type from them.
namespace com.timecontents.tp.common.message { }
namespace com.timecontents.tp.common.vo { }
namespace com.timecontents.tp.common.vo.request { }
namespace com.timecontents.tp.common.vo.response { }
namespace com.timecontents.tp.manager.data { }
