using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Logging.Formatter;

namespace BelneVel.CatalogGeneratorConsole.Implementation
{
	/// <summary>
	/// Helper class to redirect log information to the build catalog.
	/// </summary>
	public class CatalogFileTraceListener : TraceListener
	{
		readonly private object syncLockObj;
		/// <summary>
		/// The file path and the writers are static, so every listener instance writes to the same
		/// pair of log files.
		/// </summary>
		static string generatedCatalogFile;

		/// <summary>
		/// Full path to the file which holds the generated catalog.
		/// </summary>
		public static string GeneratedCatalogFile
		{
			get { return generatedCatalogFile; }
			// Changing the catalog path closes both writers, so the next write opens new files
			// next to the new path.
			set
			{ generatedCatalogFile = value;
				if (writerNormal != null)
				{
					writerNormal.Dispose();
					writerNormal = null;
				}
				if (writerError != null)
				{
					writerError.Dispose();
					writerError = null;
				}
			}
		}

		static TextWriter writerNormal;
		static TextWriter writerError;

		private string formattemplate = null;
		private bool initializedTemplate = false;
		ILogFormatter formatter = null;

		/// <inheritdoc />
		public CatalogFileTraceListener()
		{
			syncLockObj = new object();
		}

		/// <summary>
		///   Format string to use for the TextFormatter. Key of the argument is "Template"
		///   This value must not be null (ArgumentNullException), empty string ("") or length = zero (ArgumentException).
		/// </summary>
		public string Template
		{
			get
			{
				lock (syncLockObj)
				{
					// The template attribute is read only once, on first access, because
					// Attributes is not populated when the constructor runs.
					if (!initializedTemplate)
					{
						if (Attributes.ContainsKey("template"))
						{
							formattemplate = Attributes["template"];
						}
						initializedTemplate = true;
					}
				}
				return formattemplate;
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				if (value.Length == 0)
				{
					throw new ArgumentException("Argument Cant Be Empty String", "value");
				}

				lock (syncLockObj)
				{
					formattemplate = value;
					initializedTemplate = true;
					SetTemplateIntern();
				}
			}
		}

		/// <summary>
		/// Gets or sets the formaterstring witch is used to format the message by using the format method.
		/// </summary>
		public ILogFormatter Formatter
		{
			// The formatter is created on first use, with the configured template if there is one.
			get { return formatter ?? (formatter = Template == null ? new TextFormatter() : new TextFormatter(Template)); }
			set
			{
				formatter = value;
				SetTemplateIntern();
			}
		}

		/// <summary>
		/// <para>
		/// Write trace information, a data object and event information to the output file.
		/// </para>
		/// </summary>
		/// <param name="eventCache">
		/// <para>The <see cref="TraceEventCache"/> that contains the trace data.</para>
		/// </param>
		/// <param name="source">
		/// <para>The name of the source of the event.</para>
		/// </param>
		/// <param name="eventType">
		/// <para>One of the <see cref="TraceEventType"/> values specifying the type of event that has caused the trace.</para>
		/// </param>
		/// <param name="id">
		/// <para>A numeric identifier for the event.</para>
		/// </param>
		/// <param name="data">
		/// <para>The trace data to emit.</para>
		/// </param>
		public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
		{
			if (Filter != null && !Filter.ShouldTrace(eventCache, source, eventType, id, null, null, data, null))
			{
				return;
			}

			// Log entries go through the formatter and end with a newline; other data is written
			// with its ToString text and no newline added.
			if (data is LogEntry && Formatter != null)
			{
				WriteToFile(eventType, Formatter.Format(data as LogEntry) + Environment.NewLine);
				return;
			}
			string text = data.ToString();
			WriteToFile(eventType, text);
		}

		/// <summary>
		/// <para>
		/// Write trace information, an array of data objects and event information to the
		/// output file.
		/// </para>
		/// </summary>
		/// <param name="eventCache">
		/// <para>The <see cref="TraceEventCache"/> that contains the trace data.</para>
		/// </param>
		/// <param name="source">
		/// <para>The name of the source of the event.</para>
		/// </param>
		/// <param name="eventType">
		/// <para>The type of event that has caused the trace.</para>
		/// </param>
		/// <param name="id">
		/// <para>A numeric identifier for the event.</para>
		/// </param>
		/// <param name="data">
		/// <para>An array of objects to emit as data.</para>
		/// </param>
		public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, params object[] data)
		{
			if (Filter != null && !Filter.ShouldTrace(eventCache, source, eventType, id, null, null, null, data))
			{
				return;
			}
			StringBuilder stringBuilder = new StringBuilder();
			if (data != null)
			{
				int i = 0;
				while (i < data.Length)
				{
					if (i != 0)
					{
						stringBuilder.Append(", ");
					}
					if (data[i] != null)
					{
						stringBuilder.Append(data[i]);
					}
					i++;
				}
			}
			WriteToFile(eventType, (stringBuilder != null ? stringBuilder.ToString() : null) + Environment.NewLine);
		}

		/// <summary>
		/// <para>
		/// Write trace information, event information and message to the output file.
		/// </para>
		/// </summary>
		/// <param name="eventCache">
		/// <para>The <see cref="TraceEventCache"/> that contains the trace data.</para>
		/// </param>
		/// <param name="source">
		/// <para>The name of the source of the event.</para>
		/// </param>
		/// <param name="eventType">
		/// <para>One of the <see cref="TraceEventType"/> values specifying the type of event that has caused the trace.</para>
		/// </param>
		/// <param name="id">
		/// <para>A numeric identifier for the event.</para>
		/// </param>
		public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id)
		{
			TraceEvent(eventCache, source, eventType, id, string.Empty);
		}

		/// <inheritdoc/>
		public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
		{
			// Plain messages are wrapped in a LogEntry so they pass through the same formatter
			// path.
			var log = new LogEntry(message, source, -1, id, eventType, string.Empty, null);
			TraceData(eventCache, source, eventType, id, log);
		}

		/// <summary>
		/// <para>
		/// Write trace information, event information and message to the output file.
		/// </para>
		/// </summary>
		/// <param name="eventCache">
		/// <para>The <see cref="TraceEventCache"/> that contains the trace data.</para>
		/// </param>
		/// <param name="source">
		/// <para>The name of the source of the event.</para>
		/// </param>
		/// <param name="eventType">
		/// <para>One of the <see cref="TraceEventType"/> values specifying the type of event that has caused the trace.</para>
		/// </param>
		/// <param name="id">
		/// <para>A numeric identifier for the event.</para>
		/// </param>
		/// <param name="format">
		/// <para>A format string that contains zero or more format items, which correspond to objects in the  parameter.</para>
		/// </param>
		/// <param name="args">
		/// <para>An  object array containing zero or more objects to format.</para>
		/// </param>
		public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
		{
			string message = format;
			// If args is null, the format string is used as the message as it stands, with no
			// formatting.
			if (args != null)
			{
				message = string.Format(CultureInfo.InvariantCulture, format, args);
			}
			var log = new LogEntry(message, source, -1, id, eventType, string.Empty, null);
			TraceData(eventCache, source, eventType, id, log);
		}

		/// <summary>
		/// <para>
		/// Writes the output to the file specified.
		/// </para>
		/// </summary>
		/// <param name="message">
		/// <para>The string to write.</para>
		/// </param>
		public override void Write(string message)
		{
			WriteToFile(TraceEventType.Verbose, message);
		}

		/// <summary>
		/// <para>
		/// Writes the output to the file specified.
		/// </para>
		/// </summary>
		/// <param name="message">
		/// <para>The string to write.</para>
		/// </param>
		public override void WriteLine(string message)
		{
			WriteToFile(TraceEventType.Verbose, message + Environment.NewLine);
		}

		/// <inheritdoc/>
		protected override string[] GetSupportedAttributes()
		{
			var supportedAttributes = new[] { "formatter", "template" };
            return supportedAttributes;
		}

		/// <summary>
		/// Every message goes to the .log file. Error and Critical messages also go to the
		/// .error.log file. Nothing is written while no catalog path is set.
		/// </summary>
		private static void WriteToFile(TraceEventType type, string message)
		{
			if (EnsureNormalWriter())
			{
				writerNormal.Write(message);
				// The writer is flushed after every write so the log is current even if the
				// process ends abruptly.
				writerNormal.Flush();
			}

			if (type != TraceEventType.Error && type != TraceEventType.Critical) return;
 
			if (EnsureErrorWriter())
			{
				writerError.Write(message);
				writerError.Flush();
			}
		}

		private static bool EnsureNormalWriter()
		{
			if (writerNormal != null) return true;
			if (string.IsNullOrEmpty(GeneratedCatalogFile)) return false;

			writerNormal = GetWriter(Path.ChangeExtension(GeneratedCatalogFile, ".log"));

			return writerNormal != null;
		}

		private static bool EnsureErrorWriter()
		{
			if (writerError != null) return true;
			if (string.IsNullOrEmpty(GeneratedCatalogFile)) return false;

			writerError = GetWriter(Path.ChangeExtension(GeneratedCatalogFile, ".error.log"));

			return writerError != null;
		}

		private static TextWriter GetWriter(string fileName)
		{
			// FileMode.Create overwrites the log from any earlier run. FileShare.Read lets other
			// programs read the log while it is being written.
			return new StreamWriter(new FileStream(Path.GetFullPath(fileName), FileMode.Create, FileAccess.Write, FileShare.Read), Encoding.UTF8);
		}

		private void SetTemplateIntern()
		{
			var f = formatter as TextFormatter;
			// The template is applied only when the formatter is a TextFormatter and a non-empty
			// template is set.
			if (f == null || string.IsNullOrEmpty(formattemplate)) return;
			
			f.Template = formattemplate;
		}
	}
}
