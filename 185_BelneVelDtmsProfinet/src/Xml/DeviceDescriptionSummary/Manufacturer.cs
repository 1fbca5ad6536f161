/*
 * Serializes a manufacturer entry as a Manufacturer element, with the data in its required
 * vendorID and name attributes. Reading walks the attributes, skips namespace declarations and
 * requires both attributes. It then accepts only comments and whitespace as content until the end
 * tag.
 */
using System.Xml;

using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.DeviceDescriptionSummary
{
    internal class Manufacturer : IXmlReadable, IXmlWritable
    {
        public ushort VendorID { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Writes the specified XML structure.
        /// </summary>
        /// <param name="writer">XmlWriter.</param>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"Manufacturer");
            // Required Attribute: vendorID
            SerializerHelper.WriteAttribute(writer, @"vendorID", this.VendorID);
            // Required Attribute: name
            SerializerHelper.WriteAttribute(writer, @"name", this.Name);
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
        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"Manufacturer");
            // Captured while the reader is still on the element, since IsEmptyElement only reports
            // on the element node and the attribute loop moves the reader away from it.
            var isEmptyElement = reader.IsEmptyElement;

            // VendorID is a ushort with no value that means absent, so a flag records whether the
            // attribute appeared.
            var isVendorId = false;
            // Reset so the null check below detects a missing name attribute, even when this
            // instance has been read before.
            this.Name = null;

            for (var i = reader.AttributeCount - 1; 0 <= i; i--)
            {
                reader.MoveToAttribute(i);

                // Matched by qualified name; inside the switch, continue moves to the next
                // attribute, while an unmatched name falls through to the prefix check.
                switch (reader.Name)
                {
                    case @"xmlns":
                        continue;
                    case @"vendorID":
                        isVendorId = true;
                        this.VendorID = SerializerHelper.ReadContentAsUShort(reader);
                        continue;
                    case @"name":
                        // Interned so that equal manufacturer names read from many entries share
                        // one string instance.
                        this.Name = string.Intern(reader.ReadContentAsString());
                        continue;
                }

                if (reader.Prefix == @"xmlns")
                {
                    continue;
                }

                SerializerHelper.UnexpectedAttribute(reader);
            }

            // A missing required attribute is passed to Expect under the name of the attribute
            // that was not found.
            if (isVendorId == false)
            {
                SerializerHelper.Expect(reader, XmlNodeType.Attribute, @"vendorID");
            }

            if (this.Name == null)
            {
                SerializerHelper.Expect(reader, XmlNodeType.Attribute, @"name");
            }

            if (isEmptyElement)
            {
                return;
            }

            // Stops at the first end tag, which for an element with no child elements is the
            // Manufacturer end tag.
            while (reader.Read() && reader.NodeType != XmlNodeType.EndElement)
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        {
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
