using Syritia.Fdt.Container;
namespace BelneVel.RuntimeTools.FdtContainerEventLogger
{
	public static class Extensions
	{
		/// <summary>
		/// Builds a backslash path from the root DTM down, for example "Bus\Coupler\Drive". A null
		/// DTM gives null.
		/// </summary>
		public static string GetPath(this IDtmProxy dtm)
		{
			IDtmProxy dtmProxy = dtm;
			string text = null;
			while (dtmProxy != null)
			{
				text = ((text == null) ? dtmProxy.Name : string.Format("{0}\\{1}", dtmProxy.Name, text));
				dtmProxy = dtmProxy.ParentDtm;
			}
			return text;
		}
		public static string GetPath(this IFdtChannelProxy channelProxy)
		{
			if (channelProxy == null)
			{
				return string.Empty;
			}
			// Appends the channel name to its parent DTM's path. A null channel gives an empty
			// string.
			return string.Format("{0}\\{1}", (channelProxy.Parent as IDtmProxy).GetPath(), channelProxy.Name);
		}
	}
}
