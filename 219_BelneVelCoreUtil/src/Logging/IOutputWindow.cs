namespace BelneVel.CoreUtil.Logging
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// A named output channel (category) with indentation, used for progress and diagnostic output.
    /// </summary>
    public interface IOutputWindow
    {
        ILogBracket CreateBracket(string text);

        void Debug(string format, params object[] args);

        void Info(string format, params object[] args);

        void Warning(string format, params object[] args);

        void Error(string format, params object[] args);

        void Error(Exception exception);

        void WriteLine(string message, TraceEventType eventType);

        void Indent();

        void Unindent();
    }
}
