using System;

namespace BelneVel.AtomsServices.ProjectHistory
{
    /// <summary>
    /// One entry of the project history: a title, the text and when it was written.
    /// </summary>
    public class HistoryEntry
    {
        public HistoryEntry(string title, string content) : this(title, content, DateTime.Now)
        {
        }

        public HistoryEntry(string title, string content, DateTime timestamp)
        {
            this.Title = title;
            this.Content = content;
            this.Timestamp = timestamp;
        }

        public string Title { get; }

        public string Content { get; }

        public DateTime Timestamp { get; }
    }
}
