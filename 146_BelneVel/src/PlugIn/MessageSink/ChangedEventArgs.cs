using System;

namespace BelneVel.PlugIn.MessageSink
{
	/// <summary>
	/// EventArgs for MessageSink specific event 
	/// </summary>
    public class ChangedEventArgs : EventArgs
    {
        /// <summary>
        /// If the changed message has been deleted in the central message repository, 
        /// this property is true. MessageType specifies the numeric value that identifies 
        /// the message.
        /// </summary>
        public bool Deleted;

        /// <summary>
        /// Message type of the changed message.
        /// </summary>
        public short MessageType;
        
        /// <summary>
        /// Construcktor. Needs both to describe the event.
        /// </summary>
        /// <param name="deleted">True if message has been deleted</param>
        /// <param name="messageType">MessageType value of the changed message</param>
        public ChangedEventArgs(bool deleted, short messageType)
        {
            // Both values are stored as given; a receiver tells a removed message from an updated
            // one only through Deleted.
            Deleted = deleted;
            MessageType = messageType;

        }
    }
}
