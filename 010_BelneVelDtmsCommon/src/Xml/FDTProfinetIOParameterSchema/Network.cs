namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema
{
    using BelneVel.Dtms.Common.Helpers;
    using System;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    
    
    public partial class Network : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        #region Serialization
        
        public XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Network", "x-schema:FDTProfinetIOParameterSchema.xml");
            bool empty = reader.IsEmptyElement;
            
            bool gotdynIpAddress = false;
            bool gotextAddrSupported = false;
            
            for (int i = reader.AttributeCount - 1; 0 <= i; i--)
            {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name))
                {
                    case "xmlns":
                    {
                        continue;
                    }
                    case "displayNameOfStation":
                    {
                        this.displayNameOfStation = string.Intern(reader.Value);
                        break;
                    }
                    case "nameOfStation":
                    {
                        this.nameOfStation = string.Intern(reader.Value);
                        break;
                    }
                    case "dynIpAddress":
                    {
                        this.dynIpAddress = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        gotdynIpAddress = true;
                        break;
                    }
                    case "ipAddress":
                    {
                        this.ipAddress = string.Intern(reader.Value);
                        break;
                    }
                    case "ipSubnetMask":
                    {
                        this.ipSubnetMask = string.Intern(reader.Value);
                        break;
                    }
                    case "ipDefaultGateway":
                    {
                        this.ipDefaultGateway = string.Intern(reader.Value);
                        break;
                    }
                    case "extAddrSupported":
                    {
                        this.extAddrSupported = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        gotextAddrSupported = true;
                        break;
                    }
                    case "macAddress":
                    {
                        this.macAddress = string.Intern(reader.Value);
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
            
            SerializerHelper.ExpectAttribute(this.nameOfStation == null, "nameOfStation");
            SerializerHelper.ExpectAttribute(!(gotdynIpAddress), "dynIpAddress");
            SerializerHelper.ExpectAttribute(this.ipAddress == null, "ipAddress");
            SerializerHelper.ExpectAttribute(this.ipSubnetMask == null, "ipSubnetMask");
            SerializerHelper.ExpectAttribute(this.ipDefaultGateway == null, "ipDefaultGateway");
            SerializerHelper.ExpectAttribute(!(gotextAddrSupported), "extAddrSupported");
            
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
            writer.WriteStartElement("Network", "x-schema:FDTProfinetIOParameterSchema.xml");
            
            writer.WriteAttributeString("displayNameOfStation", null, this.displayNameOfStation);
            
            writer.WriteAttributeString("nameOfStation", null, this.nameOfStation);
            
            writer.WriteAttributeString("dynIpAddress", null, SerializerHelper.ToString(this.dynIpAddress));
            
            writer.WriteAttributeString("ipAddress", null, this.ipAddress);
            
            writer.WriteAttributeString("ipSubnetMask", null, this.ipSubnetMask);
            
            writer.WriteAttributeString("ipDefaultGateway", null, this.ipDefaultGateway);
            
            writer.WriteAttributeString("extAddrSupported", null, SerializerHelper.ToString(this.extAddrSupported));
            if(this.macAddress != null)
            {
                writer.WriteAttributeString("macAddress", null, this.macAddress);
            }
            writer.WriteEndElement();
        }
        
        #endregion
    }
}
