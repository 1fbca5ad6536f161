/*
 * Offers format-string writing at debug, info, warning and error level, plus an exception
 * overload. CreateBracket takes an event type and text, with logTime true by default, and returns
 * an IDisposable.
 */
namespace BelneVel.CoreUtil.Logging
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Developer trace output of one class.
    /// </summary>
    public interface ITraceLogger
    {
        IDisposable CreateBracket(TraceEventType eventType, string text, bool logTime = true);

        void Debug(string format, params object[] args);

        void Info(string format, params object[] args);

        void Warning(string format, params object[] args);

        void Error(string format, params object[] args);

        void Error(Exception exception);
    }
}
