/*
 * Logs to a file by registering a trace source named ProjectExtractor, with a flat-file listener,
 * under DebugLogger; the Write methods then route messages through DebugLogger under that
 * category. Only one instance may exist at a time: the constructor refuses a second one, and
 * Dispose clears Instance.
 */
using System;
using System.Diagnostics;
using System.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Logging.Formatter;
using BelneVel.CoreUtil.Logging.TraceListeners;

namespace BelneVel.ProjectExtractor.Implementation
{
    public class ProjectExtractorLogger : ILogger, IDisposable
    {
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public static ProjectExtractorLogger Instance { get; private set; }

        private readonly StreamWriter streamWriter;
        private const string Loggername = "ProjectExtractor";

        public ProjectExtractorLogger(string logFilePath)
        {
            if (Instance != null)
            {
                throw new InvalidOperationException("An instance of ProjectExtractorLogger already exists.");
            }

            // Timestamps use local time in day.month.two-digit-year form, followed by the category
            // and severity.
            var textFormatter =
                new TextFormatter("{timestamp(local:dd.MM.yy HH:mm:ss)} [{category}: {severity}] {message}");

            // Opened in append mode, so each run adds to the same log file instead of replacing
            // it.
            streamWriter = new StreamWriter(logFilePath, true);
            var flatFileTraceListener = new FlatFileTraceListener(streamWriter, textFormatter);

            var traceSource = new TraceSource(Loggername, SourceLevels.All);
            traceSource.Listeners.Add(flatFileTraceListener);
            DebugLogger.RegisterCategory(traceSource);

            Instance = this;
        }

        public void Dispose()
        {
            // Cleared before the writer is closed, so a new logger can be constructed afterwards.
            Instance = null;

            var disposableStreamWriter = streamWriter;
            disposableStreamWriter?.Dispose();
        }

        public void WriteInfo(string message)
        {
            DebugLogger.WriteInfo(Loggername, message, 0);
        }

        public void WriteError(string message)
        {
            DebugLogger.WriteError(Loggername, message, 0);
        }

        public void WriteWarning(string message)
        {
            DebugLogger.WriteWarning(Loggername, message, 0);
        }
    }
}
