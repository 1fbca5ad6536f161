// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System;

namespace EcCore
{
    /// <summary>The notifications of the EtherCAT master that a device passes on.</summary>
    public enum NotificationCode
    {
        /// <summary>A cyclic frame came back with an error or not at all.</summary>
        CycFrameResponseError,
    }

    /// <summary>A notification of the EtherCAT master.</summary>
    public class GenericNotificationEventArgs : EventArgs
    {
        /// <summary>A notification with the given code.</summary>
        public GenericNotificationEventArgs(NotificationCode code)
        {
            this.Code = code;
        }

        /// <summary>The code of the notification.</summary>
        public NotificationCode Code { get; }
    }
}
