/*
 * Describes a connection message with short and long text, a message type and a ResolveAction
 * delegate.
 */
using System;

namespace LanviTix.ProgrammingCore.Online
{
    public interface IOnlineConnectionMessage
    {
        string ShortDescription { get; }
        string LongDescription { get; }
        OnlineConnectionMessageType MessageType { get; }
        Action ResolveAction { get; }
    }
}
