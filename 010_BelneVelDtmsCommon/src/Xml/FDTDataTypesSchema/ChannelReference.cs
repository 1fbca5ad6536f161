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
    public class ChannelReference : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string nodeId { get; set; }

        public string idref { get; set; }

        public ChannelInformation ChannelInformation { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ChannelReference", "x-schema:FDTDataTypesSchema.xml");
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
                    case "idref":
                        this.idref = String.Intern(reader.Value);
                        break;
                    default:
                        if(reader.Prefix != "xmlns") { SerializerHelper.UnexpectedAttribute(reader); }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(idref == null, "idref");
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
                            if(reader.LocalName == "ChannelInformation")
                            {
                                this.ChannelInformation = new ChannelInformation();
                                this.ChannelInformation.ReadXml(reader);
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
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ChannelReference", "x-schema:FDTDataTypesSchema.xml");
            if(nodeId != null)
            {
                writer.WriteAttributeString("nodeId", null, nodeId);
            }
            writer.WriteAttributeString("idref", null, idref);
            if(this.ChannelInformation != null)
            {
                this.ChannelInformation.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
