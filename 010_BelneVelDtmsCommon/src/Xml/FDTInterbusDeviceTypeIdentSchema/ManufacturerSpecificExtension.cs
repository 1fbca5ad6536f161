using System;
using System.Resources;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.CodeDom.Compiler;

namespace BelneVel.Dtms.Common.Xml.FDTInterbusDeviceTypeIdentSchema
{
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [SerializableAttribute()]
    public class ManufacturerSpecificExtension : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string ibsident_manufacturerSpecificExtension {get;set;}

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {            
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ManufacturerSpecificExtension", "x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {            
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "ibsident:manufacturerSpecificExtension":
                        this.ibsident_manufacturerSpecificExtension = string.Intern(reader.Value);
                        continue;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        continue;
                }
            }

            SerializerHelper.ExpectAttribute(this.ibsident_manufacturerSpecificExtension == null, "manufacturerSpecificExtension");
            if (!isEmpty)
            {            
                while (reader.Read())
                {                
                    XmlNodeType nt = reader.NodeType;
                    if (nt == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (nt)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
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

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("ManufacturerSpecificExtension", "x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            writer.WriteAttributeString("manufacturerSpecificExtension", "x-schema:FDTInterbusIdentSchema.xml", this.ibsident_manufacturerSpecificExtension);
            writer.WriteEndElement();
        }
    }
}
