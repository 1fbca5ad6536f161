namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema
{
    using System;
    using System.Globalization;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
    
    
    public partial class Identification : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        #region Serialization
        
        public XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Identification", "x-schema:FDTProfinetIOParameterSchema.xml");
            bool empty = reader.IsEmptyElement;
            
            bool gotlocalIndex = false;
            bool gotfdt_deviceTypeId = false;
            bool gotfdt_manufacturerId = false;
            
            for (int i = reader.AttributeCount - 1; 0 <= i; i--)
            {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name))
                {
                    case "xmlns":
                    {
                        continue;
                    }
                    case "localIndex":
                    {
                        this.localIndex = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        gotlocalIndex = true;
                        break;
                    }
                    case "fdt:deviceTypeId":
                    {
                        this.fdt_deviceTypeId = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        gotfdt_deviceTypeId = true;
                        break;
                    }
                    case "fdt:manufacturerId":
                    {
                        this.fdt_manufacturerId = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        gotfdt_manufacturerId = true;
                        break;
                    }
                    case "infoText":
                    {
                        this.infoText = string.Intern(reader.Value);
                        break;
                    }
                    default:
                    {
                        if(reader.Prefix == "xmlns")
                        {
                            continue;      // Hack to address http://support.microsoft.com/kb/2673598
                        }
                        
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                    }
                }
            }
            
            SerializerHelper.ExpectAttribute(!(gotlocalIndex), "localIndex");
            SerializerHelper.ExpectAttribute(!(gotfdt_deviceTypeId), "deviceTypeId");
            SerializerHelper.ExpectAttribute(!(gotfdt_manufacturerId), "manufacturerId");
            
            if(empty)
            {
                return;
            }
            
            while(reader.Read())
            {
                switch(reader.NodeType)
                {
                    case XmlNodeType.Element:
                    {
                        string s = reader.LocalName;
                        
                        if(s == "VersionInformation")
                        {
                            this.fdt_VersionInformation = new VersionInformation();
                            this.fdt_VersionInformation.ReadXml(reader);
                            
                            break;
                        }
                        SerializerHelper.UnexpectedElement(reader);
                        break;
                    }
                    case XmlNodeType.EndElement:
                    {
                        return;
                    }
                    case XmlNodeType.Whitespace:
                    {
                        break;
                    }
                    case XmlNodeType.Comment:
                    {
                        break;
                    }
                    default:
                    {
                        SerializerHelper.UnexpectedNodeType(reader);
                        break;
                    }
                }
            }
        }
        
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Identification", "x-schema:FDTProfinetIOParameterSchema.xml");
            
            writer.WriteAttributeString("localIndex", null, System.Xml.XmlConvert.ToString(this.localIndex));
            
            writer.WriteAttributeString("deviceTypeId", "x-schema:FDTDataTypesSchema.xml", System.Xml.XmlConvert.ToString(this.fdt_deviceTypeId));
            
            writer.WriteAttributeString("manufacturerId", "x-schema:FDTDataTypesSchema.xml", System.Xml.XmlConvert.ToString(this.fdt_manufacturerId));
            if(this.infoText != null)
            {
                writer.WriteAttributeString("infoText", null, this.infoText);
            }
            this.fdt_VersionInformation?.WriteXml(writer);
            writer.WriteEndElement();
        }
        
        #endregion
    }
}
