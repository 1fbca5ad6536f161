/*
 * Collects every message written through the message-log service into one in-memory list, so tests
 * can read back what a component logged. GetService answers the log service with this object, and
 * GetMessageLog hands out a light Log per category. Every Log overload ends in one call that
 * appends the category, text and severity to Entries; tags and URIs are dropped.
 */
using System;
using System.Collections.Generic;
using Syritia.Components;

namespace Dtms.Tests
{
    /// <summary>
    /// The message logs of the output window for the tests (the shells' output window component is not here):
    /// keeps the messages of each category.
    /// </summary>
    public class LogsComponent : SyritiaComponent, IServiceProvider, IMessageLogs2
    {
        /// <summary>
        /// Shared by all Log objects: one tuple per message, in the order written, holding
        /// category, text and severity.
        /// </summary>
        public List<Tuple<string, string, MessageSeverity>> Entries { get; } = new List<Tuple<string, string, MessageSeverity>>();

        /// <summary>
        /// Hides the base method. Because the class lists IServiceProvider itself, calls through
        /// that interface reach this version, which returns the component for IMessageLogs2 and
        /// leaves every other type to the base.
        /// </summary>
        public new object GetService(Type serviceType) => serviceType == typeof(IMessageLogs2) ? this : base.GetService(serviceType);

        /// <summary>
        /// A new Log on each call holds no state of its own, so two logs of one category write to
        /// the same entries.
        /// </summary>
        public IMessageLog2 GetMessageLog(string category) => new Log(this, category);

        /// <summary>
        /// Removes only that category's messages; the rest of Entries keeps its order.
        /// </summary>
        public void ClearMessageLog(string category) => this.Entries.RemoveAll(e => e.Item1 == category);

        public void Show()
        {
        }

        public void Show(string category)
        {
        }

        private sealed class Log : IMessageLog2
        {
            private readonly LogsComponent owner;
            private readonly string category;

            public Log(LogsComponent owner, string category)
            {
                this.owner = owner;
                this.category = category;
            }

            public void Message(string messageText) => this.Message(messageText, null, null, null, MessageSeverity.Message);
            public void Message(string messageText, Uri jumpUri) => this.Message(messageText, null, jumpUri, null, MessageSeverity.Message);
            public void Message(string messageText, MessageSeverity severity) => this.Message(messageText, null, null, null, severity);
            public void Message(string messageText, Uri jumpUri, MessageSeverity severity) => this.Message(messageText, null, jumpUri, null, severity);
            public void Message(string messageText, object tag) => this.Message(messageText, tag, null, null, MessageSeverity.Message);
            public void Message(string messageText, object tag, Uri jumpUri) => this.Message(messageText, tag, jumpUri, null, MessageSeverity.Message);
            public void Message(string messageText, object tag, MessageSeverity severity) => this.Message(messageText, tag, null, null, severity);
            public void Message(string messageText, object tag, Uri jumpUri, MessageSeverity severity) => this.Message(messageText, tag, jumpUri, null, severity);
            /// <summary>
            /// The only overload that stores anything; tag, jumpUri and helpUri are not kept.
            /// </summary>
            public void Message(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity) => this.owner.Entries.Add(Tuple.Create(this.category, messageText, severity));
            /// <summary>
            /// Formats before storing, so Entries holds the final text.
            /// </summary>
            public void FormattedMessage(string messageText, params object[] parameters) => this.Message(string.Format(messageText, parameters));
            public void FormattedMessage(string messageText, MessageSeverity severity, params object[] parameters) => this.Message(string.Format(messageText, parameters), severity);
            public void FormattedMessage(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity, params object[] parameters) => this.Message(string.Format(messageText, parameters), tag, jumpUri, helpUri, severity);
            /// <summary>
            /// The resource identifier itself is stored, and its parameters are not applied.
            /// </summary>
            public void LocalizableMessage(string resourceIdentifier, params object[] parameters) => this.Message(resourceIdentifier);
            public void LocalizableMessage(string resourceIdentifier, MessageSeverity severity, params object[] parameters) => this.Message(resourceIdentifier, severity);
            public void LocalizableMessage(string resourceIdentifier, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity, params object[] parameters) => this.Message(resourceIdentifier, tag, jumpUri, helpUri, severity);
        }
    }
}
