namespace BelneVel.KrcEventLog
{
	using System;
	using System.Diagnostics;
	using System.Globalization;

	/// <summary>
	/// Writes entries of the controller's event log for one source.
	/// </summary>
	public class Log
	{
		private readonly string source;

		public Log(string source)
		{
			this.source = source;
		}

		/// <summary>
		/// The highest level that is written; entries of a finer level are dropped.
		/// </summary>
		public static ELogLevel LogLevel { get; set; } = ELogLevel.See;

		/// <summary>
		/// Writes the entry when <paramref name="level"/> is within <see cref="LogLevel"/>.
		/// </summary>
		public void WriteIfMatchesLogLevel(ELogLevel level, LogType type, LogCategory category, DateTime time, int messageNo,
			string dbModule, string dbKey, string optional)
		{
			if (level == ELogLevel.Off || level > LogLevel)
			{
				return;
			}
			Write(this.source, type, category, time, messageNo, dbModule, dbKey, string.Empty, new string[0], new bool[0], optional);
		}

		/// <summary>
		/// Writes one entry: source, type, category, time, message number, the text's database key and its parameters.
		/// </summary>
		public static void Write(string source, LogType type, LogCategory category, DateTime time, int messageNo,
			string dbModule, string dbKey, string dbShortKey, string[] parameters, bool[] dbParameters, string optional)
		{
			string text = string.Format(CultureInfo.InvariantCulture, "{0:o} {1} {2} {3} #{4} {5}:{6}{7} [{8}] {9}",
				time, type, category, source, messageNo, dbModule, dbKey,
				string.IsNullOrEmpty(dbShortKey) ? string.Empty : "/" + dbShortKey,
				parameters == null ? string.Empty : string.Join(", ", parameters), optional);
			Trace.WriteLine(text, "KrcEventLog");
		}
	}
}
