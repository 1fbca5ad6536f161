using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema
{
    [Serializable()]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class Ranges : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public Ranges()
        {
            this.readAccess = true;
        }

        public bool readAccess { get; set; }

        public bool readAccessSpecified { get; set; }

        public bool writeAccess { get; set; }

        public bool writeAccessSpecified { get; set; }

        public string nodeId { get; set; }

        public Range[] Range { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Ranges", "x-schema:FDTDataTypesSchema.xml");
            bool isEmptyName = reader.IsEmptyElement;
            for(int attributeCounterName = reader.AttributeCount - 1; attributeCounterName >= 0; attributeCounterName--)
            {
                reader.MoveToAttribute(attributeCounterName);
                switch (String.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "readAccess":
                        this.readAccess = System.Xml.XmlConvert.ToBoolean(String.Intern(reader.Value));
                        this.readAccessSpecified = true;
                        break;
                    case "writeAccess":
                        this.writeAccess = System.Xml.XmlConvert.ToBoolean(String.Intern(reader.Value));
                        this.writeAccessSpecified = true;
                        break;
                    case "nodeId":
                        this.nodeId = String.Intern(reader.Value);
                        break;
                    default:
                        if(reader.Prefix != "xmlns") { SerializerHelper.UnexpectedAttribute(reader); }
                        break;
                }
            }
            List<Range> rangeList = new List<Range>();
            if(!isEmptyName)
            {
                while (reader.Read())
                {
                    if(reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            if(reader.LocalName == "Range")
                            {
                                SerializerHelper.ReadNew(rangeList, reader);
                            }
                            else
                            {
                                SerializerHelper.UnexpectedElement(reader);
                            }
                            break;

                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default: SerializerHelper.UnexpectedNodeType(reader); break;
                    }
                }
            }
            this.Range = rangeList.ToArray();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Ranges", "x-schema:FDTDataTypesSchema.xml");
            if(this.readAccessSpecified)
            {
                writer.WriteAttributeString("readAccess", null, SerializerHelper.ToString(this.readAccess));
            }
            if(this.writeAccessSpecified)
            {
                writer.WriteAttributeString("writeAccess", null, SerializerHelper.ToString(this.writeAccess));
            }
            if(nodeId != null)
            {
                writer.WriteAttributeString("nodeId", null, nodeId);
            }
            SerializerHelper.WriteXml(this.Range, writer);
            writer.WriteEndElement();
        }
    }
}
