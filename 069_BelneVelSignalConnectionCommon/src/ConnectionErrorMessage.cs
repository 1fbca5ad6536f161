/*
 * Settable IErrorMessage that holds a severity, a resource key and format parameters;
 * ConnectionException looks up the key and formats its text with Parameters.
 */
using Syritia.Components;

namespace BelneVel.SignalConnection.Common
{
    public class ConnectionErrorMessage : IErrorMessage
    {
        public ConnectionErrorMessage()
        {
        }
        public ConnectionErrorMessage(MessageSeverity severity, string messageResource, params object[] parameters)
        {
            this.Severity = severity;
            this.MessageResource = messageResource;
            this.Parameters = parameters;
        }

        #region IErrorMessage Members

        public string MessageResource { get; set; }

        public object[] Parameters { get; set; }

        public MessageSeverity Severity { get; set; }

        /// <summary>
        /// Leaves out Parameters, so two messages with the same key and severity but different
        /// arguments print the same.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Severity: {0}, MessageResource: {1}", Severity, MessageResource);
        }

        #endregion
    }
}
