using System;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema
{
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class EoE: IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public EoEInitCmd[] EoEInitCmd { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"EoE", @"x-schema:FDTEtherCATParameterSchema.xml");
            var isEmpty = reader.IsEmptyElement;
            // Pull out attributes
            for (var i = reader.AttributeCount - 1; i >= 0; --i)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;

                    default:
                        if (reader.Prefix == "xmlns")
                        {
                            continue;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            
            // Pull in child nodes
            var EoEInitCmd_list = new System.Collections.Generic.List<EoEInitCmd>();
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case @"EoEInitCmd":
                                    SerializerHelper.ReadNew(EoEInitCmd_list, reader);
                                    continue;

                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }
                        case XmlNodeType.Comment:
                            continue;

                        case XmlNodeType.Whitespace:
                            continue;

                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
            EoEInitCmd = EoEInitCmd_list.ToArray();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"EoE", @"x-schema:FDTEtherCATParameterSchema.xml");
            SerializerHelper.WriteXml(this.EoEInitCmd, writer);
            writer.WriteEndElement();
        }
    }

}
