/*
 * Adjusts the running NLog configuration from command-line logging options. An optional level is
 * applied to every existing rule, and an optional file path adds a file target with its own rule.
 */
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;
using LogLevel = Landalia.Logging.LogLevel;

namespace Landalia.Projector
{
    public class LogfileManager
    {
        public static void AddLogfileTarget(string logFile, LogLevel? logLevel)
        {
            bool changed = false;
            var nLogLevel = ConvertLogLevel(logLevel);

            // The level only adds levels: each existing rule gets nLogLevel through Fatal enabled,
            // so Warn enables Warn, Error and Fatal, while levels a rule already had stay enabled.
            if (logLevel.HasValue)
            {
                foreach (var r in NLog.LogManager.Configuration.LoggingRules)
                {
                    r.EnableLoggingForLevels(nLogLevel, NLog.LogLevel.Fatal);
                }

                changed = true;
            }

            if (!(logFile is null))
            {
                // A layout defined as the LogFileLayout variable in the NLog configuration takes
                // precedence over the built-in default pattern.
                if (!NLog.LogManager.Configuration.Variables.TryGetValue("LogFileLayout", out SimpleLayout layout))
                {
                    layout =
                        new SimpleLayout("${date} [${level:uppercase=true}]  ${message} ${exception:format=tostring}");
                }

                var target = new FileTarget { FileName = logFile, Layout = layout };
                // The new rule matches every logger name and uses Info as its minimum when no
                // level was given.
                var rule = new LoggingRule("*", nLogLevel, target);

                NLog.LogManager.Configuration.AddTarget("logfile", target);
                NLog.LogManager.Configuration.LoggingRules.Add(rule);

                changed = true;
            }

            // Existing loggers pick up changed rules and targets only after
            // ReconfigExistingLoggers, so it runs once if anything changed.
            if (changed)
                NLog.LogManager.ReconfigExistingLoggers();
        }

        /// <summary>
        /// Null, or a value with no matching case, maps to Info.
        /// </summary>
        private static NLog.LogLevel ConvertLogLevel(LogLevel? logLevel)
        {
            if (logLevel != null && logLevel.HasValue)
            {
                switch (logLevel)
                {
                    case LogLevel.Off:
                        return NLog.LogLevel.Off;
                    case LogLevel.Fatal:
                        return NLog.LogLevel.Fatal;
                    case LogLevel.Error:
                        return NLog.LogLevel.Error;
                    case LogLevel.Warn:
                        return NLog.LogLevel.Warn;
                    case LogLevel.Info:
                        return NLog.LogLevel.Info;
                    case LogLevel.Debug:
                        return NLog.LogLevel.Debug;
                    case LogLevel.Trace:
                        return NLog.LogLevel.Trace;
                }
            }

            return NLog.LogLevel.Info;
        }
    }
}
