/*
 * Carries one log message with its categories, priority, event id, severity, title, extra
 * properties and creation time; the single-category constructor wraps its category in a
 * one-element list.
 */
namespace BelneVel.CoreUtil.Logging
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    /// <summary>
    /// One message on its way from a logger to the trace listeners of its categories.
    /// </summary>
    public class LogEntry
    {
        public LogEntry(string message, string category, int priority, int eventId, TraceEventType severity, string title, IDictionary<string, object> properties)
            : this(message, new[] { category }, priority, eventId, severity, title, properties)
        {
        }

        public LogEntry(string message, IEnumerable<string> categories, int priority, int eventId, TraceEventType severity, string title, IDictionary<string, object> properties)
        {
            this.Message = message;
            // The categories are copied, so later changes to the source do not show; null gives no
            // categories.
            this.Categories = new List<string>(categories ?? Enumerable.Empty<string>());
            this.Priority = priority;
            this.EventId = eventId;
            this.Severity = severity;
            this.Title = title ?? string.Empty;
            // A given dictionary is kept as passed, not copied.
            this.ExtendedProperties = properties ?? new Dictionary<string, object>();
            // Taken in UTC when the entry is built, not when it is written.
            this.TimeStamp = DateTime.UtcNow;
        }

        public string Message { get; set; }

        public ICollection<string> Categories { get; }

        /// <summary>
        /// A new array on each read.
        /// </summary>
        public string[] CategoriesStrings => this.Categories.ToArray();

        public int Priority { get; set; }

        public int EventId { get; set; }

        public TraceEventType Severity { get; set; }

        public string Title { get; set; }

        public IDictionary<string, object> ExtendedProperties { get; }

        public DateTime TimeStamp { get; }

        public override string ToString()
        {
            // Only the message, without title or category.
            return this.Message;
        }
    }
}
