/*
 * Describes a linear unit for XmlSerializer. Its carriage weights and rotation flag are attributes
 * of a LinearUnit root, and its variations are Variation items inside a Variations element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Landalia.MachineConfig.Files.LinearUnitMetadata
{
	[XmlRoot("LinearUnit")]
	public class LinearUnit
	{
		[XmlAttribute("CarriageWeight")]
		public float CarriageWeight { get; set; }

		[XmlAttribute("SupportsCarriageRotation")]
		public bool SupportsCarriageRotation { get; set; }

		[XmlAttribute("TenderCarriageWeight")]
		public float TenderCarriageWeight { get; set; }

		[XmlArray("Variations")]
		[XmlArrayItem("Variation")]
		public List<Variation> Variations { get; set; }

		public LinearUnit()
		{
			// Starts with an empty list, so a new unit never has a null Variations.
			Variations = new List<Variation>();
		}
	}
}
