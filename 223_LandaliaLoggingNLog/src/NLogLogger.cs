/*
 * Adapts LoggerBase to an NLog logger. Each level is mapped to an NLog level, and a message is
 * built into an NLog event only when that level is enabled.
 */
using System;
using Landalia.Logging.Loggers;
using NLogEventInfo = NLog.LogEventInfo;
using NLogLevel = NLog.LogLevel;

namespace Landalia.Logging.NLog
{
    public class NLogLogger : LoggerBase
    {
        private readonly global::NLog.Logger logger;

        internal NLogLogger(global::NLog.Logger logger)
        {
            this.logger = logger;
        }

        public override bool IsEnabled(LogLevel level)
        {
            NLogLevel nlogLevel = GetLevel(level);

            // An unknown level maps to Off and is reported as disabled without asking NLog, so it
            // never logs.
            return nlogLevel != NLogLevel.Off && logger.IsEnabled(nlogLevel);
        }

        public override void Log(LogLevel level, string message, Exception exception)
        {
            if (!IsEnabled(level))
                return;

            // Passed without parameters, so NLog writes the message as it is, braces included.
            logger.Log(NLogEventInfo.Create(GetLevel(level), logger.Name, exception, null, message));
        }

        public override void Log(LogLevel level, string message)
        {
            // Passes no exception, so both overloads share the same level check and event
            // building.
            Log(level, message, (Exception)null);
        }

        private static NLogLevel GetLevel(LogLevel level)
        {
            switch (level)
            {
                case LogLevel.Trace:
                    return NLogLevel.Trace;
                case LogLevel.Debug:
                    return NLogLevel.Debug;
                case LogLevel.Info:
                    return NLogLevel.Info;
                case LogLevel.Warn:
                    return NLogLevel.Warn;
                case LogLevel.Error:
                    return NLogLevel.Error;
                // Severe and Fatal both become NLog Fatal, so the written entries do not tell them
                // apart.
                case LogLevel.Severe:
                case LogLevel.Fatal:
                    return NLogLevel.Fatal;
                default:
                    return NLogLevel.Off;
            }
        }
    }
}
