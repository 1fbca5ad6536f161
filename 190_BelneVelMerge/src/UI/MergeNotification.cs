namespace BelneVel.Merge.UI
{
    /// <summary>
    ///     Specialized view model type of pushbutton control notification
    /// </summary>
    public class MergeNotification
    {
        /// <summary>
        ///     Gets or sets the notification.
        /// </summary>
        /// 
        /// <value>
        ///     The notification.
        /// </value>
        public object Notification { get; set; }

        /// <summary>
        ///     Gets or sets the type of the notification.
        /// </summary>
        /// 
        /// <value>
        ///     The type of the notification.
        /// </value>
        public NotificationType NotificationType { get; set; }
    }
}
