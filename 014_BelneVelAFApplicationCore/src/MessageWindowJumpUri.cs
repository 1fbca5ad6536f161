using System;
using JetBrains.Annotations;

namespace BelneVel.AFApplicationCore
{
    /// <summary>
    /// Represents an URI with a special protocol suitable for jump operation from MessageWindow
    /// to the owner of message.
    /// </summary>
    public class MessageWindowJumpUri : Uri
    {
        private const string Uri = "messagewindowjump://";

        /// <summary>
        /// Initialize an instance of <see cref="MessageWindowJumpUri"/> class.
        /// </summary>
        /// <param name="errorCode">Error code for message that is created.</param>
        public MessageWindowJumpUri(int errorCode) : this(errorCode, null)
        {
        }

        /// <summary>
        /// Initialize an instance of <see cref="MessageWindowJumpUri"/> class.
        /// </summary>
        /// <param name="errorCode">Error code for message that is created.</param>
        /// <param name="messageKey">Reference to message so it can be uniquely identified.</param>
        public MessageWindowJumpUri(int errorCode, string messageKey) : base($"{Uri}{errorCode}")
        {
            // Only the error code enters the URI text, so two messages with different keys yield
            // equal URI strings.
            ErrorCode = errorCode;
            MessageKey = messageKey;
        }

        /// <summary>
        /// Gets the error code associated with this instance of <see cref="MessageWindowJumpUri"/>.
        /// </summary>
        [NotNull]
        public int ErrorCode { get; private set; }

        /// <summary>
        /// Gets the key that represents this URI. This can be used to uniquely identify the underlying object.
        /// </summary>
        public string MessageKey { get; private set; }
    }
}
