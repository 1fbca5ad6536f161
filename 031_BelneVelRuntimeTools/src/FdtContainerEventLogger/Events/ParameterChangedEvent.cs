/*
 * Log entry for a DTM parameter change. Info holds the DTM's path in the project tree and
 * Parameter holds the formatted XML, while the other properties read the sending DTM proxy anew on
 * each access.
 */
using Syritia.Fdt.Container;
using BelneVel.RuntimeTools.Common;
namespace BelneVel.RuntimeTools.FdtContainerEventLogger.Events
{
	public class ParameterChangedEvent : AEvent
	{
		private readonly IDtmProxy dtmProxy;
		public string Parameter { get; private set; }
		public ParameterChangedEvent(object sender, ParameterChangedEventArgs e)
			: base(sender, "ParameterChanged")
		{
			dtmProxy = sender as IDtmProxy;
			base.Info = dtmProxy.GetPath();
			Parameter = Helpers.FormatXMLString(e.Parameter);
		}
		public string Version
		{
			get
			{
				return dtmProxy.Version;
			}
		}
		public string Vendor
		{
			get
			{
				return dtmProxy.Vendor;
			}
		}
		public string Name
		{
			get
			{
				return dtmProxy.Name;
			}
		}
		public string OriginalName
		{
			get
			{
				return dtmProxy.OriginalName;
			}
		}
		public string SystemTag
		{
			get
			{
				return dtmProxy.SystemTag;
			}
		}
	}
}
