/*
 * Wraps the message logs of an inner log service, which may be null. GetMessageLog returns each
 * found log inside a MessageLog decorator. Plain and formatted messages pass through the decorator
 * unchanged. Localizable messages are first turned into text through the common resources and then
 * logged as formatted messages. With no inner service, GetMessageLog returns null and clearing or
 * showing does nothing.
 */
namespace BelneVel.AFApplicationCore.MessageLogs
{
    using System;
    using Syritia.Components;

    /// <summary>
    /// The message logs the application core offers: those of the output window component, with localizable
    /// messages resolved through the common resources. Without an output window there are no message logs.
    /// </summary>
    internal class MessageLogs2Impl : IMessageLogs2
    {
        /// <summary>
        /// May be null, in which case Text returns resource ids unchanged.
        /// </summary>
        private readonly ICommonResourceService2 resources;

        /// <summary>
        /// May be null, which every member allows for.
        /// </summary>
        private readonly IMessageLogs2 messageLogs;

        public MessageLogs2Impl(ICommonResourceService2 resources, IMessageLogs2 messageLogs)
        {
            this.resources = resources;
            this.messageLogs = messageLogs;
        }

        public IMessageLog2 GetMessageLog(string category)
        {
            IMessageLog2 log = this.messageLogs?.GetMessageLog(category);
            // A null from the inner service is passed on unwrapped, so callers can still tell that
            // a category has no log. FileServiceResult, for example, rethrows in that case.
            return log == null ? null : new MessageLog(log, this.resources);
        }

        public void ClearMessageLog(string category) => this.messageLogs?.ClearMessageLog(category);

        public void Show() => this.messageLogs?.Show();

        public void Show(string category) => this.messageLogs?.Show(category);

        /// <summary>
        /// Forwards every call to the inner log. Only the LocalizableMessage overloads add work:
        /// they resolve the resource id to text before forwarding.
        /// </summary>
        private class MessageLog : IMessageLog2
        {
            private readonly IMessageLog2 log;

            private readonly ICommonResourceService2 resources;

            public MessageLog(IMessageLog2 log, ICommonResourceService2 resources)
            {
                this.log = log;
                this.resources = resources;
            }

            /// <summary>
            /// This and the overloads below add nothing. They keep the decorator usable everywhere
            /// the inner log was.
            /// </summary>
            public void Message(string messageText) => this.log.Message(messageText);

            public void Message(string messageText, Uri jumpUri) => this.log.Message(messageText, jumpUri);

            public void Message(string messageText, MessageSeverity severity) => this.log.Message(messageText, severity);

            public void Message(string messageText, Uri jumpUri, MessageSeverity severity) => this.log.Message(messageText, jumpUri, severity);

            public void Message(string messageText, object tag) => this.log.Message(messageText, tag);

            public void Message(string messageText, object tag, Uri jumpUri) => this.log.Message(messageText, tag, jumpUri);

            public void Message(string messageText, object tag, MessageSeverity severity) => this.log.Message(messageText, tag, severity);

            public void Message(string messageText, object tag, Uri jumpUri, MessageSeverity severity) => this.log.Message(messageText, tag, jumpUri, severity);

            public void Message(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity) => this.log.Message(messageText, tag, jumpUri, helpUri, severity);

            /// <summary>
            /// The text is forwarded as a format string together with its parameters.
            /// </summary>
            public void FormattedMessage(string messageText, params object[] parameters) => this.log.FormattedMessage(messageText, parameters);

            public void FormattedMessage(string messageText, MessageSeverity severity, params object[] parameters) => this.log.FormattedMessage(messageText, severity, parameters);

            public void FormattedMessage(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity, params object[] parameters) =>
                this.log.FormattedMessage(messageText, tag, jumpUri, helpUri, severity, parameters);

            /// <summary>
            /// The resolved text becomes the format string, so parameters fill its placeholders.
            /// This overload keeps the inner log's default severity.
            /// </summary>
            public void LocalizableMessage(string resourceIdentifier, params object[] parameters) =>
                this.log.FormattedMessage(this.Text(resourceIdentifier), parameters);

            /// <summary>
            /// Same resolution as above, with an explicit severity.
            /// </summary>
            public void LocalizableMessage(string resourceIdentifier, MessageSeverity severity, params object[] parameters) =>
                this.log.FormattedMessage(this.Text(resourceIdentifier), severity, parameters);

            /// <summary>
            /// Same resolution as above, with the tag and the jump and help links passed through.
            /// </summary>
            public void LocalizableMessage(string resourceIdentifier, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity, params object[] parameters) =>
                this.log.FormattedMessage(this.Text(resourceIdentifier), tag, jumpUri, helpUri, severity, parameters);

            /// <summary>
            /// Gets the text of a resource id ("name@resource"); an id without text is shown as it is.
            /// </summary>
            private string Text(string resourceIdentifier) => this.resources?.GetString(resourceIdentifier, resourceIdentifier) ?? resourceIdentifier;
        }
    }
}
