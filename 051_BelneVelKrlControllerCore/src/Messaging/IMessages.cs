/*
 * A read-only message list that raises Changed on additions, removals and resets, and acknowledges
 * messages by id.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.KrlController.Core.Messaging
{
    public interface IMessages : IReadOnlyList<IMessage>
    {
        event EventHandler<MessagesChangedEventArgs> Changed;

        void SimulateWait(int waitMessageId);

        void Acknowledge(int messageId);
    }
}
