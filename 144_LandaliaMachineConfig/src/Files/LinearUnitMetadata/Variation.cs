/*
 * Describes one linear unit variation for XmlSerializer, with its pedestals inside a Pedestals
 * element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Landalia.MachineConfig.Files.LinearUnitMetadata
{
	public class Variation
	{
		/// <summary>
		/// Filter has no XmlAttribute mark, so it is serialised as a child element.
		/// </summary>
		public string Filter { get; set; }

		[XmlAttribute("Name")]
		public string Name { get; set; }

		[XmlArray("Pedestals")]
		[XmlArrayItem("Pedestal")]
		public List<Pedestal> Pedestals { get; set; }

		[XmlAttribute("Series")]
		public string Series { get; set; }
	}
}
