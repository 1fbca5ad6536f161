/*
 * Event data carrying the new online connection message. ToString prefixes it with "Message: " and
 * relies on the message's own ToString.
 */
using System;

namespace LanviTix.ProgrammingCore.Online
{
    public class OnlineConnectionMessageChangedEventArgs : EventArgs
    {
        public OnlineConnectionMessageChangedEventArgs(IOnlineConnectionMessage message)
        {
            this.Message = message;
        }

        public IOnlineConnectionMessage Message { get; }

        public override string ToString()
        {
            return $"Message: {this.Message}";
        }
    }
}
