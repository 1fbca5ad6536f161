namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Handler for data notifications.
    /// </summary>
    /// <param name="sender">The sender of the notification.</param>
    /// <param name="args">The notification data.</param>
    public delegate void DataNotificationEventHandler(object sender, DataNotificationEventArgs args);
}
