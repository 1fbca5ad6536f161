using System;
using BelneVel.CoreUtil.Logging.Formatter;
using BelneVel.CoreUtil.Logging.TraceListeners;
using log4net;

namespace LanviTix.WoVIntegration.Logging
{
	/// <summary>
	/// Trace listener that forwards each written line to the log4net logger named "WorkVisual".
	/// </summary>
	public class Log4NetAdapter : CustomTraceListener
	{
		/// <summary>
		/// Type of the calling member.
		/// </summary>
		private static readonly Type CallerStackBoundaryDeclaringType = typeof(Log4NetAdapter);

		private static readonly ILog Log4NetLogger = LogManager.GetLogger("WorkVisual");
		private readonly object syncLockObj = new object();
		private string formatTemplate;
		private ILogFormatter formatter;
		private bool templateInitialized;

		/// <summary>
		///     Gets or sets the formatter.
		/// </summary>
		/// <value>The formatter.</value>
		public override ILogFormatter Formatter
		{
			// Built once on first access; the template attribute is applied if present.
			get { return this.formatter ?? (this.formatter = this.Template == null ? new TextFormatter() : new TextFormatter(this.Template)); }

			set
			{
				this.formatter = value;
				this.SetTemplateIntern();
			}
		}

		/// <summary>
		///     Gets the template in which the log details will be formatted.
		/// </summary>
		/// <value>The template.</value>
		public string Template
		{
			get
			{
				// The "template" attribute is read only once; later changes to the attributes are
				// ignored.
				lock (this.syncLockObj)
				{
					if (!this.templateInitialized)
					{
						if (this.Attributes.ContainsKey("template"))
						{
							this.formatTemplate = this.Attributes["template"];
						}

						this.templateInitialized = true;
					}
				}

				return this.formatTemplate;
			}

			set
			{
				switch (value)
				{
					case "":
						throw new ArgumentException("Argument cannot be empty string", "Template");
					case null:
						throw new ArgumentNullException("Template");
					default:
						lock (this.syncLockObj)
						{
							this.formatTemplate = value;
							this.templateInitialized = true;
							// The new template is pushed into an existing TextFormatter; other
							// formatters are left unchanged.
							this.SetTemplateIntern();
						}

						break;
				}
			}
		}

		/// <summary>
		/// Partial writes are dropped; only whole lines reach log4net.
		/// </summary>
		public override void Write(string message)
		{
		}

		/// <summary>
		///     Write a line of text to the listener output.
		/// </summary>
		/// <param name="message">Text to write.</param>
		public override void WriteLine(string message)
		{
			// The boundary type keeps this adapter out of log4net's caller location; every line is
			// logged at level All.
			Log4NetLogger.Logger.Log(CallerStackBoundaryDeclaringType, log4net.Core.Level.All, message, null);
		}

		protected override string[] GetSupportedAttributes()
		{
			return new[] { "template" };
		}

		private void SetTemplateIntern()
		{
			if (this.formatter is TextFormatter textFormatter && !string.IsNullOrEmpty(this.formatTemplate))
			{
				textFormatter.Template = this.formatTemplate;
			}
		}
	}
}
