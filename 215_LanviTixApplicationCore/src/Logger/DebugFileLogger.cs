/*
 * Per-category logger that checks the level and the category filter, then hands the message to the
 * shared DebugFileLoggerProvider, which queues it for its file writer.
 */
using System;
using System.Linq;
using Landalia.Logging;
using Landalia.Logging.Loggers;

namespace LanviTix.ApplicationCore.Logger
{
    internal class DebugFileLogger : LoggerBase
	{
		private readonly DebugFileLoggerProvider provider;

		private bool? enabled;

		public DebugFileLogger(DebugFileLoggerProvider provider, string categoryName)
		{
			this.CategoryName = categoryName;
			// Keeps only the last dot segment, so "A.B.Orders" is written as "Orders".
			this.ShortCategoryName = categoryName.Split('.').Last();
			this.provider = provider;
		}

		public string CategoryName { get; }

		public string ShortCategoryName { get; }

		private bool Enabled
		{
			get
			{
				// The provider's filter is evaluated once per logger and the result is cached for
				// later calls.
				if (!this.enabled.HasValue)
				{
					this.enabled = this.provider.MatchesFilter(this.CategoryName);
				}

				return this.enabled.Value;
			}
		}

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

			this.Log(level, message + Environment.NewLine + exception);
		}

        public override void Log(LogLevel level, string message)
		{
			if (!this.IsEnabled(level))
			{
				return;
			}

			// Passes the short category; the provider adds the time and the thread id.
			this.provider.Log(level, this.ShortCategoryName, message);
		}
	}
}
