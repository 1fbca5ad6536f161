/*
 * Builds backslash-separated paths in the DTM tree by following parent links up to the root.
 */
using Syritia.Fdt.Container;
namespace BelneVel.RuntimeTools.FdtContainerEventLogger
{
	public static class Extensions
	{
		public static string GetPath(this IDtmProxy dtm)
		{
			IDtmProxy dtmProxy = dtm;
			string path = null;
			// E.g. "Dev" under "Root" yields "Dev" and then "Root\Dev"; a null DTM yields null.
			while (dtmProxy != null)
			{
				path = ((path == null) ? dtmProxy.Name : string.Format("{0}\\{1}", dtmProxy.Name, path));
				dtmProxy = dtmProxy.ParentDtm;
			}
			return path;
		}
		public static string GetPath(this IFdtChannelProxy channelProxy)
		{
			if (channelProxy == null)
			{
				return string.Empty;
			}
			// A channel adds its name to its parent DTM's path, e.g. "Root\Dev\Ch1", and a null
			// channel yields an empty string.
			return string.Format("{0}\\{1}", (channelProxy.Parent as IDtmProxy).GetPath(), channelProxy.Name);
		}
	}
}
