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
    public class PCPVersion : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string ibsident_pcpVersion {get;set;}
        public BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr[] ibsident_RegExpr {get;set;}

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {            
            SerializerHelper.Expect(reader, XmlNodeType.Element, "PCPVersion", "x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {            
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "ibsident:pcpVersion":
                        this.ibsident_pcpVersion = string.Intern(reader.Value);
                        continue;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        continue;
                }
            }

            List<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr> _ibsident_RegExpr_list = new List<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr>();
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
                                case "RegExpr":
                                    SerializerHelper.ReadNew(_ibsident_RegExpr_list, reader);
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
            this.ibsident_RegExpr = _ibsident_RegExpr_list.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("PCPVersion", "x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            if (this.ibsident_pcpVersion != null)
            {
                writer.WriteAttributeString("pcpVersion", "x-schema:FDTInterbusIdentSchema.xml", this.ibsident_pcpVersion);
            }
            SerializerHelper.WriteXml(this.ibsident_RegExpr, writer);
            writer.WriteEndElement();
        }
    }
}
