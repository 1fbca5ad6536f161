/*
 * Maps a Channel XML element to three child elements, a name, a numeric ID and a type, on top of
 * ChannelType.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.Contracts.Trace.Model.Features
{
	[XmlRoot("Channel")]
	public class Channel : ChannelType
	{
		[XmlElement]
		public string Name { get; set; }

		[XmlElement]
		public int ID { get; set; }

		[XmlElement]
		public string Type { get; set; }

	}
}
