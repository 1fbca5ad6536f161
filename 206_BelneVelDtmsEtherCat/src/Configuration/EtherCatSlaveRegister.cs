/*
 * Reads one slave register definition (its address, byte length and comment) from the attributes
 * of an EtherCatSlaveRegister element that may hold no child elements.
 */
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Interfaces.Common;
using BelneVel.Dtms.Common.Interfaces.EtherCat;

namespace BelneVel.Dtms.EtherCat.Configuration
{
    internal class EtherCatSlaveRegister : IXmlReadable
    {
        #region IXmlReadable Members

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "EtherCatSlaveRegister");
            // Captured before the attribute loop, because IsEmptyElement is false while the reader
            // sits on an attribute.
            bool isEmptyElement = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                // A default xmlns attribute is skipped here; prefixed namespace declarations are
                // skipped in the default branch.
                switch (reader.Name)
                {
                    case "xmlns":
                        continue;

                    case "address":
                        // SerializerHelper parses address as a 16-bit unsigned value and
                        // byteLength as an 8-bit one; those helpers decide what happens to
                        // out-of-range text.
                        Address = SerializerHelper.ReadContentAsUShort(reader);
                        break;

                    case "comment":
                        Comment = reader.ReadContentAsString();
                        break;

                    case "byteLength":
                        ByteLength = SerializerHelper.ReadContentAsByte(reader);
                        break;

                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }

            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }

                    switch (reader.NodeType)
                    {
                        // Any child element is reported; only comments and whitespace may appear
                        // inside.
                        case System.Xml.XmlNodeType.Element:
                            string name = reader.LocalName;
                            SerializerHelper.UnexpectedElement(reader);
                            break;

                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;

                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Attributes that are left out keep their defaults: 0 for Address and ByteLength, null for
        /// Comment.
        /// </summary>
        public ushort Address { get; set; }

        public string Comment { get; set; }

        public byte ByteLength { get; set; }
    }
}
