/*
 * Maps a Scaling element of the parameter schema to an object and back. ReadXml fills the
 * properties from the element's attributes, and WriteXml writes them out again. The offset, base,
 * multiplier and div attributes are required, and ReadXml checks for them after its attribute
 * loop; nodeId and precision are optional. No child elements are accepted, and only comments and
 * whitespace may appear inside the element. Numbers are parsed and formatted with the invariant
 * culture, so the text does not depend on the machine's locale.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System;
using System.Globalization;

namespace BelneVel.Dtms.Common.Xml.FDTCIPDTMParameterSchema
{
    [Serializable, GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class Scaling : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string fdt_nodeId { get; set; }

        /// <summary>
        /// Signed 16-bit, so the attribute text must lie in -32768..32767. For example, "-5" reads
        /// as -5, while "40000" makes short.Parse throw an OverflowException.
        /// </summary>
        public short offset { get; set; }

        /// <summary>
        /// Held in base_1 but read and written as the attribute "base". Like multiplier, div and
        /// precision, it is unsigned 16-bit, so a negative text or one above 65535 makes
        /// ushort.Parse throw.
        /// </summary>
        public ushort base_1 { get; set; }

        public ushort multiplier { get; set; }

        public ushort div { get; set; }

        public ushort precision { get; set; }

        /// <summary>
        /// Set by ReadXml when a precision attribute is present, and checked by WriteXml. A caller
        /// that assigns precision must also set this to true, or the value is not written.
        /// </summary>
        public bool precisionSpecified { get; set; }

        public XmlSchema GetSchema() => 
            null;

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Scaling", "x-schema:FDTCIPDTMParameterSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            // hasOffset through hasDiv track the four required attributes. Each missing one is reported
            // after all attributes have been read.
            bool hasOffset = false;
            bool hasBase = false;
            bool hasMultiplier = false;
            bool hasDiv = false;
            // Walks the attributes by index, from last to first. Names are compared as qualified
            // names, so nodeId is recognized only when written with the literal prefix fdt.
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "offset":
                        this.offset = short.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        hasOffset = true;
                        continue;
                    case "base":
                        this.base_1 = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        hasBase = true;
                        continue;
                    case "multiplier":
                        this.multiplier = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        hasMultiplier = true;
                        continue;
                    case "div":
                        this.div = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        hasDiv = true;
                        continue;
                    case "precision":
                        this.precision = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        this.precisionSpecified = true;
                        continue;
                }
                // An attribute that matched no case lands here. Namespace declarations such as
                // xmlns:fdt carry the prefix xmlns and are let through; any other name goes to
                // UnexpectedAttribute.
                if (!(reader.Prefix == "xmlns"))
                {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            // Each ExpectAttribute call receives true when its attribute was not seen.
            SerializerHelper.ExpectAttribute(!hasOffset, "offset");
            SerializerHelper.ExpectAttribute(!hasBase, "base");
            SerializerHelper.ExpectAttribute(!hasMultiplier, "multiplier");
            SerializerHelper.ExpectAttribute(!hasDiv, "div");
            // An element written as <Scaling ... /> has no content and no end tag, so the reader
            // is not advanced. Otherwise nodes are read up to the first end tag, which is this
            // element's own because child elements are never read into.
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;
                    if (nodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (nodeType)
                    {
                        case XmlNodeType.Element:
                            string localName = reader.LocalName;
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case XmlNodeType.Comment:
                            continue;
                        case XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Scaling", "x-schema:FDTCIPDTMParameterSchema.xml");
            if (this.fdt_nodeId != null)
            {
                // Written by namespace URI rather than with a fixed prefix, so the XmlWriter takes
                // the prefix from a declaration in scope. ReadXml only recognizes the attribute
                // again if that prefix is fdt.
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            // The four required attributes are always written, so a Scaling that was never filled
            // writes 0 for each of them.
            writer.WriteAttributeString("offset", null, this.offset.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("base", null, this.base_1.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("multiplier", null, this.multiplier.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("div", null, this.div.ToString(CultureInfo.InvariantCulture));
            if (this.precisionSpecified)
            {
                writer.WriteAttributeString("precision", null, this.precision.ToString(CultureInfo.InvariantCulture));
            }
            writer.WriteEndElement();
        }
    }
}
