/*
 * Carries one installer progress update to event handlers: a percentage, a display message, the
 * ProgressKey that identifies the message, and string attributes for it. Every value is set once
 * by the constructor, and private setters keep it fixed after that.
 */
namespace BelneVel.DeploymentPackage.Installer
{
    using Contracts.DeviceInfoService;
    using System;
    using System.Collections.ObjectModel;

    public class InstallerProgressEventArgs : EventArgs
    {
        public InstallerProgressEventArgs(int percentage, string message, ProgressKey messageKey, params string[] messageAttributes)
        {
            this.Percentage = percentage;
            this.Message = message;
            this.MessageKey = messageKey;
            // The attributes wrap the caller's array rather than copying it, and no attributes
            // yield an empty collection.
            this.MessageAttributes = new ReadOnlyCollection<string>(messageAttributes);
        }

        public string Message
        {
            get;
            private set;
        }

        public ReadOnlyCollection<string> MessageAttributes
        {
            get;
            private set;
        }

        public ProgressKey MessageKey
        {
            get;
            private set;
        }

        public int Percentage
        {
            get;
            private set;
        }
    }
}
