using System;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema
{
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class FoE: IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"FoE", @"x-schema:FDTEtherCATParameterSchema.xml");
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
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"FoE", @"x-schema:FDTEtherCATParameterSchema.xml");
            writer.WriteEndElement();
        }
    }

}
