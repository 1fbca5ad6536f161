/*
 * Maps the ScanIdentifications element, the container of a CIP scan result. It carries the bus
 * category GUID and the result state as required attributes and holds the ScanIdentification
 * entries as children. ReadXml parses both attributes, has their absence checked once the
 * attribute loop ends, and gathers the children into a list that becomes the array. WriteXml
 * writes the element with the cipscanident prefix, then both attributes, then the array through
 * SerializerHelper.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System;
using System.Collections.Generic;

namespace BelneVel.Dtms.Common.Xml.FDTCIPScanIdentSchema
{
    [Serializable, GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class ScanIdentifications : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        /// <summary>
        /// Read from the attribute written as fdt:busCategory. WriteXml writes it even when it was
        /// never set, since the attribute is not optional.
        /// </summary>
        public System.Guid fdt_busCategory { get; set; }

        public resultState resultState { get; set; }

        public ScanIdentification[] ScanIdentification { get; set; }

        public XmlSchema GetSchema() => 
            null;

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ScanIdentifications", "x-schema:FDTCIPScanIdentSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            // hasBusCategory and hasResultState record whether busCategory and resultState were seen. Unlike
            // optional attributes, their absence is reported after the attribute loop.
            bool hasBusCategory = false;
            bool hasResultState = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                string attributeName = string.Intern(reader.Name);
                if (attributeName != null)
                {
                    if (!(attributeName == "xmlns"))
                    {
                        if (attributeName == "fdt:busCategory")
                        {
                            // new Guid accepts text such as 32 hex digits with hyphens, optionally
                            // in braces, and throws FormatException for other text. The name is
                            // matched as fdt:busCategory, so only that literal prefix is
                            // recognized.
                            this.fdt_busCategory = new Guid(string.Intern(reader.Value));
                            hasBusCategory = true;
                            continue;
                        }
                        if (attributeName == "resultState")
                        {
                            this.resultState = BelneVel.Dtms.Common.Xml.FDTCIPScanIdentSchema.EnumerationHelper.ParseresultState(string.Intern(reader.Value));
                            hasResultState = true;
                            continue;
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
                if (!(reader.Prefix == "xmlns"))
                {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            SerializerHelper.ExpectAttribute(!hasBusCategory, "busCategory");
            SerializerHelper.ExpectAttribute(!hasResultState, "resultState");
            // Built whatever form the element has, so ScanIdentification is an empty array rather
            // than null after reading an element with no entries.
            List<ScanIdentification> scanIdentifications = new List<ScanIdentification>();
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
                            if (reader.LocalName != "ScanIdentification")
                            {
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                            // Entries are appended in document order, and only the local name is
                            // compared here.
                            SerializerHelper.ReadNew<ScanIdentification>(scanIdentifications, reader);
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
            this.ScanIdentification = scanIdentifications.ToArray();
        }

        public void WriteXml(XmlWriter writer)
        {
            // The explicit prefix cipscanident matches the declaration written on the FDT root by
            // FDTCIPScanIdentRoot.
            writer.WriteStartElement("cipscanident", "ScanIdentifications", "x-schema:FDTCIPScanIdentSchema.xml");
            // Guid.ToString() uses the 32-digit hyphenated form without braces, so a value read
            // with braces is written back without them.
            writer.WriteAttributeString("busCategory", "x-schema:FDTDataTypesSchema.xml", this.fdt_busCategory.ToString());
            writer.WriteAttributeString("resultState", null, BelneVel.Dtms.Common.Xml.FDTCIPScanIdentSchema.EnumerationHelper.ToString(this.resultState));
            SerializerHelper.WriteXml<BelneVel.Dtms.Common.Xml.FDTCIPScanIdentSchema.ScanIdentification>(this.ScanIdentification, writer, null, null);
            writer.WriteEndElement();
        }
    }
}
