/*
 * Declares ways to write a message to a log category: plain text with an optional tag, jump link,
 * help link and severity; text with parameters; or a resource identifier with parameters.
 */
using System;

namespace Syritia.Components
{
    /// <summary>
    /// One category of the message logs.
    /// </summary>
    public interface IMessageLog2
    {
        void Message(string messageText);

        /// <summary>
        /// Overload resolution prefers this overload and the severity overload over the object-tag
        /// overload, so a Uri or a MessageSeverity meant as a tag must be cast to object.
        /// </summary>
        void Message(string messageText, Uri jumpUri);

        void Message(string messageText, MessageSeverity severity);

        void Message(string messageText, Uri jumpUri, MessageSeverity severity);

        void Message(string messageText, object tag);

        void Message(string messageText, object tag, Uri jumpUri);

        void Message(string messageText, object tag, MessageSeverity severity);

        void Message(string messageText, object tag, Uri jumpUri, MessageSeverity severity);

        void Message(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity);

        void FormattedMessage(string messageText, params object[] parameters);

        /// <summary>
        /// A MessageSeverity passed right after the text binds to severity here rather than
        /// becoming the first parameter.
        /// </summary>
        void FormattedMessage(string messageText, MessageSeverity severity, params object[] parameters);

        void FormattedMessage(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity, params object[] parameters);

        void LocalizableMessage(string resourceIdentifier, params object[] parameters);

        void LocalizableMessage(string resourceIdentifier, MessageSeverity severity, params object[] parameters);

        void LocalizableMessage(string resourceIdentifier, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity, params object[] parameters);
    }
}
