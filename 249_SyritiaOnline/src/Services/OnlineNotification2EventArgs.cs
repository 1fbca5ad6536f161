/*
 * Event data wrapping one notification. Values reads through to the notification on every access,
 * so a null notification makes Values throw.
 */
using System;
using System.Collections.Generic;

namespace Syritia.Online.Services
{
    public class OnlineNotification2EventArgs : EventArgs
    {
        public OnlineNotification2EventArgs(IOnlineNotification2 notification)
        {
            this.Notification = notification;
        }

        public IOnlineNotification2 Notification { get; }

        public IEnumerable<IOnlineValue> Values => this.Notification.Values;
    }
}
