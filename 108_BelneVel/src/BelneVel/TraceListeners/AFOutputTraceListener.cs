using System.Collections.Generic;
using System.ComponentModel;
using Syritia.Components;

namespace BelneVel.TraceListeners
{
    using System.Diagnostics;
    using CoreUtil.Logging;
    using CoreUtil.Logging.Formatter;
    using CoreUtil.Logging.TraceListeners;
    using WorkVisual.Properties;

    /// <summary>
    ///     AF Trace listener to listen.
    /// </summary>
    internal class AFOutputTraceListener
        : CustomTraceListener
    {
        /// <summary>
        ///     Singleton instance
        /// </summary>
        private static AFOutputTraceListener instance;

        /// <summary>
        ///     AF message logs from application
        /// </summary>
        private static IMessageLogs2 logs;

        /// <summary>
        ///     AF synchronization
        /// </summary>
        private static ISynchronizeInvoke syncInvoke;

        /// <summary>
        ///     Strict checking
        /// </summary>
        private static readonly BooleanSwitch StrictErrorChecking =
            new BooleanSwitch("Syritia.StrictErrorChecking", "Syritia.StrictErrorChecking");

        /// <summary>
        ///     Syncronisation object
        /// </summary>
        private readonly object syncLockObj = new object();

        /// <summary>
        ///     Trace message queue
        /// </summary>
        private readonly Queue<LogEntry> logQueue = new Queue<LogEntry>(100);

        /// <summary>
        ///     Template
        /// </summary>
        private string template;

        /// <summary>
        ///     Indicating whether template was intialized
        /// </summary>
        private bool initializedTemplate;

        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="AFOutputTraceListener" />
        ///     class.
        /// </summary>
        public AFOutputTraceListener()
        {
            // The most recently constructed listener becomes the target for the static setters, so
            // entries cached before both panes and sync object exist are flushed through it.
            instance = this;

            // Dequeue already cached log entries
            if ((MessageLogs != null) && (SynchronizeInvoke != null))
            {
                // Both static values may already be set by the time the listener is built; without
                // this flush the queued entries would stay until the next write.
                this.DequeueLogEntries();
            }
        }

        /// <summary>
        ///     Message callback delegate
        /// </summary>
        /// <param name="entry">Log entry</param>
        private delegate void WriteLogEntryDelegate(LogEntry entry);

        /// <summary>
        ///     Gets or sets the message logs.
        /// </summary>
        /// <value>
        ///     The message logs.
        /// </value>
        public static IMessageLogs2 MessageLogs
        {
            get
            {
                return logs;
            }

            set
            {
                // Only the first non-null value is kept; later assignments and null are ignored,
                // so the panes cannot be swapped or cleared once set.
                if ((logs == null) && (value != null))
                {
                    logs = value;
                    // The queue is flushed only when both this and the sync object are present;
                    // whichever setter completes the pair does the flush.
                    if ((instance != null) && (SynchronizeInvoke != null))
                    {
                        // Send already cached log entries
                        instance.DequeueLogEntries();
                    }
                }
            }
        }

        /// <summary>
        ///     Additional template text the on output
        /// </summary>
        /// <value>
        ///     The template attribute.
        /// </value>
        public string TemplateAttribute
        {
            get
            {
                lock (this.syncLockObj)
                {
                    // The template is read from the configured attributes once and cached; a later
                    // change to the attributes is not picked up.
                    if (!this.initializedTemplate)
                    {
                        if (Attributes.ContainsKey("template"))
                        {
                            this.template = Attributes["template"];
                        }

                        this.initializedTemplate = true;
                    }
                }

                return this.template;
            }

            set
            {
                // Null and empty are rejected here, but the getter can still return null when no
                // template attribute was configured.
                if (value == null)
                {
                    throw new System.ArgumentNullException("TemplateAttribute");
                }

                if (value.Length == 0)
                {
                    throw new System.ArgumentException("Argument Cant Be Empty String", "TemplateAttribute");
                }

                lock (this.syncLockObj)
                {
                    this.template = value;
                    this.initializedTemplate = true;
                }
            }
        }

        /// <summary>
        ///     Gets or sets a custom formatter for this listener.
        /// </summary>
        /// <value>
        ///     The formatter.
        /// </value>
        public override ILogFormatter Formatter
        {
            get
            {
                // A text formatter is built lazily from the template only when no formatter was
                // assigned and a template exists; otherwise the base formatter may stay null.
                if (base.Formatter == null)
                {
                    if (this.TemplateAttribute != null)
                    {
                        base.Formatter = new TextFormatter(this.TemplateAttribute);
                    }
                }

                return base.Formatter;
            }

            set
            {
                base.Formatter = value;
            }
        }

        /// <summary>
        ///     Gets the synchronize invoke.
        /// </summary>
        /// <value>
        ///     The synchronize invoke.
        /// </value>
        public static ISynchronizeInvoke SynchronizeInvoke
        {
            get
            {
                return syncInvoke;
            }

            set
            {
                if ((syncInvoke == null) && (value != null))
                {
                    // Same first-value-wins rule as the message logs setter.
                    syncInvoke = value;
                    if ((instance != null) && (MessageLogs != null))
                    {
                        // Send already cached log entries
                        instance.DequeueLogEntries();
                    }
                }
            }
        }

        /// <summary>
        ///     Writes trace information, a data object and event information to the listener specific output
        /// </summary>
        /// <param name="eventCache">
        ///     A <see cref="T:System.Diagnostics.TraceEventCache" /> object that contains the current process ID, thread ID,
        ///     and stack trace information.
        /// </param>
        /// <param name="source">A name used to identify the output, typically the name of the application that generated the trace event.</param>
        /// <param name="eventType">One of the <see cref="T:System.Diagnostics.TraceEventType" /> values specifying the type of event that has caused the trace.</param>
        /// <param name="id">A numeric identifier for the event.</param>
        /// <param name="data">The trace data to emit.</param>
        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
        {
            // The filter sees only the data object, with no format string or arguments, so filters
            // that inspect the message text get null.
            if ((this.Filter != null)
                && !this.Filter.ShouldTrace(eventCache, source, eventType, id, null, null, data, null))
            {
                return;
            }

            // Any other data type is dropped silently; only log entries reach the panes.
            if (data is LogEntry)
            {
                this.WriteLogEntry(data as LogEntry);
            }
        }

        /// <summary>
        ///     Writes the given message.
        /// </summary>
        /// <param name="message">The message.</param>
        public override void Write(string message)
        {
            // the AF assumes a trace event
        }

        /// <summary>
        ///     Writes the given message with new line character.
        /// </summary>
        /// <param name="message">The message.</param>
        public override void WriteLine(string message)
        {
            // the AF assumes a trace event
        }

        /// <summary>
        ///     A string array naming the custom attributes supported by this trace listener,
        ///     or null if there are no custom attributes.
        /// </summary>
        /// <returns>
        ///     A string array naming the custom attributes supported by this trace listener,
        ///     or null if there are no custom attributes.
        /// </returns>
        protected override string[] GetSupportedAttributes()
        {
            return new[] { "template" };
        }

        /// <summary>
        ///     Gets the message properties.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <param name="messageCategory">The message category.</param>
        /// <param name="messageKey">The message key.</param>
        /// <param name="messageArgs">The message arguments.</param>
        /// <param name="messageResource">The message resource.</param>
        private static void GetMessageProperties(
            LogEntry entry,
            ref string messageCategory,
            ref string messageKey,
            ref object[] messageArgs,
            ref string messageResource)
        {
            if (entry.ExtendedProperties == null)
            {
                return;
            }

            if (entry.ExtendedProperties.ContainsKey("MessageKey") && entry.ExtendedProperties["MessageKey"] is string)
            {
                messageKey = (string)entry.ExtendedProperties["MessageKey"];
            }

            if (entry.ExtendedProperties.ContainsKey("MessageResource") &&
                entry.ExtendedProperties["MessageResource"] is string)
            {
                messageResource = (string)entry.ExtendedProperties["MessageResource"];
            }

            if (entry.ExtendedProperties.ContainsKey("MessageCategory") &&
                entry.ExtendedProperties["MessageCategory"] is string)
            {
                messageCategory = (string)entry.ExtendedProperties["MessageCategory"];
            }

            if ((!entry.ExtendedProperties.ContainsKey("MessageArgs"))
                || !(entry.ExtendedProperties["MessageArgs"] is object[]))
            {
                return;
            }

            object[] args = (object[])entry.ExtendedProperties["MessageArgs"];
            // Ten placeholder arguments are pre-filled so a format string that refers to more
            // indices than were supplied still formats, showing "Unknown Param n" instead of
            // throwing. For example two args fill slots 0 and 1; slots 2 to 9 keep their
            // placeholders.
            messageArgs = new object[]
            {
                "Unknown Param 0", 
                "Unknown Param 1", 
                "Unknown Param 2", 
                "Unknown Param 3", 
                "Unknown Param 4", 
                "Unknown Param 5", 
                "Unknown Param 6", 
                "Unknown Param 7", 
                "Unknown Param 8", 
                "Unknown Param 9"
            };
            if ((args != null) && (args.Length > 0))
            {
                // More than ten supplied arguments would not fit and CopyTo throws; the exception
                // is caught by the writer's catch block.
                args.CopyTo(messageArgs, 0);
            }
        }

        /// <summary>
        ///     Converts to AF message severity.
        /// </summary>
        /// <param name="entry">
        ///     The entry.
        /// </param>
        /// <returns>
        ///     Message severity
        /// </returns>
        private static MessageSeverity Convert2MessageSeverity(LogEntry entry)
        {
            MessageSeverity severity;
            switch (entry.Severity)
            {
                case TraceEventType.Critical:
                    severity = MessageSeverity.Critical;
                    break;
                case TraceEventType.Error:
                    severity = MessageSeverity.Error;
                    break;
                case TraceEventType.Warning:
                    severity = MessageSeverity.Warning;
                    break;
                case TraceEventType.Information:
                    severity = MessageSeverity.Info;
                    break;
                case TraceEventType.Verbose:
                    severity = MessageSeverity.Diagnostics;
                    break;
                // Start, Stop, Suspend, Resume and Transfer map to None and are discarded by the
                // writer.
                default:
                    // Do not log it.
                    severity = MessageSeverity.None;
                    break;
            }

            return severity;
        }

        /// <summary>
        ///     Dequeues the log entries.
        /// </summary>
        private void DequeueLogEntries()
        {
            // Entries are sent in arrival order; if a write has to cache again, it re-enqueues and
            // this loop keeps running while the count stays positive.
            while (this.logQueue.Count > 0)
            {
                this.WriteLogEntry(this.logQueue.Dequeue());
            }
        }

        /// <summary>
        ///     Writes the log entry.
        /// </summary>
        /// <param name="entry">
        ///     The entry.
        /// </param>
        private void WriteLogEntry(LogEntry entry)
        {
            try
            {
                // Message logs needed?
                if ((MessageLogs == null) || (SynchronizeInvoke == null))
                {
                    // Cache not processed log entries
                    this.logQueue.Enqueue(entry);
                    return;
                }

                // Change context?
                if (SynchronizeInvoke.InvokeRequired)
                {
                    // The call is marshalled to the UI thread and re-enters this method there, so
                    // the remaining steps always run on that thread.
                    SynchronizeInvoke.Invoke(new WriteLogEntryDelegate(this.WriteLogEntry), new object[] { entry });
                    return;
                }

                // Message severity of level?
                MessageSeverity severity = Convert2MessageSeverity(entry);
                // Entries whose event type has no pane severity are dropped, not cached.
                if (severity == MessageSeverity.None)
                {
                    return;
                }

                // Extract messag resource values
                object[] messageArgs = new object[0];
                string messageKey = null;
                string messageCategory = null;
                string messageResource = null;
                GetMessageProperties(entry, ref messageCategory, ref messageKey, ref messageArgs, ref messageResource);

                // Find the category
                if (string.IsNullOrEmpty(messageCategory) && entry.Categories.Count > 0)
                {
                    messageCategory = entry.CategoriesStrings[0];
                }

                IMessageLog2 msglog = MessageLogs.GetMessageLog(messageCategory);
                // An unknown category drops the message; it is only reported when the
                // Syritia.StrictErrorChecking switch is on.
                if (msglog == null)
                {
                    // No user output pane for the user specified category
                    if (StrictErrorChecking.Enabled)
                    {
                        string message = string.Format(
                            Resources.Culture,
                            Resources.ErrorUserCategoryNotDefined,
                            messageCategory);
                        DebugLogger.WriteError(DebugLogger.DefaultCategory, message);
                    }

                    return;
                }

                // Show it
                MessageLogs.Show(messageCategory);

                if (string.IsNullOrEmpty(messageKey))
                {
                    // Because AF has no native error messages
                    string xmlloginfo;
                    if (Formatter != null)
                    {
                        xmlloginfo = Formatter.Format(entry);
                    }
                    else
                    {
                        xmlloginfo = entry.Message;
                    }

                    // The formatted text is itself used as a format string; when it cannot be parsed,
                    // for example because of literal braces, the text is logged as it is.
                    try
                    {
                        xmlloginfo = string.Format(xmlloginfo, messageArgs);
                    }
                    catch (System.FormatException)
                    {
                        // Keep the unformatted text
                    }

                    // Log it
                    msglog.Message(xmlloginfo, severity);
                }
                else
                {
                    // Log a localized message
                    string resource = string.IsNullOrEmpty(messageResource)
                                          ? messageKey
                                          : messageKey + "@" + messageResource;
                    msglog.LocalizableMessage(resource, severity, messageArgs);
                }
            }
            catch (System.Exception except)
            {
                // Failures go to Trace instead of propagating, so one bad entry cannot break the
                // caller.
                Trace.WriteLine(except.ToString());
            }
        }
    }
}
