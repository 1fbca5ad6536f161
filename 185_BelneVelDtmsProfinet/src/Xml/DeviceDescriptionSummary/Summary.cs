using System.Xml;

using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.DeviceDescriptionSummary
{
    /// <summary>
    /// Root of the device maker summary holding an optional Manufacturers list.
    /// </summary>
    internal class Summary : IXmlReadable, IXmlWritable
    {
        public Manufacturer[] Manufacturers { get; set; }

        /// <summary>
        /// Writes the specified XML structure.
        /// </summary>
        /// <param name="writer">XmlWriter.</param>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"Summary");

            // Sequence: Manufacturers
            SerializerHelper.WriteArray(writer, @"Manufacturers", this.Manufacturers);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the specified XML structure.
        /// </summary>
        /// <param name="reader">XmlReader.</param>
        /// <exception cref="XmlException">The current node is not a XML element node type. -or- An error occurred parsing the element.</exception>
        /// <exception cref="UnexpectedAttributeException">The serializer encountered an unexpected attribute.</exception>
        /// <exception cref="UnexpectedElementException">The serializer encountered an unexpected element.</exception>
        /// <exception cref="UnexpectedNodeTypeException">The serializer encountered an unexpected node type.</exception>
        /// <exception cref="MissingMinOccurenceException">The serializer expected one or more elements, but encountered none.</exception>
        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"Summary");
            // Captured before the attribute loop because moving to attributes changes what
            // IsEmptyElement reports.
            var isEmptyElement = reader.IsEmptyElement;

            for (var i = reader.AttributeCount - 1; 0 <= i; i--)
            {
                reader.MoveToAttribute(i);
                if (reader.Name == @"xmlns" || reader.Prefix == @"xmlns")
                {
                    continue;
                }

                SerializerHelper.UnexpectedAttribute(reader);
            }

            if (isEmptyElement)
            {
                return;
            }

            while (reader.Read() && reader.NodeType != XmlNodeType.EndElement)
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        {
                            if (reader.LocalName == @"Manufacturers")
                            {
                                // The array reader is given the element name of each item, so
                                // entries must be Manufacturer elements.
                                this.Manufacturers = SerializerHelper.ReadArray<Manufacturer>(reader, @"Manufacturer", null);
                                continue;
                            }

                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        }

                    case XmlNodeType.Comment:
                    case XmlNodeType.Whitespace:
                        break;

                    default:
                        SerializerHelper.UnexpectedNodeType(reader);
                        break;
                }
            }
        }
    }
}
