/*
 * Holds a minimum version read from XML attributes and tests whether a version string reaches it.
 */
using System.Xml.Serialization;
using BelneVel.CoreUtil.Misc;

namespace BelneVel.SignalConnection.Common.Configuration
{
	public class SinceVersion
	{
		[XmlAttribute("build")]
		public int Build { get; set; }

		[XmlAttribute("major")]
		public int Major { get; set; }

		[XmlAttribute("minor")]
		public int Minor { get; set; }

		public bool Matches(string version)
		{
			if(version == null)
				return false;

			System.Version kernelSystemVersion;
			if (!System.Version.TryParse(version, out kernelSystemVersion))
				return false;

			return kernelSystemVersion >= new System.Version(Major, Minor, Build);
		}
	}
}
