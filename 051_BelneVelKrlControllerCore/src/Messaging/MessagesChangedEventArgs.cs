/*
 * Event data for IMessages.Changed: the kind of change and the message involved.
 */
using System;

namespace BelneVel.KrlController.Core.Messaging
{
    public class MessagesChangedEventArgs : EventArgs
    {
        #region Constructors and Destructors

        public MessagesChangedEventArgs(MessageChangeType changeType, IMessage message)
        {
            this.ChangeType = changeType;
            this.Message = message;
        }

        #endregion

        #region Public Properties

        public MessageChangeType ChangeType { get; }

        public IMessage Message { get; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Readable form for logs. The message part relies on the message's own ToString.
        /// </summary>
        public override string ToString()
        {
            return $"ChangeType: {this.ChangeType}, Message: {this.Message}";
        }

        #endregion
    }
}
