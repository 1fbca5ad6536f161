using System;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema
{
    [Serializable()]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class StaticValue : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string nodeId { get; set; }

        public decimal staticValue { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "StaticValue", "x-schema:FDTDataTypesSchema.xml");
            bool isEmptyName = reader.IsEmptyElement;
            bool hasStaticValue = false;
            for(int attributeCounterName = reader.AttributeCount - 1; attributeCounterName >= 0; attributeCounterName--)
            {
                reader.MoveToAttribute(attributeCounterName);
                switch (String.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "nodeId":
                        this.nodeId = String.Intern(reader.Value);
                        break;
                    case "staticValue":
                        this.staticValue = decimal.Parse(String.Intern(reader.Value), CultureInfo.InvariantCulture);
                        hasStaticValue = true;
                        break;
                    default:
                        if(reader.Prefix != "xmlns") { SerializerHelper.UnexpectedAttribute(reader); }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!hasStaticValue, "staticValue");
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
                            SerializerHelper.UnexpectedElement(reader);
                            break;

                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default: SerializerHelper.UnexpectedNodeType(reader); break;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("StaticValue", "x-schema:FDTDataTypesSchema.xml");
            if(nodeId != null)
            {
                writer.WriteAttributeString("nodeId", null, nodeId);
            }
            writer.WriteAttributeString("staticValue", null, this.staticValue.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
    }
}
