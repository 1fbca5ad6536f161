namespace LanviTix.Programming.Online.KrlController
{
    using System;

    using BelneVel.KrlController.Core.Messaging;

    /// <summary>
    /// Represents a message that is currently shown on the KRC.
    /// </summary>
    public class OnlineMessage : IMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OnlineMessage"/> class.
        /// </summary>
        public OnlineMessage()
        {
        }

        /// <summary>
        /// Gets the unique id of this message.
        /// </summary>
        /// <value>
        /// The unique id of this message.
        /// </value>
        public int Id { get; internal set; }

        /// <summary>
        /// Gets the severity of this message.
        /// </summary>
        /// <value>
        /// The message's severity.
        /// </value>
        public MessageSeverity Severity { get; internal set; }

        /// <summary>
        /// Gets the text of this message.
        /// </summary>
        /// <value>
        /// The message text.
        /// </value>
        public string Text { get; internal set; }

        /// <summary>
        /// Gets the time stamp at which the message has occurred.
        /// </summary>
        /// <value>
        /// The time stamp of the message.
        /// </value>
        public DateTime TimeStamp { get; internal set; }

        /// <summary>
        /// Gets or sets additional information linked to this object.
        /// </summary>
        /// <value>
        /// Additional object.
        /// </value>
        public object Tag { get; set; }
    }
}
