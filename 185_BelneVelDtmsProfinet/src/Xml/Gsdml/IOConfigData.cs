/*
 * Reads the IOConfigData element of a GSDML device description into six 16-bit length limits, each
 * paired with a flag that records whether its attribute was present, so an absent limit can be
 * told apart from an explicit 0. ReadXml checks the start tag, consumes the attributes, then walks
 * the content up to the closing tag. The element may not hold any child elements: comments and
 * whitespace are skipped and everything else is reported.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Serialization;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Primitives;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
	/// <summary>
	/// <para>Represents the IOConfiguration of a DAP</para>
	/// <para>Xsd-Type: IOConfigData</para>
	/// </summary>
	public class IOConfigData : IXmlReadable
	{
		public UInt16 MaxApplicationDataLength { get; set; }

		public bool MaxApplicationDataLengthSpecified { get; set; }

		public UInt16 MaxApplicationInputLength { get; set; }

		public bool MaxApplicationInputLengthSpecified { get; set; }

		public UInt16 MaxApplicationOutputLength { get; set; }

		public bool MaxApplicationOutputLengthSpecified { get; set; }

		public UInt16 MaxDataLength { get; set; }

		public bool MaxDataLengthSpecified { get; set; }

		public UInt16 MaxInputLength { get; set; }

		public bool MaxInputLengthSpecified { get; set; }

		public UInt16 MaxOutputLength { get; set; }

		public bool MaxOutputLengthSpecified { get; set; }

		public void ReadXml(XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "IOConfigData", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			// Captured before the attribute loop, because once the reader is moved onto an
			// attribute, IsEmptyElement reports false for that attribute node.
			var isEmptyElement = reader.IsEmptyElement;
			// Attributes are visited from last to first. Each name here writes its own property,
			// so the visiting order does not change the result.
			for (var i = reader.AttributeCount - 1; i >= 0; i--)
			{
				reader.MoveToAttribute(i);
				switch (reader.Name)
				{
					case "xmlns":
						continue;
					case "MaxInputLength":
						MaxInputLength = reader.ReadContentAsUShort();
						MaxInputLengthSpecified = true;
						continue;
					case "MaxOutputLength":
						MaxOutputLength = reader.ReadContentAsUShort();
						MaxOutputLengthSpecified = true;
						continue;
					case "MaxDataLength":
						MaxDataLength = reader.ReadContentAsUShort();
						MaxDataLengthSpecified = true;
						continue;
					case "MaxApplicationDataLength":
						MaxApplicationDataLength = reader.ReadContentAsUShort();
						MaxApplicationDataLengthSpecified = true;
						continue;
					case "MaxApplicationInputLength":
						MaxApplicationInputLength = reader.ReadContentAsUShort();
						MaxApplicationInputLengthSpecified = true;
						continue;
					case "MaxApplicationOutputLength":
						MaxApplicationOutputLength = reader.ReadContentAsUShort();
						MaxApplicationOutputLengthSpecified = true;
						continue;
				}
				// Prefixed namespace declarations such as xmlns:xsi have the prefix xmlns and are
				// accepted silently. Any other unknown attribute is reported.
				if (reader.Prefix == "xmlns")
				{
					continue;
				}
				SerializerHelper.UnexpectedAttribute(reader);
			}
			if (!isEmptyElement)
			{
				// At the closing tag, the inner break only leaves the switch, and the break after
				// the switch then ends the loop. Every other case continues reading.
				while (reader.Read())
				{
					switch (reader.NodeType)
					{
						case XmlNodeType.Element:
							SerializerHelper.UnexpectedElement(reader);
							continue;
						case XmlNodeType.Comment:
							continue;
						case XmlNodeType.Whitespace:
							continue;
						case XmlNodeType.EndElement:
							break;
						default:
							SerializerHelper.UnexpectedNodeType(reader);
							continue;
					}
					break;
				}
			}
		}
	}
}
