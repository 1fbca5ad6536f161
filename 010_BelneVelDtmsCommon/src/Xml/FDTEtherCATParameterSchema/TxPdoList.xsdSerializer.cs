namespace BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema
{
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class TxPdoList : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {

        public Pdo[] Pdo { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "TxPdoList", "x-schema:FDTEtherCATParameterSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                if ((string.Intern(reader.Name) == "xmlns") 
                    || (reader.Prefix == "xmlns"))
                {
                    continue;
                }

                SerializerHelper.UnexpectedAttribute(reader);
            }
            System.Collections.Generic.List<Pdo> pdoList = new global::System.Collections.Generic.List<Pdo>();
            if (!isEmpty)
            {

                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }

                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            {
                                switch (reader.LocalName)
                                {
                                    case "Pdo":
                                        {
                                            SerializerHelper.ReadNew(pdoList, reader);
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
                        case System.Xml.XmlNodeType.Comment:
                            {
                                break;
                            }
                        case System.Xml.XmlNodeType.Whitespace:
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

            this.Pdo = pdoList.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("TxPdoList", "x-schema:FDTEtherCATParameterSchema.xml");
            SerializerHelper.WriteXml(this.Pdo, writer, null, null);
            writer.WriteEndElement();
        }
    }
}
