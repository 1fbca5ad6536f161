namespace BelneVel.Diagnostics.LogViewer
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// Changes of the message list of a controller's log view.
    /// </summary>
    public static class LogMessageCollectionExtensions
    {
        /// <summary>Removes the message from the list shown.</summary>
        public static void DeleteMessage(this ObservableCollection<LogMessageViewModel> messages, LogMessageViewModel message)
        {
            messages.Remove(message);
        }
    }
}
