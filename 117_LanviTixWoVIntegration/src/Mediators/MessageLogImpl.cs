/*
 * Connects the message-log interface to the application's logging. Every overload ends in the
 * five-argument Message, which maps the severity to a MessageLevel and writes the text to
 * DebugLogger under this log's category. It also appends the text to the message service when the
 * category maps to the shared AllMessages log. FormattedMessage fills placeholders with
 * string.Format first, and LocalizableMessage first looks the text up by resource identifier.
 */
using System;
using Syritia.Components;
using BelneVel.CoreUtil.Logging;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.WoVIntegration.Mediators
{
	/// <summary>
	/// Mediator implementation
	/// </summary>
	public class MessageLogImpl : IMessageLog2
	{
		private readonly ICommonResourceService2 commonResourceService;
		private readonly IMessageService simMessageService;
		/// <summary>
		/// Expected to be already mapped, because MessageLogsImpl passes the mapped category when
		/// it creates the log.
		/// </summary>
		private readonly string messageCategory;

		public MessageLogImpl(ICommonResourceService2 commonResourceService, IMessageService simMessageService, string messageCategory)
		{
			this.commonResourceService = commonResourceService;
			this.simMessageService = simMessageService;
			this.messageCategory = messageCategory;
		}

		/// <summary>
		/// The shorter overloads fill the missing arguments with null and default to
		/// MessageSeverity.Message.
		/// </summary>
		public void Message(string messageText)
		{
			this.Message(messageText, null, null, null, MessageSeverity.Message);
		}

		public void Message(string messageText, Uri jumpUri)
		{
			this.Message(messageText, null, jumpUri, null, MessageSeverity.Message);
		}

		public void Message(string messageText, MessageSeverity severity)
		{
			this.Message(messageText, null, null, null, severity);
		}

		public void Message(string messageText, Uri jumpUri, MessageSeverity severity)
		{
			this.Message(messageText, null, jumpUri, null, severity);
		}

		public void Message(string messageText, object tag)
		{
			this.Message(messageText, tag, null, null, MessageSeverity.Message);
		}

		public void Message(string messageText, object tag, Uri jumpUri)
		{
			this.Message(messageText, tag, jumpUri, null, MessageSeverity.Message);
		}

		public void Message(string messageText, object tag, MessageSeverity severity)
		{
			this.Message(messageText, tag, null, null, severity);
		}

		public void Message(string messageText, object tag, Uri jumpUri, MessageSeverity severity)
		{
			this.Message(messageText, tag, jumpUri, null, severity);
		}

		public void Message(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity)
		{
			var messageLevel = this.GetMessageLevel(severity);
			// Trace has no case of its own, so it is written as info.
			switch (messageLevel)
			{
				case MessageLevel.Error:
					DebugLogger.WriteError(this.messageCategory, messageText, 0);
					break;
				case MessageLevel.Warning:
					DebugLogger.WriteWarning(this.messageCategory, messageText, 0);
					break;
				default:
					DebugLogger.WriteInfo(this.messageCategory, messageText, 0);
					break;
			}

			// Example: a log created for General carries AllMessages, which maps to itself and
			// passes on to the message service. A log for Build keeps Build and stops here after
			// the debug write.
			if (MessageLogsImpl.GetMappedMessageCategory(this.messageCategory) != MessageLogsImpl.AllMessages)
			{
				return;
			}

			this.simMessageService.AppendMessage(messageText, messageLevel, true);
		}

		/// <summary>
		/// Several severities share one level; for example, Information is shown as a warning and
		/// Question as an error. Values outside the listed members throw.
		/// </summary>
		private MessageLevel GetMessageLevel(MessageSeverity severity)
		{
			switch (severity)
			{
				case MessageSeverity.Error:
				case MessageSeverity.Caution:
				case MessageSeverity.Question:
					return MessageLevel.Error;
				case MessageSeverity.Warning:
				case MessageSeverity.Information:
					return MessageLevel.Warning;
				case MessageSeverity.Message:
					return MessageLevel.Info;
				case MessageSeverity.NoHandling:
				case MessageSeverity.MaxMessageSeverity:
					return MessageLevel.Trace;
				default:
					throw new ArgumentOutOfRangeException(nameof(severity), severity, null);
			}
		}

		public void FormattedMessage(string messageText, params object[] parameters)
		{
			this.FormattedMessage(messageText, null, null, null, MessageSeverity.Message, parameters);
		}

		public void FormattedMessage(string messageText, MessageSeverity severity, params object[] parameters)
		{
			this.FormattedMessage(messageText, null, null, null, severity, parameters);
		}

		public void FormattedMessage(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity,
			params object[] parameters)
		{
			// string.Format throws FormatException when the text refers to more placeholders than
			// there are parameters, before anything is logged.
			this.Message(string.Format(messageText, parameters), tag, jumpUri, helpUri, severity);
		}

		public void LocalizableMessage(string resourceIdentifier, params object[] parameters)
		{
			this.LocalizableMessage(resourceIdentifier, null, null, null, MessageSeverity.Message, parameters);
		}

		public void LocalizableMessage(string resourceIdentifier, MessageSeverity severity, params object[] parameters)
		{
			this.LocalizableMessage(resourceIdentifier, null, null, null, severity, parameters);
		}

		public void LocalizableMessage(string resourceIdentifier, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity,
			params object[] parameters)
		{
			// If the identifier yields null, string.Format throws ArgumentNullException and
			// nothing is logged.
			var message = this.commonResourceService.GetString(resourceIdentifier);
			this.Message(string.Format(message, parameters), tag, jumpUri, helpUri, severity);
		}
	}
}
