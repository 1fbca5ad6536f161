namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema
{
    using System;
    using System.Globalization;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    
    
    public partial class AlarmCR : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        #region Serialization
        
        public XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "AlarmCR", "x-schema:FDTProfinetIOParameterSchema.xml");
            bool empty = reader.IsEmptyElement;
            
            bool gotalarmCRType = false;
            bool gotalarmCRProperties = false;
            bool gotrtaTimeoutFactor = false;
            bool gotrtaRetries = false;
            bool gotlocalAlarmReference = false;
            bool gotmaxAlarmDataLength = false;
            
            for (int i = reader.AttributeCount - 1; 0 <= i; i--)
            {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name))
                {
                    case "xmlns":
                    {
                        continue;
                    }
                    case "alarmCRType":
                    {
                        this.alarmCRType = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        gotalarmCRType = true;
                        break;
                    }
                    case "alarmCRProperties":
                    {
                        this.alarmCRProperties = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        gotalarmCRProperties = true;
                        break;
                    }
                    case "rtaTimeoutFactor":
                    {
                        this.rtaTimeoutFactor = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        gotrtaTimeoutFactor = true;
                        break;
                    }
                    case "rtaRetries":
                    {
                        this.rtaRetries = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        gotrtaRetries = true;
                        break;
                    }
                    case "localAlarmReference":
                    {
                        this.localAlarmReference = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        gotlocalAlarmReference = true;
                        break;
                    }
                    case "maxAlarmDataLength":
                    {
                        this.maxAlarmDataLength = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        gotmaxAlarmDataLength = true;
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
            
            SerializerHelper.ExpectAttribute(!(gotalarmCRType), "alarmCRType");
            SerializerHelper.ExpectAttribute(!(gotalarmCRProperties), "alarmCRProperties");
            SerializerHelper.ExpectAttribute(!(gotrtaTimeoutFactor), "rtaTimeoutFactor");
            SerializerHelper.ExpectAttribute(!(gotrtaRetries), "rtaRetries");
            SerializerHelper.ExpectAttribute(!(gotlocalAlarmReference), "localAlarmReference");
            SerializerHelper.ExpectAttribute(!(gotmaxAlarmDataLength), "maxAlarmDataLength");
            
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
            writer.WriteStartElement("AlarmCR", "x-schema:FDTProfinetIOParameterSchema.xml");
            
            writer.WriteAttributeString("alarmCRType", null, System.Xml.XmlConvert.ToString(this.alarmCRType));
            
            writer.WriteAttributeString("alarmCRProperties", null, System.Xml.XmlConvert.ToString(this.alarmCRProperties));
            
            writer.WriteAttributeString("rtaTimeoutFactor", null, System.Xml.XmlConvert.ToString(this.rtaTimeoutFactor));
            
            writer.WriteAttributeString("rtaRetries", null, System.Xml.XmlConvert.ToString(this.rtaRetries));
            
            writer.WriteAttributeString("localAlarmReference", null, System.Xml.XmlConvert.ToString(this.localAlarmReference));
            
            writer.WriteAttributeString("maxAlarmDataLength", null, System.Xml.XmlConvert.ToString(this.maxAlarmDataLength));
            writer.WriteEndElement();
        }
        
        #endregion
    }
}
