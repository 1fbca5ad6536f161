using System;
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
    public class LowerRange : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string nodeId { get; set; }

        public NumberData NumberData { get; set; }

        public StringData StringData { get; set; }

        public TimeData TimeData { get; set; }

        public ChannelReference ChannelReference { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "LowerRange", "x-schema:FDTDataTypesSchema.xml");
            bool isEmptyName = reader.IsEmptyElement;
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
                    default:
                        if(reader.Prefix != "xmlns") { SerializerHelper.UnexpectedAttribute(reader); }
                        break;
                }
            }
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
                            switch (reader.LocalName)
                            {
                                case "NumberData":
                                    this.NumberData = new NumberData();
                                    this.NumberData.ReadXml(reader);
                                    break;
                                case "StringData":
                                    this.StringData = new StringData();
                                    this.StringData.ReadXml(reader);
                                    break;
                                case "TimeData":
                                    this.TimeData = new TimeData();
                                    this.TimeData.ReadXml(reader);
                                    break;
                                case "ChannelReference":
                                    this.ChannelReference = new ChannelReference();
                                    this.ChannelReference.ReadXml(reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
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
            writer.WriteStartElement("LowerRange", "x-schema:FDTDataTypesSchema.xml");
            if(nodeId != null)
            {
                writer.WriteAttributeString("nodeId", null, nodeId);
            }
            if(this.NumberData != null)
            {
                this.NumberData.WriteXml(writer);
            }
            if(this.StringData != null)
            {
                this.StringData.WriteXml(writer);
            }
            if(this.TimeData != null)
            {
                this.TimeData.WriteXml(writer);
            }
            if(this.ChannelReference != null)
            {
                this.ChannelReference.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
