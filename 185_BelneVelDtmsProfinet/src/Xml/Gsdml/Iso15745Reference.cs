/*
 * Reads the ISO15745Reference element, which carries the ISO 15745 part, edition and profile
 * technology as child elements rather than attributes. Only namespace attributes are accepted.
 * After the content loop all three children are required, and local flags track whether the two
 * numeric values were present.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Serialization;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Primitives;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
	/// <summary>
	/// <para>ISO15745 reference element in device model</para>
	/// <para>Xsd-Type: ISO15745Reference</para>
	/// </summary>
	public class Iso15745Reference : IXmlReadable, IIso15745Reference
	{
		public void ReadXml(XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "ISO15745Reference", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			var isEmptyElement = reader.IsEmptyElement;
			for (var i = reader.AttributeCount - 1; i >= 0; i--)
			{
				reader.MoveToAttribute(i);
				// Both the default xmlns declaration and prefixed declarations are accepted. Any
				// other attribute is reported.
				if (reader.Name != "xmlns" && reader.Prefix != "xmlns")
				{
					SerializerHelper.UnexpectedAttribute(reader);
				}
			}
			// UInt16 values cannot be null, so local flags record whether ISO15745Part and
			// ISO15745Edition were read. ProfileTechnology is reset to null so that it can serve
			// as its own presence marker.
			var partSpecified = false;
			var editionSpecified = false;
			ProfileTechnology = null;
			if (!isEmptyElement)
			{
				while (reader.Read())
				{
					switch (reader.NodeType)
					{
						case XmlNodeType.Element:
							switch (reader.LocalName)
							{
								case "ISO15745Part":
									ISO15745Part = reader.ReadElementContentAsUShort();
									partSpecified = true;
									continue;
								case "ISO15745Edition":
									ISO15745Edition = reader.ReadElementContentAsUShort();
									editionSpecified = true;
									continue;
								case "ProfileTechnology":
									// ReadString returns the element's text content. An empty
									// ProfileTechnology element therefore yields an empty string
									// rather than null and still counts as present.
									ProfileTechnology = reader.ReadString();
									continue;
							}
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
			// These checks run after the closing tag, in the order edition, part, then technology.
			SerializerHelper.ExpectIf(reader, !editionSpecified, XmlNodeType.Element, "ISO15745Edition", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			SerializerHelper.ExpectIf(reader, !partSpecified, XmlNodeType.Element, "ISO15745Part", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			SerializerHelper.ExpectIf(reader, ProfileTechnology == null, XmlNodeType.Element, "ProfileTechnology", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
		}

		public UInt16 ISO15745Edition { get; set; }

		public UInt16 ISO15745Part { get; set; }

		public string ProfileTechnology { get; set; }
	}
}
