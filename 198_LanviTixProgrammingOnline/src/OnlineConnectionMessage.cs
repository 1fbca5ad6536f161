/*
 * Holds an immutable message about an online connection: a short text, a long text, a type, and an
 * optional action the user can run to resolve the problem.
 */
namespace LanviTix.Programming.Online
{
    using System;
    using LanviTix.ProgrammingCore.Online;

    internal partial class OnlineConnectionMessage : IOnlineConnectionMessage
    {
        public OnlineConnectionMessage(string shortDescription, string longDescription, OnlineConnectionMessageType messageType)
        {
            ShortDescription = shortDescription;
            LongDescription = longDescription;
            MessageType = messageType;
        }

        /// <summary>
        /// OnlineConnectionHandler uses this constructor for failure messages and passes
        /// ConfigureRemoteAddress as the action. The three-argument constructor leaves
        /// ResolveAction null.
        /// </summary>
        public OnlineConnectionMessage(string shortDescription, string longDescription, OnlineConnectionMessageType messageType, Action resolveAction)
        {
            ShortDescription = shortDescription;
            LongDescription = longDescription;
            MessageType = messageType;
            ResolveAction = resolveAction;
        }

        public string ShortDescription { get; }

        public string LongDescription { get; }

        public OnlineConnectionMessageType MessageType { get; }

        public Action ResolveAction { get; }
    }
}
