using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.Vrp.Repository
{
	/// <summary>
	/// One configured device of the repository (the device list the user keeps).
	/// </summary>
	[XmlRoot("Device")]
	public class DeviceEntryConfiguration : SyritiaComponentConfigurationListItem
	{
		/// <summary>Gets or sets the device's IP address.</summary>
		[XmlAttribute("Address")]
		public string BaseAddressString { get; set; }

		/// <summary>Gets or sets the name of the group the device is shown in.</summary>
		[XmlAttribute("Group")]
		public string GroupName { get; set; }

		/// <summary>Gets or sets the device's host name.</summary>
		[XmlAttribute("HostName")]
		public string HostName { get; set; }

		/// <summary>Gets or sets the device's name.</summary>
		[XmlAttribute("DeviceName")]
		public string DeviceName { get; set; }

		/// <summary>Gets or sets the controller's serial number.</summary>
		[XmlAttribute("SerialNumber")]
		public string SerialNumber { get; set; }

		/// <summary>Gets or sets the MAC address (for wake on LAN).</summary>
		[XmlAttribute("MacAddress")]
		public string MacAddressString { get; set; }

		/// <summary>Gets or sets the release type of the controller software.</summary>
		[XmlAttribute("ReleaseType")]
		public string ReleaseType { get; set; }

		/// <summary>Gets or sets the release version of the controller software.</summary>
		[XmlAttribute("ReleaseVersion")]
		public string ReleaseVersionString { get; set; }
	}
}
