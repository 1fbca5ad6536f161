/*
 * Describes a product entry read from XML attributes and checks a device's product class and
 * firmware version against it.
 */
using System;
using System.Xml.Serialization;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Misc;

namespace BelneVel.SignalConnection.Common.Configuration
{
	public class Product
	{
		[XmlAttribute("Class")]
		public string Class { get; set; }

		public ProductClass ProductClass
		{
			// Parsed from Class on every read, so a null Class or a name ProductClass lacks makes
			// Enum.Parse throw.
			get { return (ProductClass) Enum.Parse(typeof (ProductClass), Class); }
		}

		[XmlAttribute("Version")]
		public string Version { get; set; }

		public bool Matches(string infoFirmwareVersion, ProductClass infoProductClass)
		{
			return ProductClass.HasFlag(infoProductClass) && new VersionRangeParser().IsInRange(infoFirmwareVersion, Version);
		}
	}
}
