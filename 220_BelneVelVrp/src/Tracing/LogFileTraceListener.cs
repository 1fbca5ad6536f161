using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace BelneVel.Vrp.Tracing
{
	/// <summary>
	/// Writes trace output to a log file, one line per message, each headed by its time.
	/// </summary>
	public class LogFileTraceListener : TraceListener
	{
		/// <summary>
		/// The format of the time stamps in the log (also used for the start message).
		/// </summary>
		public const string DateTimeFormatString = "yyyy-MM-dd HH:mm:ss.fff";

		private readonly object sync = new object();

		private bool atLineStart = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="LogFileTraceListener"/> class.
		/// </summary>
		/// <param name="fileName">The log file; its folder is created when missing.</param>
		public LogFileTraceListener(string fileName)
		{
			this.FileName = Path.GetFullPath(fileName);
		}

		/// <summary>
		/// Gets the full path of the log file.
		/// </summary>
		public string FileName { get; private set; }

		/// <summary>
		/// Gets whether the log file has been written.
		/// </summary>
		public bool LogFileExists()
		{
			return File.Exists(this.FileName);
		}

		/// <summary>
		/// Copies the log file written so far to <paramref name="destination"/>.
		/// </summary>
		/// <returns><c>true</c> if the copy was written.</returns>
		public bool TryCopyTo(string destination)
		{
			lock (this.sync)
			{
				try
				{
					File.Copy(this.FileName, destination, true);
					return true;
				}
				catch (IOException)
				{
					return false;
				}
				catch (UnauthorizedAccessException)
				{
					return false;
				}
			}
		}

		/// <inheritdoc/>
		public override void Write(string message)
		{
			lock (this.sync)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(this.FileName));
				string text = this.atLineStart
					? DateTime.Now.ToString(DateTimeFormatString, CultureInfo.InvariantCulture) + " " + message
					: message;
				File.AppendAllText(this.FileName, text);
				this.atLineStart = false;
			}
		}

		/// <inheritdoc/>
		public override void WriteLine(string message)
		{
			lock (this.sync)
			{
				this.Write(message + Environment.NewLine);
				this.atLineStart = true;
			}
		}
	}
}
