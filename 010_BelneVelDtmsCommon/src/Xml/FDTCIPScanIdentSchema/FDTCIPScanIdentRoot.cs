/*
 * Represents the FDT root element of a CIP scan identification document and is the entry point for
 * it. Parse, Load, Save and ToString hand the object to SerializerHelper, which drives ReadXml and
 * WriteXml. ReadXml expects FDT without a namespace, accepts only namespace declarations as
 * attributes and requires a ScanIdentifications child, which it reads by passing the reader on.
 * WriteXml declares the schema prefixes on the root before writing the child. This lets the nested
 * classes' namespaced attributes get the prefixes their own ReadXml methods compare against.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System;

namespace BelneVel.Dtms.Common.Xml.FDTCIPScanIdentSchema
{
    [Serializable, GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class FDTCIPScanIdentRoot : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public ScanIdentifications ScanIdentifications { get; set; }

        public static FDTCIPScanIdentRoot Parse(string value) => 
            SerializerHelper.Parse<FDTCIPScanIdentRoot>(value);

        public static FDTCIPScanIdentRoot Load(string filename) => 
            SerializerHelper.LoadFromFile<FDTCIPScanIdentRoot>(filename);

        public void Save(string filename)
        {
            SerializerHelper.WriteToFile(this, filename);
        }

        public override string ToString() => 
            SerializerHelper.ToString((IXmlSerializable)this);

        public XmlSchema GetSchema() => 
            null;

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "FDT");
            bool isEmptyElement = reader.IsEmptyElement;
            // Every attribute other than xmlns and xmlns-prefixed declarations is reported, since
            // the root defines no attributes of its own.
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                string strA = string.Intern(reader.Name);
                if (!(strA == "xmlns") && !(reader.Prefix == "xmlns"))
                {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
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
                            if (reader.LocalName != "ScanIdentifications")
                            {
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                            // A fresh instance reads the child from its start tag. If
                            // ScanIdentifications appears twice, the later one replaces the
                            // earlier.
                            this.ScanIdentifications = new ScanIdentifications();
                            this.ScanIdentifications.ReadXml(reader);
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
            // Receives true when no ScanIdentifications child was found, which includes an empty
            // <FDT/>.
            SerializerHelper.ExpectElement(this.ScanIdentifications == null, "ScanIdentifications");
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("FDT");
            // These declarations come before any child content, as XmlWriter requires. The fdt
            // prefix, for example, is what lets busCategory come out as fdt:busCategory, the name
            // ScanIdentifications.ReadXml matches.
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "cipident", null, "x-schema:FDTCIPIdentSchema.xml");
            writer.WriteAttributeString("xmlns", "cip", null, "x-schema:DTMCIPDataTypeSchema.xml");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            writer.WriteAttributeString("xmlns", "cipscanident", null, "x-schema:FDTCIPScanIdentSchema.xml");
            if (this.ScanIdentifications != null)
            {
                this.ScanIdentifications.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
