namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    
    
    public partial class AR : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        #region Serialization
        
        public XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "AR", "x-schema:FDTProfinetIOParameterSchema.xml");
            bool empty = reader.IsEmptyElement;
            
            bool gotarType = false;
            bool gotarProperties = false;
            bool gotarUUID = false;
            
            for (int i = reader.AttributeCount - 1; 0 <= i; i--)
            {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name))
                {
                    case "xmlns":
                    {
                        continue;
                    }
                    case "arType":
                    {
                        this.arType = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        gotarType = true;
                        break;
                    }
                    case "arProperties":
                    {
                        this.arProperties = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        gotarProperties = true;
                        break;
                    }
                    case "arUUID":
                    {
                        System.Guid parser = new System.Guid(string.Intern(reader.Value));
                        this.arUUID = parser;
                        gotarUUID = true;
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
            
            SerializerHelper.ExpectAttribute(!(gotarType), "arType");
            SerializerHelper.ExpectAttribute(!(gotarProperties), "arProperties");
            SerializerHelper.ExpectAttribute(!(gotarUUID), "arUUID");
            
            List<Module> modules = new List<Module>();
            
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
                                case "ARFSUBlock":
                                {
                                    this.FastStartupBlock = new ARFSUBlock();
                                    this.FastStartupBlock.ReadXml(reader);
                                    fastStartupBlockSpecified = true;
                                    break;
                                }
                                case "AlarmCR":
                                {
                                    this.AlarmCR = new AlarmCR();
                                    this.AlarmCR.ReadXml(reader);
                                    break;
                                }
                                case "ModuleList":
                                {
                                    SerializerHelper.ReadList(modules, reader);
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
            
            SerializerHelper.ExpectElement(this.AlarmCR == null, "AlarmCR");
            this.ModuleList = modules;
        }
        
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("AR", "x-schema:FDTProfinetIOParameterSchema.xml");
            
            writer.WriteAttributeString("arType", null, System.Xml.XmlConvert.ToString(this.arType));
            
            writer.WriteAttributeString("arProperties", null, System.Xml.XmlConvert.ToString(this.arProperties));
            
            writer.WriteAttributeString("arUUID", null, this.arUUID.ToString());
            if(fastStartupBlockSpecified)
            {
                this.FastStartupBlock.WriteXml(writer);
            }
            this.AlarmCR?.WriteXml(writer);
            
            SerializerHelper.WriteXml(this.ModuleList, writer, "ModuleList", "x-schema:FDTProfinetIOParameterSchema.xml");
            writer.WriteEndElement();
        }
        
        #endregion
    }
}
