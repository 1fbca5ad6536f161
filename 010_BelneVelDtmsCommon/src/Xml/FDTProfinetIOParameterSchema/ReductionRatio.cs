namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema
{
    using System;
    using System.Globalization;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    
    
    public partial class ReductionRatio : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        #region Serialization
        
        public XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ReductionRatio", "x-schema:FDTProfinetIOParameterSchema.xml");
            bool empty = reader.IsEmptyElement;
            
            bool gotreductionRatio = false;
            
            for (int i = reader.AttributeCount - 1; 0 <= i; i--)
            {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name))
                {
                    case "xmlns":
                    {
                        continue;
                    }
                    case "reductionRatio":
                    {
                        this.reductionRatio = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        gotreductionRatio = true;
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
            
            SerializerHelper.ExpectAttribute(!(gotreductionRatio), "reductionRatio");
            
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
            writer.WriteStartElement("ReductionRatio", "x-schema:FDTProfinetIOParameterSchema.xml");
            
            writer.WriteAttributeString("reductionRatio", null, System.Xml.XmlConvert.ToString(this.reductionRatio));
            writer.WriteEndElement();
        }
        
        #endregion
    }
}
