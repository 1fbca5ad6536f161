using System;
using System.Resources;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.CodeDom.Compiler;

namespace BelneVel.Dtms.Common.Xml.FDTInterbusDeviceTypeIdentSchema
{
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [SerializableAttribute()]
    public class DeviceIdentifications : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public Guid fdt_busCategory {get;set;}
        public DeviceIdentification_IBS[] DeviceIdentification_IBS {get;set;}
        public DeviceIdentification_IBS_PCP[] DeviceIdentification_IBS_PCP {get;set;}
        public DeviceIdentification_IBS_BASE_PROFILE[] DeviceIdentification_IBS_BASE_PROFILE {get;set;}

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {            
            SerializerHelper.Expect(reader, XmlNodeType.Element, "DeviceIdentifications", "x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool areFdt_busCategoryRead = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {            
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "fdt:busCategory":
                        this.fdt_busCategory = new Guid(string.Intern(reader.Value));
                        areFdt_busCategoryRead = true;
                        continue;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        continue;
                }
            }

            SerializerHelper.ExpectAttribute(!areFdt_busCategoryRead, "busCategory");
            List<DeviceIdentification_IBS> _DeviceIdentification_IBS_list = new List<DeviceIdentification_IBS>();
            List<DeviceIdentification_IBS_PCP> _DeviceIdentification_IBS_PCP_list = new List<DeviceIdentification_IBS_PCP>();
            List<DeviceIdentification_IBS_BASE_PROFILE> _DeviceIdentification_IBS_BASE_PROFILE_list = new List<DeviceIdentification_IBS_BASE_PROFILE>();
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
                                case "DeviceIdentification_IBS":
                                    SerializerHelper.ReadNew(_DeviceIdentification_IBS_list, reader);
                                    break;
                                case "DeviceIdentification_IBS_PCP":
                                    SerializerHelper.ReadNew(_DeviceIdentification_IBS_PCP_list, reader);
                                    break;
                                case "DeviceIdentification_IBS_BASE_PROFILE":
                                    SerializerHelper.ReadNew(_DeviceIdentification_IBS_BASE_PROFILE_list, reader);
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
            this.DeviceIdentification_IBS = _DeviceIdentification_IBS_list.ToArray();
            this.DeviceIdentification_IBS_PCP = _DeviceIdentification_IBS_PCP_list.ToArray();
            this.DeviceIdentification_IBS_BASE_PROFILE = _DeviceIdentification_IBS_BASE_PROFILE_list.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("DeviceIdentifications", "x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            writer.WriteAttributeString("busCategory", "x-schema:FDTDataTypesSchema.xml", this.fdt_busCategory.ToString());
            SerializerHelper.WriteXml(this.DeviceIdentification_IBS, writer);
            SerializerHelper.WriteXml(this.DeviceIdentification_IBS_PCP, writer);
            SerializerHelper.WriteXml(this.DeviceIdentification_IBS_BASE_PROFILE, writer);
            writer.WriteEndElement();
        }
    }
}
