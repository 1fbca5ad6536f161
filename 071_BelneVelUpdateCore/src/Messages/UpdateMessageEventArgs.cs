/*
 * Wraps one update message so it can be passed through a standard .NET event.
 */
using System;

namespace BelneVel.Update.Core.Messages
{
    public class UpdateMessageEventArgs : EventArgs
    {
        public UpdateMessageEventArgs(IUpdateMessage message)
        {
            Message = message;
        }

        public IUpdateMessage Message { get; }
    }
}
