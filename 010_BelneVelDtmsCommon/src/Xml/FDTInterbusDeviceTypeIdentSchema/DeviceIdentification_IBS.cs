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
    public class DeviceIdentification_IBS : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.idDTMSupportLevel ibsident_idDTMSupportLevel {get;set;}
        public IdBusProtocol IdBusProtocol {get;set;}
        public TypeIDIBS TypeIDIBS {get;set;}
        public ManufacturerSpecificExtension ManufacturerSpecificExtension {get;set;}

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {            
            SerializerHelper.Expect(reader, XmlNodeType.Element, "DeviceIdentification_IBS", "x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool areIbsident_idDTMSupportLevelRead = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {            
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "ibsident:idDTMSupportLevel":
                        this.ibsident_idDTMSupportLevel = BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.EnumerationHelper.ParseidDTMSupportLevel(string.Intern(reader.Value));
                        areIbsident_idDTMSupportLevelRead = true;
                        continue;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        continue;
                }
            }

            SerializerHelper.ExpectAttribute(!areIbsident_idDTMSupportLevelRead, "idDTMSupportLevel");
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
                                case "IdBusProtocol":
                                    this.IdBusProtocol = new IdBusProtocol();
                                    this.IdBusProtocol.ReadXml(reader);
                                    break;
                                case "TypeIDIBS":
                                    this.TypeIDIBS = new TypeIDIBS();
                                    this.TypeIDIBS.ReadXml(reader);
                                    break;
                                case "ManufacturerSpecificExtension":
                                    this.ManufacturerSpecificExtension = new ManufacturerSpecificExtension();
                                    this.ManufacturerSpecificExtension.ReadXml(reader);
                                    break;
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
            SerializerHelper.ExpectElement(this.IdBusProtocol == null, "IdBusProtocol");
            SerializerHelper.ExpectElement(this.TypeIDIBS == null, "TypeIDIBS");
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("DeviceIdentification_IBS", "x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            writer.WriteAttributeString("idDTMSupportLevel", "x-schema:FDTInterbusIdentSchema.xml", BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.EnumerationHelper.ToString(this.ibsident_idDTMSupportLevel));
            if (this.IdBusProtocol != null)
            {
                this.IdBusProtocol.WriteXml(writer);
            }
            if (this.TypeIDIBS != null)
            {
                this.TypeIDIBS.WriteXml(writer);
            }
            if (this.ManufacturerSpecificExtension != null)
            {
                this.ManufacturerSpecificExtension.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
