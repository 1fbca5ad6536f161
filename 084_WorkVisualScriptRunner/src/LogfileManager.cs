/*
 * Adjusts the NLog configuration already loaded in LogManager.Configuration from the command-line
 * log level and log file. A given level widens each existing rule to cover that level up to Fatal.
 * For Debug or Trace it also switches the console target to a debug layout. A given file adds a
 * file target fed by a catch-all rule. TrySetLayoutForLoggingTarget leaves the console untouched
 * when the target or the layout variable is missing.
 */
using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;

namespace WorkVisual.ScriptRunner
{
	public static class LogfileManager
	{
		/// <summary>
		/// Without a level, the file rule uses Info and the existing rules stay as they are. The
		/// existing loggers are reconfigured only when something changed.
		/// </summary>
		public static void AddLogfileTarget(string logFile, Landalia.Logging.LogLevel? logLevel)
		{
			bool reloadRequired = false;
			LogLevel nlogLevel = ConvertLogLevel(logLevel);

			if (logLevel.HasValue)
			{
				foreach (LoggingRule loggingRule in LogManager.Configuration.LoggingRules)
				{
					// EnableLoggingForLevels only switches levels on, so lower levels a rule
					// already logs stay enabled.
					loggingRule.EnableLoggingForLevels(nlogLevel, LogLevel.Fatal);
				}

				if (nlogLevel == LogLevel.Debug || nlogLevel == LogLevel.Trace)
				{
					TrySetLayoutForLoggingTarget("ConsoleLayoutDebug", "console");
				}

				reloadRequired = true;
			}

			if (logFile != null)
			{
				// A LogFileLayout variable in the configuration replaces the built-in file layout.
				if (!LogManager.Configuration.Variables.TryGetValue("LogFileLayout", out SimpleLayout layout))
				{
					layout = new SimpleLayout("${date} [${level:uppercase=true}]  ${message} ${exception:format=tostring}");
				}

				var fileTarget = new FileTarget { FileName = logFile, Layout = layout };
				// The logger name pattern * routes every logger to the file, starting at the
				// converted level.
				var fileRule = new LoggingRule("*", nlogLevel, fileTarget);

				LogManager.Configuration.AddTarget("logfile", fileTarget);
				LogManager.Configuration.LoggingRules.Add(fileRule);
				reloadRequired = true;
			}

			if (reloadRequired)
			{
				LogManager.ReconfigExistingLoggers();
			}
		}

		private static void TrySetLayoutForLoggingTarget(string layoutName, string targetName)
		{
			var target = LogManager.Configuration.FindTargetByName<ColoredConsoleTarget>(targetName);
			if (target == null)
			{
				return;
			}

			if (LogManager.Configuration.Variables.TryGetValue(layoutName, out SimpleLayout layout))
			{
				target.Layout = layout;
			}
		}

		private static LogLevel ConvertLogLevel(Landalia.Logging.LogLevel? logLevel)
		{
			if (!logLevel.HasValue)
			{
				return LogLevel.Info;
			}

			switch (logLevel.Value)
			{
				case Landalia.Logging.LogLevel.Off:
					return LogLevel.Off;
				case Landalia.Logging.LogLevel.Fatal:
					return LogLevel.Fatal;
				case Landalia.Logging.LogLevel.Error:
					return LogLevel.Error;
				case Landalia.Logging.LogLevel.Warn:
					return LogLevel.Warn;
				case Landalia.Logging.LogLevel.Info:
					return LogLevel.Info;
				case Landalia.Logging.LogLevel.Debug:
					return LogLevel.Debug;
				case Landalia.Logging.LogLevel.Trace:
					return LogLevel.Trace;
			}

			// Reached only for a value outside the cases above; it falls back to Info, as a
			// missing level does.
			return LogLevel.Info;
		}
	}
}
