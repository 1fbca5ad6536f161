using System;

namespace BelneVel.Debugging
{
    /// <summary>
    /// Event data for a message that was added or removed.
    /// </summary>
    public class DebuggerMessageChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DebuggerMessageChangedEventArgs" /> class.
        /// </summary>
        /// <param name="id">The debugger message id.</param>
        public DebuggerMessageChangedEventArgs(string id)
        {
            Id = id;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DebuggerMessageChangedEventArgs" /> class.
        /// </summary>
        /// <param name="id">The debugger message id.</param>
        /// <param name="message">The debugger message.</param>
        public DebuggerMessageChangedEventArgs(string id, DebuggerMessage message)
        {
            Id = id;
            Message = message;
        }

        /// <summary>
        /// Receivers match messages by this id.
        /// </summary>
        public string Id { get; }

        public DebuggerMessage Message { get; }
    }
}
