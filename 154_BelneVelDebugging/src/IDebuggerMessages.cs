using System;
using System.Collections.Generic;

namespace BelneVel.Debugging
{
    /// <summary>
    /// Provides access to state and error messages.
    /// </summary>
    public interface IDebuggerMessages
    {
        /// <summary>
        /// Occurs if a <see cref="DebuggerMessage"/> is added.
        /// </summary>
        event EventHandler<DebuggerMessageChangedEventArgs> Added;

        /// <summary>
        /// Occurs if a <see cref="DebuggerMessage"/> is removed.
        /// </summary>
        event EventHandler<DebuggerMessageChangedEventArgs> Removed;

        /// <summary>
        /// Determines whether a debugger can acknowledge a <see cref="DebuggerMessage"/>.
        /// </summary>
        bool SupportsAcknowledgement { get; }

        /// <summary>
        /// Get all debugger messages.
        /// </summary>
        /// <returns>An enumeration of <see cref="DebuggerMessage"/> instances; otherwise empty enumeration.</returns>
        IEnumerable<DebuggerMessage> GetMessages();

        /// <summary>
        /// Acknowledges a debugger message.
        /// </summary>
        /// <param name="messageId">The <see cref="DebuggerMessage.MessageID"/> of the <see cref="DebuggerMessage"/>.</param>
        void Acknowledge(string messageId);

        /// <summary>
        /// Simulates a debugger message on the robot controller.
        /// </summary>
        /// <param name="messageId">The <see cref="DebuggerMessage.MessageID"/> which should be simulated.</param>
        void Simulate(string messageId);
    }
}
