/*
 * Forwards message display, message boxes and logging calls unchanged to an IMessagesTechHandler2
 * instance. Keys and parameters are passed through as given, and results come back as the
 * implementation returns them. Every member is virtual, so a subclass can replace any of them.
 */
using BelneVel.Common.ApplicationServices.Messaging;

namespace BelneVel.Common.Technology.TechHandler2
{
    public class Messages
    {
        private readonly IMessagesTechHandler2 implementation; 

        /// <summary>
        /// Leaves the implementation null, so any member that a subclass does not override would
        /// dereference null.
        /// </summary>
        protected Messages() { }

        public Messages(IMessagesTechHandler2 messages)
        {
            this.implementation = messages;
        }

        /// <summary>
        /// All members below only delegate; they add no checks or formatting of their own.
        /// </summary>
        public virtual bool IsMessageSet(int messageNumber)
        {
            return this.implementation.IsMessageSet(messageNumber);
        }

        public virtual void Log(string logKey, LogSeverity severity, params object[] parameter)
        {
            this.implementation.Log(logKey, severity, parameter);
        }

        public virtual void LogFromModule(string module, string logKey, LogSeverity severity, params object[] parameter)
        {
            this.implementation.LogFromModule(module, logKey, severity, parameter);
        }

        public virtual void LogUserAction(string logKey, LogSeverity severity, params object[] parameter)
        {
            this.implementation.LogUserAction(logKey, severity, parameter);
        }

        public virtual void ShowMessage(string messageKey, params object[] parameter)
        {
            this.implementation.ShowMessage(messageKey, parameter);
        }

        public virtual void ShowMessageBox(string messageKey)
        {
            this.implementation.ShowMessageBox(messageKey);
        }

        /// <summary>
        /// Returns whatever string the implementation returns for the chosen button.
        /// </summary>
        public virtual string ShowMessageBox(MessageBoxSymbols symbol, string captionKey, string[] buttonResourceKeys, string messageKey, params object[] messageParams)
        {
            return this.implementation.ShowMessageBox(symbol, captionKey, buttonResourceKeys, messageKey, messageParams);
        }

        /// <summary>
        /// The buttons argument is a flag combination, for example Yes | No | Cancel. The returned
        /// value names the single button that was pressed.
        /// </summary>
        public virtual MessageBoxButtons ShowMessageBox(string captionKey, string messageKey, MessageBoxButtons buttons, MessageBoxSymbols symbol, params object[] messageParams)
        {
            return this.implementation.ShowMessageBox(captionKey, messageKey, buttons, symbol, messageParams);
        }

        public virtual void ShowMessageBoxFromModule(string module, string messageKey)
        {
            this.implementation.ShowMessageBoxFromModule(module, messageKey);
        }

        public virtual string ShowMessageBoxFromModule(string module, MessageBoxSymbols symbol, string captionKey, string[] buttonResourceKeys, string messageKey, params object[] messageParams)
        {
            return this.implementation.ShowMessageBoxFromModule(module, symbol, captionKey, buttonResourceKeys, messageKey, messageParams);
        }

        public virtual MessageBoxButtons ShowMessageBoxFromModule(string module, string captionKey, string messageKey, MessageBoxButtons buttons, MessageBoxSymbols symbol, params object[] messageParams)
        {
            return this.implementation.ShowMessageBoxFromModule(module, captionKey, messageKey, buttons, symbol, messageParams);
        }

        public virtual void ShowMessageFromModule(string module, string messageKey, params object[] parameter)
        {
            this.implementation.ShowMessageFromModule(module, messageKey, parameter);
        }
    }
}
