namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    
    
    public partial class TimingProperties : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        #region Serialization
        
        public XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "TimingProperties", "x-schema:FDTProfinetIOParameterSchema.xml");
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
            
            List<SendClockFactor> sendClockFactors = new List<SendClockFactor>();
            List<ReductionRatio> reductionRatios = new List<ReductionRatio>();
            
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
                                case "SendClockFactor":
                                {
                                    SerializerHelper.ReadNew(sendClockFactors, reader);
                                    break;
                                }
                                case "ReductionRatio":
                                {
                                    SerializerHelper.ReadNew(reductionRatios, reader);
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
            
            this.SendClockFactor = sendClockFactors;
            this.ReductionRatio = reductionRatios;
        }
        
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("TimingProperties", "x-schema:FDTProfinetIOParameterSchema.xml");
            
            SerializerHelper.WriteXml(this.SendClockFactor, writer, null, null);
            
            SerializerHelper.WriteXml(this.ReductionRatio, writer, null, null);
            writer.WriteEndElement();
        }
        
        #endregion
    }
}
