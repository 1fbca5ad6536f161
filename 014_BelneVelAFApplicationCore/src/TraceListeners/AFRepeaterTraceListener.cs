using System.Diagnostics;

using BelneVel.CoreUtil.Logging;

namespace BelneVel.AFApplicationCore.TraceListeners
{
    /// <summary>
    /// The TraceListener class is an abstract class that directs the output from 
    /// trace method calls to a specified target. This AF output window listener 
    /// logs all Syritia Trace messages to the AF output window. The Syritia trace is the Trace 
    /// in the Syritia/Api/Trace.cs class and not the unconditional System.Diagnostics.Trace.
    /// </summary>
    public class AFRepeaterTraceListener : TraceListener
    {
        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AFRepeaterTraceListener"/> class.
        /// </summary>
        public AFRepeaterTraceListener()
        {
        }

        #endregion

        #region overriden methods

        /// <summary>
        /// Writes the trace and message information to the Syritia output window.
        /// </summary>
        /// <param name="eventCache">Holds trace event metadata for the listener.</param>
        /// <param name="source">e.g. thread ID or process ID.</param>
        /// <param name="eventType">The type of event.</param>
        /// <param name="id">The event id.</param>
        /// <param name="data">The message text.</param>
        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
        {
            // Null filter means trace everything, otherwise check category first.
            if (Filter == null || Filter.ShouldTrace(eventCache, source, eventType, id, null, null, data, null))
            {
                // Every event is written under the "Debug" category with an empty title, and
                // eventType is passed through as the severity. data must not be null, because its
                // ToString() text is what gets written.
                MessageLogger.Write("Debug", eventType, data.ToString(), "");
            }
        }

        /// <summary>
        /// Writes the trace and message information to the AF output window.
        /// </summary>
        /// <param name="eventCache">Holds trace event metadata for the listener.</param>
        /// <param name="source">e.g. thread ID or process ID.</param>
        /// <param name="eventType">The severity type of the message.</param>
        /// <param name="id">The event id.</param>
        /// <param name="format">The message with additional formatting place holder.</param>
        /// <param name="args">The arguments for the additional place holders in the message.</param>
        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
        {
            // Null filter means trace everything, otherwise check category first.
            if (Filter == null || Filter.ShouldTrace(eventCache, source, eventType, id, format, args, null, null))
            {
                // With args null the format string is written verbatim and braces are not
                // interpreted. For example, "Loaded {0}" with args { 3 } becomes "Loaded 3".
                string message = format;

                if (args != null)
                {
                    message = string.Format(format, args);
                }

                MessageLogger.Write("Debug", eventType, message, "");
            }
        }

        /// <summary>
        /// Writes the trace and message information to the AF output window.
        /// </summary>
        /// <param name="eventCache">Holds trace event metadata for the listener.</param>
        /// <param name="source">e.g. thread ID or process ID.</param>
        /// <param name="eventType">The severity type of the message.</param>
        /// <param name="id">The event id.</param>
        /// <param name="message">The message text.</param>
        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
        {
            // Null filter means trace everything, otherwise check category first.
            if (Filter == null || Filter.ShouldTrace(eventCache, source, eventType, id, message, null, null, null))
            {
                // The message is passed unformatted, under the same "Debug" category.
                MessageLogger.Write("Debug", eventType, message, "");
            }
        }

        /// <summary>
        /// Ignores plain text messages; only trace events and data are repeated.
        /// </summary>
        /// <param name="message">The message text.</param>
        public override void Write(string message)
        {
            // do nothing
        }

        /// <summary>
        /// Ignores plain text messages; only trace events and data are repeated.
        /// </summary>
        /// <param name="message">The message text.</param>
        public override void WriteLine(string message)
        {
            // do nothing
        }

        #endregion
    }

    /// <summary>
    /// Defines the splash screen trace listener class. The listener is used to handle the writing of
    /// log trace messages to the splash screen.
    /// </summary>
    public class SplashScreenTraceListener : TraceListener
    {
        /// <summary>
        /// Writes the trace and message information to the splash screen.
        /// </summary>
        /// <param name="message">Message text.</param>
        public override void Write(string message)
        {
            // Each Write hands the raw text to the startup screen's progress display.
            SplashScreenHandling.SplashScreen.UpdateProgress(message);
        }

        /// <summary>
        /// Writes the trace and message information to the splash screen followed by a line terminator.
        /// </summary>
        /// <param name="message">Message text.</param>
        public override void WriteLine(string message)
        {
            // WriteLine adds no line terminator, so Write and WriteLine display identical text.
            Write(message);
        }
    }
}
