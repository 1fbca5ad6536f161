/*
 * Reads and writes a Variable element that describes a named, typed value by its bit size and bit
 * offset. ReadXml allows only namespace declarations as attributes and takes children in any
 * order. It skips comments and whitespace and reports anything else through SerializerHelper.
 * BitSize and BitOffs are required, while Name, Comment and DataType are optional. WriteXml writes
 * all five children in a fixed order, with Comment as CDATA.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    using BelneVel.Dtms.Common;
    using System.Xml;

    internal class Variable : IXmlReadable, IXmlWritable
    {
        public string Name { get; set; }

        public string Comment { get; set; }

        public string DataType { get; set; }

        public ushort BitSize { get; set; }

        public uint BitOffset { get; set; }

        public void ReadXml(XmlReader reader)
        {
            // Captured before MoveToAttribute moves the reader off the element node, after which
            // IsEmptyElement would no longer describe the element.
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                if (!((reader.Name == "xmlns") || (reader.Prefix == "xmlns")))
                {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            // Only the numeric children are tracked, because only they are checked after the loop.
            // Name, Comment and DataType are not reset, so a missing one keeps the value the
            // object already had.
            bool bitSizeSpecified = false;
            bool bitOffsetSpecified = false;
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                        {
                            string localName = reader.LocalName;
                            if (localName == "Name")
                            {
                                Name = reader.ReadElementContentAsString();
                                continue;
                            }
                            if (localName == "Comment")
                            {
                                Comment = reader.ReadElementContentAsString();
                                continue;
                            }
                            if (localName == "DataType")
                            {
                                DataType = reader.ReadElementContentAsString();
                                continue;
                            }
                            if (localName == "BitSize")
                            {
                                BitSize = SerializerHelper.ReadElementContentAsUShort(reader);
                                bitSizeSpecified = true;
                                continue;
                            }
                            // The element name is BitOffs rather than the property name; WriteXml
                            // uses the same element name, so reading and writing match.
                            if (localName == "BitOffs")
                            {
                                BitOffset = SerializerHelper.ReadElementContentAsUInt(reader);
                                bitOffsetSpecified = true;
                                continue;
                            }
                            SerializerHelper.UnexpectedElement(reader);
                            continue;
                        }
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                        {
                            continue;
                        }
                    }
                    SerializerHelper.UnexpectedNodeType(reader);
                }
            }
            // Checked only after all children have been read, so the position of BitSize and
            // BitOffs in the input does not matter.
            if (!bitSizeSpecified)
            {
                SerializerHelper.ExpectElement("BitSize");
            }
            if (!bitOffsetSpecified)
            {
                SerializerHelper.ExpectElement("BitOffs");
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Variable");
            SerializerHelper.WriteElement(writer, "Name", Name);
            // Comment goes out as CDATA, and ReadXml reads it with ReadElementContentAsString,
            // which returns CDATA content as text, so the comment text survives a round trip.
            SerializerHelper.WriteElementCData(writer, "Comment", Comment);
            SerializerHelper.WriteElement(writer, "DataType", DataType);
            SerializerHelper.WriteElement(writer, "BitSize", BitSize);
            SerializerHelper.WriteElement(writer, "BitOffs", BitOffset);
            writer.WriteEndElement();
        }
    }
}
