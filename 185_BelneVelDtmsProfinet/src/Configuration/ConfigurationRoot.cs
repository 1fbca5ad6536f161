using System.Xml;

using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Configuration
{
    /// <summary>
    /// Tool settings read from a configuration element; it accepts only namespace declarations as
    /// attributes.
    /// </summary>
    internal class ConfigurationRoot : IXmlReadable
    {
        public int MaxSupportedDevices { get; set; }

        /// <summary>
        /// Reads the specified XML structure.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <exception cref="UnexpectedAttributeException">The serializer encountered an unexpected attribute.</exception>
        /// <exception cref="UnexpectedElementException">The serializer encountered an unexpected element.</exception>
        /// <exception cref="UnexpectedNodeTypeException">The serializer encountered an unexpected node type.</exception>
        /// <exception cref="XmlException">The current node is not a XML element node type. -or- An error occurred parsing the element.</exception>
        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"configuration", string.Empty);

            for (var i = reader.AttributeCount - 1; 0 <= i; i--)
            {
                reader.MoveToAttribute(i);
                if (reader.Name == @"xmlns" || reader.Prefix == @"xmlns")
                {
                    continue;
                }

                SerializerHelper.UnexpectedAttribute(reader);
            }

            if (reader.IsEmptyElement)
            {
                return;
            }

            // Reads to the end of the input rather than stopping at the closing element, so
            // nothing may follow this element in the same reader.
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        {
                            if (reader.LocalName == @"MaxSupportedDevices")
                            {
                                // A missing or non-numeric value attribute falls back to 64
                                // devices.
                                this.MaxSupportedDevices = int.TryParse(reader.GetAttribute(@"value"), out var output) ? output : 64;
                                // Continue skips the switch break and resumes reading at the next
                                // node; the value is taken from the attribute only.
                                continue;
                            }

                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        }

                    case XmlNodeType.Comment:
                    case XmlNodeType.Whitespace:
                    case XmlNodeType.EndElement:
                        break;

                    default:
                        SerializerHelper.UnexpectedNodeType(reader);
                        break;
                }
            }
        }
    }
}
