using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

using Syritia;
using Syritia.Components;
using Syritia.Documents;

using BelneVel.AFApplicationCore.Properties;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Logging.Formatter;
using BelneVel.CoreUtil.Logging.TraceListeners;

namespace BelneVel.AFApplicationCore.TraceListeners
{
    /// <summary>
    /// Defines a <see cref="CustomTraceListener"/> that writes to the AF output 
    /// text log.
    /// </summary>
    internal class AFOutputTraceListener : CustomTraceListener
    {
        /// <summary>
        /// The most recently constructed listener. The static MessageLogs and SynchronizeInvoke
        /// setters flush the queue through this instance.
        /// </summary>
        internal static AFOutputTraceListener instance;
        /// <summary>
        /// Buffers entries that arrive before both MessageLogs and SynchronizeInvoke are set. The
        /// 100 is only the initial capacity.
        /// </summary>
        private readonly Queue<LogEntry> logQueue = new Queue<LogEntry>(100);
        private bool initializedTemplate;
        private static IMessageLogs2 logs;
        private string template;
        private static ISynchronizeInvoke syncInvoke;
        private readonly object syncLockObj = new object();
        /// <summary>
        /// Read from the trace switch configuration. When enabled, entries whose category has no
        /// message log are reported instead of being dropped silently.
        /// </summary>
        private static readonly BooleanSwitch strictErrorChecking = new BooleanSwitch("Syritia.StrictErrorChecking", "Syritia.StrictErrorChecking");

        /// <summary>
        /// Initializes a new instance of the <see cref="AFOutputTraceListener"/> class.
        /// </summary>
        public AFOutputTraceListener()
        {
            instance = this;

            if (MessageLogs != null && SynchronizeInvoke != null)
            {
                DequeueLogEntries();
            }
        }

        /// <summary>
        /// Set-once: null and every later assignment are ignored. Setting it flushes the queue only
        /// if SynchronizeInvoke is already set, so the two can be assigned in either order.
        /// </summary>
        public static IMessageLogs2 MessageLogs
        {
            get { return logs; }
            set
            {
                if (logs == null && value != null)
                {
                    logs = value;

                    if (instance != null && SynchronizeInvoke != null)
                    {
                        instance.DequeueLogEntries();
                    }
                }
            }
        }

        /// <summary>
        /// Set-once like MessageLogs. The second of the two to be assigned triggers the flush.
        /// </summary>
        public static ISynchronizeInvoke SynchronizeInvoke
        {
            get { return syncInvoke; }
            set
            {
                if (syncInvoke == null && value != null)
                {
                    syncInvoke = value;

                    if (instance != null && MessageLogs != null)
                    {
                        instance.DequeueLogEntries();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the message formatter for the listener.
        /// </summary>
        /// <seealso cref="ILogFormatter"/>
        public override ILogFormatter Formatter
        {
            get
            {
                // Builds the formatter lazily on first read, only when none was assigned and a
                // template attribute exists.
                if (base.Formatter == null && this.TemplateAttribute != null)
                {
                    // Create a formatter from the template.
                    // base is used to get the uninitialized value 
                    // rather than fetching it from the configuration.
                    base.Formatter = new TextFormatter(this.TemplateAttribute);
                }

                return base.Formatter;
            }
            set
            {
                base.Formatter = value;
            }
        }

        /// <summary>
        /// Gets or sets the message format template for a log message.
        /// </summary>
        public string TemplateAttribute
        {
            get
            {
                // The attribute is read from Attributes once. Later changes to the configured
                // attribute are not picked up.
                lock (this.syncLockObj)
                {
                    if (!this.initializedTemplate)
                    {
                        // The TemplateAttribute attribute should be considered a startup-time only property
                        if (this.Attributes.ContainsKey("template"))
                        {
                            this.template = this.Attributes["template"];
                        }

                        this.initializedTemplate = true;
                    }
                }

                return this.template;
            }

            set
            {
                // Rejects null with ArgumentNullException and an empty string with
                // ArgumentException. An explicit value also suppresses reading the configured
                // attribute.
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(TemplateAttribute));
                }
                else if (value.Length == 0)
                {
                    throw new ArgumentException("Argument Cant Be Empty String", nameof(TemplateAttribute));
                }

                lock (this.syncLockObj)
                {
                    this.template = value;
                    this.initializedTemplate = true;
                }
            }
        }

        /// <summary>
        /// Traces the LogEntry data if the <paramref name="data"/> object is a <see cref="LogEntry"/> instance
        /// and the <paramref name="eventType"/> meets the log severities of the listener.
        /// </summary>
        /// <param name="eventCache">Holds trace event metadata for the listener.</param>
        /// <param name="source">e.g. thread ID or process ID.</param>
        /// <param name="eventType">The type of event.</param>
        /// <param name="id">The event id.</param>
        /// <param name="data">The <see cref="LogEntry"/> object to trace.</param>
        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
        {
            // Null filter means trace everything, otherwise check category first.
            if (Filter == null || Filter.ShouldTrace(eventCache, source, eventType, id, null, null, data, null))
            {
                // Data that is not a LogEntry is dropped without output.
                if (data is LogEntry)
                {
                    WriteLogEntry(data as LogEntry);
                }
            }
        }

        /// <summary>
        /// Ignores plain text messages; only <see cref="LogEntry"/> data is written to the AF output window.
        /// </summary>
        /// <param name="message">Message text.</param>
        public override void Write(string message)
        {
            // Do nothing.
        }

        /// <summary>
        /// Ignores plain text messages; only <see cref="LogEntry"/> data is written to the AF output window.
        /// </summary>
        /// <param name="message">Message text.</param>
        public override void WriteLine(string message)
        {
            // Do nothing.
        }

        /// <summary>
        /// Declaring "template" lets the configuration system accept this attribute. TraceListener
        /// rejects attributes that are not listed here.
        /// </summary>
        protected override string[] GetSupportedAttributes()
        {
            return new[] { "template" };
        }

        /// <summary>
        /// Start, Stop, Suspend, Resume and Transfer map to None, and WriteLogEntry discards
        /// entries with that severity.
        /// </summary>
        private static MessageSeverity Convert2MessageSeverity(LogEntry entry)
        {
            switch (entry.Severity)
            {
                case TraceEventType.Error:
                    return MessageSeverity.Error;
                case TraceEventType.Critical:
                    return MessageSeverity.Critical;
                case TraceEventType.Information:
                    return MessageSeverity.Info;
                case TraceEventType.Verbose:
                    return MessageSeverity.Verbose;
                case TraceEventType.Warning:
                    return MessageSeverity.Warning;
                default:
                    return MessageSeverity.None;
            }
        }

        /// <summary>
        /// The ref parameters keep the caller's defaults when a property is missing or not of the
        /// expected type.
        /// </summary>
        private static void GetMessageProperties(LogEntry entry, ref string messageCategory, ref string messageKey, ref object[] messageArgs, ref string messageResource)
        {
            if (entry.ExtendedProperties != null)
            {
                if (entry.ExtendedProperties.ContainsKey("MessageKey") && entry.ExtendedProperties["MessageKey"] is string)
                {
                    messageKey = (string)entry.ExtendedProperties["MessageKey"];
                }
                if (entry.ExtendedProperties.ContainsKey("MessageResource") && entry.ExtendedProperties["MessageResource"] is string)
                {
                    messageResource = (string)entry.ExtendedProperties["MessageResource"];
                }
                if (entry.ExtendedProperties.ContainsKey("MessageCategory") && entry.ExtendedProperties["MessageCategory"] is string)
                {
                    messageCategory = (string)entry.ExtendedProperties["MessageCategory"];
                }
                if (entry.ExtendedProperties.ContainsKey("MessageArgs") && entry.ExtendedProperties["MessageArgs"] is object[])
                {
                    object[] inputArgs = (object[])entry.ExtendedProperties["MessageArgs"];
                    // Pads the arguments to ten slots. For example, inputArgs { "a", "b" } gives {
                    // "a", "b", "Unknown Param 2", ..., "Unknown Param 9" }, so format items up to
                    // {9} always resolve.
                    messageArgs = new object[] { "Unknown Param 0", "Unknown Param 1", "Unknown Param 2", "Unknown Param 3", "Unknown Param 4", "Unknown Param 5", "Unknown Param 6", "Unknown Param 7", "Unknown Param 8", "Unknown Param 9" };
                    if ((inputArgs != null) && (inputArgs.Length != 0))
                    {
                        inputArgs.CopyTo(messageArgs, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Both MessageLogs and SynchronizeInvoke are set whenever this runs, so no dequeued entry
        /// goes back into the queue.
        /// </summary>
        private void DequeueLogEntries()
        {
            while (logQueue.Count > 0)
            {
                WriteLogEntry(logQueue.Dequeue());
            }
        }

        private void WriteLogEntry(LogEntry entry)
        {
            try
            {
                // Until both targets exist, entries are kept for the later flush.
                if (MessageLogs == null || SynchronizeInvoke == null)
                {
                    logQueue.Enqueue(entry);
                }
                else
                {
                    // On a foreign thread the entry is posted asynchronously to the
                    // SynchronizeInvoke thread. There the re-entered call takes the else branch,
                    // and the caller does not wait for it.
                    if (SynchronizeInvoke.InvokeRequired)
                    {
                        var d = new WriteLogEntryDelegate(WriteLogEntry);
                        SynchronizeInvoke.BeginInvoke(d, new object[] { entry });
                    } 
                    else
                    {
                        MessageSeverity messageSeverity = Convert2MessageSeverity(entry);
                        if (messageSeverity == MessageSeverity.None)
                        {
                            // is not possible to write a log message with this severity
                            return;
                        }

                        object[] messageArgs = new object[0];
                        string messageKey = null;
                        string messageCategory = null;
                        string messageResource = null;

                        GetMessageProperties(entry, ref messageCategory, ref messageKey, ref messageArgs, ref messageResource);

                        int? messageCode = GetMessageCode(entry);
                        // An explicit MessageCategory property takes precedence over the entry's
                        // first category.
                        if (string.IsNullOrEmpty(messageCategory) && entry.Categories.Count > 0)
                        {
                            messageCategory = entry.CategoriesStrings[0];
                        }

                        IMessageLog2 messageLog = MessageLogs.GetMessageLog(messageCategory);
                        // Entries for an unknown category are discarded. They are only reported
                        // when the strict error checking switch is enabled.
                        if (messageLog == null)
                        {
                            if (strictErrorChecking.Enabled)
                            {
                                DebugLogger.WriteError(string.Format(Resources.Culture, Resources.ErrorUserCategoryNotDefined, messageCategory), LogCategories.Exceptions);
                            }
                            return;
                        }

                        // Without a MessageKey the text is run through string.Format only when
                        // MessageArgs are given. Otherwise braces in it are written as they are.
                        if (string.IsNullOrEmpty(messageKey))
                        {
                            // use default handling
                            string formattedMessage = (Formatter != null) ? Formatter.Format(entry) : entry.Message;
                            if (messageArgs.Length > 0)
                            {
                                formattedMessage = string.Format(formattedMessage, messageArgs);
                            }
                            messageLog.Message(formattedMessage, messageSeverity);
                        }
                        else
                        {
                            // For example, key "KeyA" with resource "Res" gives "KeyA@Res".
                            // Without a resource the key alone is passed.
                            string message = string.IsNullOrEmpty(messageResource) ? messageKey : messageKey + "@" + messageResource;

                            // jump to uri if messagecode is set
                            Uri jumpUri = messageCode.HasValue ? new MessageWindowJumpUri((int)messageCode, messageKey) : null;

                            messageLog.LocalizableMessage(message, null, jumpUri, null, messageSeverity, messageArgs);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Failures go to System.Diagnostics.Trace and are not rethrown, so writing a log
                // entry never throws into the caller.
                Trace.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Returns the message code if given. 
        /// This must be given in an "Code"-extented Property.
        /// </summary>
        private int? GetMessageCode(LogEntry entry)
        {
            if (entry.ExtendedProperties != null)
            {
                // The value must be a boxed int. A long or a numeric string is ignored and yields
                // null.
                if (entry.ExtendedProperties.ContainsKey("Code") && entry.ExtendedProperties["Code"] is int)
                {
                    return (int)entry.ExtendedProperties["Code"];
                }
            }

            return null;
        }

        private delegate void WriteLogEntryDelegate(LogEntry entry);
    }
}
