/*
 * Hands out one cached MessageLogImpl per mapped category. Several categories are folded into the
 * shared AllMessages log, whose messages also go to the message service.
 */
using System.Collections.Generic;
using Syritia.Components;
using TelveVo.Create3D;

namespace LanviTix.WoVIntegration.Mediators
{
	/// <summary>
	/// Mediator implementation
	/// </summary>
	public class MessageLogsImpl : IMessageLogs2
	{
		internal const string AllMessages = "AllMessages";
		private readonly ICommonResourceService2 commonResourceService;
		private readonly IMessageService simMessageService;
		private readonly Dictionary<string, IMessageLog2> logs = new Dictionary<string, IMessageLog2>(5);

		public MessageLogsImpl(ICommonResourceService2 commonResourceService, IMessageService simMessageService)
		{
			this.commonResourceService = commonResourceService;
			this.simMessageService = simMessageService;
		}

		/// <summary>
		/// Creates the log on the first request and reuses it afterwards; for example, FDT and
		/// Online both map to AllMessages and get the same instance.
		/// </summary>
		public IMessageLog2 GetMessageLog(string category)
		{
			var mappedMessageCategory = GetMappedMessageCategory(category);
			if (!this.logs.ContainsKey(mappedMessageCategory))
			{
				this.logs.Add(mappedMessageCategory, new MessageLogImpl(this.commonResourceService, this.simMessageService, mappedMessageCategory));
			}

			return this.logs[mappedMessageCategory];
		}

		public void ClearMessageLog(string category)
		{
		}

		public void Show()
		{
		}

		public void Show(string category)
		{
		}

		internal static string GetMappedMessageCategory(string category)
		{
			// Only these four names map to AllMessages; any other category, including AllMessages
			// itself, is returned unchanged.
			if (category == "General" || category == "FDT" || category == "CodeGeneration" || category == "Online")
			{
				return AllMessages;
			}

			return category;
		}
	}
}
