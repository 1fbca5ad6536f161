/*
 * Reads a GSDML BitDataItem element into a bit offset and a text reference, both required
 * attributes, and reports any child element through SerializerHelper.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public class BitDataItem : ITextReference, IXmlReadable, IBitDataItem
    {
        #region ITextReference Members

        public string TextId { get; set; }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "BitDataItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            // Captured before the attribute loop, as IsEmptyElement is false while the reader sits
            // on an attribute.
            bool IsEmptyElement = reader.IsEmptyElement;
            // Read Attribut
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    case "xmlns": continue;
                    case "BitOffset":
                        BitOffset = reader.ReadContentAsUShort();
                        // BitOffsetSpecified serves as the presence check for BitOffset, since a
                        // ushort has no null and 0 cannot mark absence.
                        BitOffsetSpecified = true;
                        break;
                    case "TextId":
                        TextId = reader.ReadContentAsString().Intern();
                        break;
                    default:
                        // Prefixed namespace declarations are skipped; any other attribute goes to
                        // UnexpectedAttribute.
                        if (reader.Prefix.Intern() == "xmlns") continue;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                } // end switch
            } // end for
            // Presence is checked after all attributes are read, so the attribute order in the
            // element does not matter.
            SerializerHelper.ExpectIf(reader, !BitOffsetSpecified, XmlNodeType.Attribute, "BitOffset");
            SerializerHelper.ExpectIf(reader, TextId == null, XmlNodeType.Attribute, "TextId");
            if (!IsEmptyElement)
            {
                // No child elements belong here; whitespace and comments are skipped, and the
                // first end tag closes the element.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Whitespace) continue;
                    if (reader.NodeType == XmlNodeType.Comment) continue;
                    if (reader.NodeType == XmlNodeType.EndElement) break;
                    if (reader.NodeType != XmlNodeType.Element) { SerializerHelper.UnexpectedNodeType(reader); continue; }
                    reader.LocalName.Intern();
                    SerializerHelper.UnexpectedElement(reader);
                }
            } // end if
        }

        #endregion

        #region IBitDataItem Members

        public ushort BitOffset { get; set; }
        public bool BitOffsetSpecified { get; set; }



        #endregion
    }
}
