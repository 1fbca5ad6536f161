/*
 * Collects merge messages in memory. Information, Warning and Error each append one entry tagged
 * with its severity to a list created on first use, so Notifications is never null and keeps
 * entries in arrival order.
 */
using BelneVel.Merge;
using BelneVel.Merge.UI;
using System.Collections.Generic;

namespace BelneVel.MergeComponent
{
    internal class MergeContextNotification : IMergeContextNotification
    {
        public void Information(string message)
        {
            Write(NotificationType.Information, message);
        }

        public void Warning(string message)
        {
            Write(NotificationType.Warning, message);
        }

        public void Error(string message)
        {
            Write(NotificationType.Error, message);
        }

        public List<MergeNotification> Notifications
        {
            get { return notifications ?? (notifications = new List<MergeNotification>()); }
        }
        
        protected void Write(NotificationType type, string message)
        {
            Notifications.Add(new MergeNotification {Notification = message, NotificationType = type});
        }

        /// <summary>
        /// Stays null until Notifications or Write first touches it.
        /// </summary>
        List<MergeNotification> notifications;
    }
}
