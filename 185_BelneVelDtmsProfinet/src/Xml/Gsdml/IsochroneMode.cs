/*
 * Fills an IsochroneMode object from a GSDML IsochroneMode element read with an XmlReader. ReadXml
 * checks the element name and namespace, then walks the attributes, storing each known value and
 * setting its matching Specified flag. After the loop it uses those flags to require the six
 * timing attributes. The element is expected to have no content, and any child element or other
 * node is reported through SerializerHelper.
 */
using System;
using System.Xml;
using BelneVel.Dtms.Common;
// ReSharper disable PossibleNullReferenceException
// ReSharper disable AssignNullToNotNullAttribute
// ReSharper disable PartialMethodWithSinglePart
// ReSharper disable RedundantNameQualifier
// ReSharper disable UseNameofExpression
namespace BelneVel.Dtms.Profinet.Xml.Gsdml {
	// ReSharper restore RedundantNameQualifier

#pragma warning disable 1591
	// ReSharper disable InconsistentNaming

	public class IsochroneMode : IXmlReadable {
		public void ReadXml(XmlReader reader) {
			SerializerHelper.Expect(reader, XmlNodeType.Element, "IsochroneMode", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			// The six flags tested after the attribute loop are cleared first, so a flag left true
			// by an earlier ReadXml on the same instance cannot satisfy the check.
			TdcMinSpecified = false;
			TdcMaxSpecified = false;
			TioBaseSpecified = false;
			TioInputMinSpecified = false;
			TioOutputMinSpecified = false;
			TdcBaseSpecified = false;
			// Captured before moving to the attributes, because IsEmptyElement is false while the
			// reader sits on an attribute node.
			var empty = reader.IsEmptyElement;
			// Attributes are visited from last to first; the order does not matter, since each
			// name writes only its own value and flag.
			for(var i = reader.AttributeCount - 1; i >= 0; --i) {
				reader.MoveToAttribute(i);
				switch(reader.Name) {
				case "xmlns":
					continue;

				case "IsochroneModeRequired":
					IsochroneModeRequired = reader.ReadContentAsBoolean();
					IsochroneModeRequiredSpecified = true;
					continue;

				case "T_DC_Base":
					TdcBase = SerializerHelper.ReadContentAsUInt(reader);
					TdcBaseSpecified = true;
					continue;

				case "T_DC_Min":
					TdcMin = SerializerHelper.ReadContentAsUInt(reader);
					TdcMinSpecified = true;
					continue;

				case "T_DC_Max":
					TdcMax = SerializerHelper.ReadContentAsUInt(reader);
					TdcMaxSpecified = true;
					continue;

				case "T_IO_Base":
					TioBase = SerializerHelper.ReadContentAsUInt(reader);
					TioBaseSpecified = true;
					continue;

				case "T_IO_InputMin":
					TioInputMin = SerializerHelper.ReadContentAsUInt(reader);
					TioInputMinSpecified = true;
					continue;

				case "T_IO_OutputMin":
					TioOutputMin = SerializerHelper.ReadContentAsUInt(reader);
					TioOutputMinSpecified = true;
					continue;

				// Namespace declarations with an xmlns prefix are passed over silently; any other
				// unknown name goes to UnexpectedAttribute.
				default:
					if (reader.Prefix != "xmlns")
						SerializerHelper.UnexpectedAttribute(reader);
					break;
				}
			}
			// Each call passes the not-seen condition with the attribute name; for example, an
			// element lacking T_IO_Base reaches the T_IO_Base check with TioBaseSpecified still
			// false.
			SerializerHelper.ExpectIf(reader, !TdcBaseSpecified, XmlNodeType.Attribute, "T_DC_Base");
			SerializerHelper.ExpectIf(reader, !TdcMinSpecified, XmlNodeType.Attribute, "T_DC_Min");
			SerializerHelper.ExpectIf(reader, !TdcMaxSpecified, XmlNodeType.Attribute, "T_DC_Max");
			SerializerHelper.ExpectIf(reader, !TioBaseSpecified, XmlNodeType.Attribute, "T_IO_Base");
			SerializerHelper.ExpectIf(reader, !TioInputMinSpecified, XmlNodeType.Attribute, "T_IO_InputMin");
			SerializerHelper.ExpectIf(reader, !TioOutputMinSpecified, XmlNodeType.Attribute, "T_IO_OutputMin");

			if (empty) return;
			// Read from the last attribute moves into the element's content; the first EndElement
			// met is this element's own end tag.
			while (reader.Read()) {
				switch(reader.NodeType) {
				case XmlNodeType.EndElement:
					return;
				case XmlNodeType.Element:
					// ReSharper disable once UnusedVariable
					var tag = reader.LocalName;
					SerializerHelper.UnexpectedElement(reader);
					break;
				case XmlNodeType.Comment:
				case XmlNodeType.Whitespace:
					break;
				default:
					SerializerHelper.UnexpectedNodeType(reader);
					break;
				}
			}
		}
	    
		public bool  IsochroneModeRequired { get; set; }
		public bool  IsochroneModeRequiredSpecified { get; set; }
		public uint  TdcBase { get; set; }
		public bool  TdcBaseSpecified { get; set; }
		public uint  TdcMax { get; set; }
		public bool  TdcMaxSpecified { get; set; }
		public uint  TdcMin { get; set; }
		public bool  TdcMinSpecified { get; set; }
		public uint  TioBase { get; set; }
		public bool  TioBaseSpecified { get; set; }
		public uint  TioInputMin { get; set; }
		public bool  TioInputMinSpecified { get; set; }
		public uint  TioOutputMin { get; set; }
		public bool  TioOutputMinSpecified { get; set; }
	}

	// ReSharper restore InconsistentNaming
#pragma warning restore 1591
}
