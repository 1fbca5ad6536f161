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
    public class DeviceIdentification_IBS_PCP : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.idDTMSupportLevel ibsident_idDTMSupportLevel {get;set;}
        public IdBusProtocol IdBusProtocol {get;set;}
        public IdManufacturer IdManufacturer {get;set;}
        public IdTypeID IdTypeID {get;set;}
        public IdSoftwareRevision IdSoftwareRevision {get;set;}
        public IdentCode IdentCode {get;set;}
        public ProcessLength ProcessLength {get;set;}
        public ParamLength ParamLength {get;set;}
        public ManufacturerSpecificExtension ManufacturerSpecificExtension {get;set;}

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {            
            SerializerHelper.Expect(reader, XmlNodeType.Element, "DeviceIdentification_IBS_PCP", "x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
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
                                case "IdManufacturer":
                                    this.IdManufacturer = new IdManufacturer();
                                    this.IdManufacturer.ReadXml(reader);
                                    break;
                                case "IdTypeID":
                                    this.IdTypeID = new IdTypeID();
                                    this.IdTypeID.ReadXml(reader);
                                    break;
                                case "IdSoftwareRevision":
                                    this.IdSoftwareRevision = new IdSoftwareRevision();
                                    this.IdSoftwareRevision.ReadXml(reader);
                                    break;
                                case "IdentCode":
                                    this.IdentCode = new IdentCode();
                                    this.IdentCode.ReadXml(reader);
                                    break;
                                case "ProcessLength":
                                    this.ProcessLength = new ProcessLength();
                                    this.ProcessLength.ReadXml(reader);
                                    break;
                                case "ParamLength":
                                    this.ParamLength = new ParamLength();
                                    this.ParamLength.ReadXml(reader);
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
            SerializerHelper.ExpectElement(this.IdManufacturer == null, "IdManufacturer");
            SerializerHelper.ExpectElement(this.IdTypeID == null, "IdTypeID");
            SerializerHelper.ExpectElement(this.IdSoftwareRevision == null, "IdSoftwareRevision");
            SerializerHelper.ExpectElement(this.IdentCode == null, "IdentCode");
            SerializerHelper.ExpectElement(this.ProcessLength == null, "ProcessLength");
            SerializerHelper.ExpectElement(this.ParamLength == null, "ParamLength");
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("DeviceIdentification_IBS_PCP", "x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            writer.WriteAttributeString("idDTMSupportLevel", "x-schema:FDTInterbusIdentSchema.xml", BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.EnumerationHelper.ToString(this.ibsident_idDTMSupportLevel));
            if (this.IdBusProtocol != null)
            {
                this.IdBusProtocol.WriteXml(writer);
            }
            if (this.IdManufacturer != null)
            {
                this.IdManufacturer.WriteXml(writer);
            }
            if (this.IdTypeID != null)
            {
                this.IdTypeID.WriteXml(writer);
            }
            if (this.IdSoftwareRevision != null)
            {
                this.IdSoftwareRevision.WriteXml(writer);
            }
            if (this.IdentCode != null)
            {
                this.IdentCode.WriteXml(writer);
            }
            if (this.ProcessLength != null)
            {
                this.ProcessLength.WriteXml(writer);
            }
            if (this.ParamLength != null)
            {
                this.ParamLength.WriteXml(writer);
            }
            if (this.ManufacturerSpecificExtension != null)
            {
                this.ManufacturerSpecificExtension.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
