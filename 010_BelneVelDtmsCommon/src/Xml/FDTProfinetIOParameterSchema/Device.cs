namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    
    
    public partial class Device : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        #region Serialization
        
        public XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Device", "x-schema:FDTProfinetIOParameterSchema.xml");
            bool empty = reader.IsEmptyElement;
            
            for (int i = reader.AttributeCount - 1; 0 <= i; i--)
            {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name))
                {
                    case "xmlns":
                    {
                        continue;
                    }
                    case "multipleInterfaceSupported":
                    {
                        this.multipleInterfaceSupported = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        break;
                    }
                    case "startupMode":
                    {
                        this.startupMode = EnumerationHelper.ParsestartupMode(string.Intern(reader.Value));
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
            
            List<AR> ars = new List<AR>();
            
            if(!empty)
            {
                bool endOfElement = false;
                while(!endOfElement && reader.Read())
                {
                    switch(reader.NodeType)
                    {
                        case XmlNodeType.Element:
                        {
                            switch(reader.LocalName)
                            {
                                case "Identification":
                                {
                                    this.Identification = new Identification();
                                    this.Identification.ReadXml(reader);
                                    break;
                                }
                                case "AR":
                                {
                                    SerializerHelper.ReadNew(ars, reader);
                                    break;
                                }
                                case "TimingProperties":
                                {
                                    this.TimingProperties = new TimingProperties();
                                    this.TimingProperties.ReadXml(reader);
                                    break;
                                }
                                default:
                                {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case XmlNodeType.EndElement:
                        {
                            endOfElement = true;
                            break;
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
            
            SerializerHelper.ExpectElement(this.Identification == null, "Identification");
            this.AR = ars.ToArray();
        }
        
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Device", "x-schema:FDTProfinetIOParameterSchema.xml");
            
            writer.WriteAttributeString("multipleInterfaceSupported", null, SerializerHelper.ToString(this.multipleInterfaceSupported));
            
            writer.WriteAttributeString("startupMode", null, EnumerationHelper.ToString(this.startupMode));
            this.Identification?.WriteXml(writer);
            
            SerializerHelper.WriteXml(this.AR, writer, null, null);
            this.TimingProperties?.WriteXml(writer);
            writer.WriteEndElement();
        }
        
        #endregion
    }
}
