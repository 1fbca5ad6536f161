/*
 * Per-category logger that shows messages in an IConsoleViewModel console and also writes them to
 * System.Diagnostics.Trace. Level and category filtering come from SimConsoleLoggerProvider, and
 * the filter result is cached per logger on first use.
 */
using System;
using System.Diagnostics;
using Landalia.Logging;
using Landalia.Logging.Loggers;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.ApplicationCore.Logger
{
    internal class SimConsoleLogger : LoggerBase
    {
        private readonly SimConsoleLoggerProvider provider;

        private readonly IConsoleViewModel simConsole;

        private bool? enabled;

        public SimConsoleLogger(
            SimConsoleLoggerProvider provider,
            IConsoleViewModel simConsole,
            string categoryName)
        {
            this.CategoryName = categoryName;
            this.provider = provider;
            this.simConsole = simConsole;
        }

        private bool Enabled
        {
            get
            {
                if (!this.enabled.HasValue)
                {
                    this.enabled = this.provider.MatchesFilter(this.CategoryName);
                }

                return this.enabled.Value;
            }
        }

        public string CategoryName { get; }

        public override bool IsEnabled(LogLevel level)
        {
            return level >= this.provider.LogLevel && this.Enabled;
        }

        public override void Log(LogLevel level, string message, Exception exception)
        {
            if (!this.IsEnabled(level))
            {
                return;
            }

            // The exception's text follows the message on a new line. The combined string then
            // goes through the same level check and formatting.
            this.Log(level, message + Environment.NewLine + exception);
        }

        public override void Log(LogLevel level, string message)
        {
            if (!this.IsEnabled(level))
            {
                return;
            }

            // Unlike the file logger, the line carries only the time and the first letter of the
            // level, with no category or thread id; a Warning prints as "14:03:07.125 [W]: ...".
            string formattedMessage =
                $"{System.DateTime.Now:HH:mm:ss.fff} [{level.ToString().Substring(0, 1)}]: {message}";
            this.simConsole.AppendMessage(formattedMessage);
            System.Diagnostics.Trace.WriteLine(formattedMessage);
        }
    }
}
