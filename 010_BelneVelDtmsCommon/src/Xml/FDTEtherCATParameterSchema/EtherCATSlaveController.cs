namespace BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class EtherCATSlaveController : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        /// <remarks/>
        public Register[] Register
        {
            get;
            set;
        }

            /// <summary/>
            public System.Xml.Schema.XmlSchema GetSchema()
            {
                return null;
            }

            /// <summary>
            /// Reads the object from the specified XmlReader
            /// </summary>
            /// <param name="reader">The XmlReader</param>
            public void ReadXml(System.Xml.XmlReader reader)
            {
                SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "EtherCATSlaveController", "x-schema:FDTEtherCATParameterSchema.xml");
                // The method checks if the reader is initialized as IsEmptyElement hence the
                // following variable *must* be declared *before* accessing any attribute or reading
                bool isEmptyOrElementUsedValuesOnly = reader.IsEmptyElement;
                for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                    reader.MoveToAttribute(i);
                    switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        {
                            continue;
                        }
                        ;
                    default:
                        {
                            if (reader.Prefix == @"xmlns")
                            {
                                continue;
                            }
                            SerializerHelper.UnexpectedAttribute(reader);
                            break;
                        }
                        ;
                    }
                }
                System.Collections.Generic.List<Register> __RegisterList = new System.Collections.Generic.List<Register>();
                bool endReached = false;
                if (!isEmptyOrElementUsedValuesOnly)
                {
                    while (!endReached && reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                        case System.Xml.XmlNodeType.EndElement:
                        {
                            endReached = true;
                            break;
                        }
                        ;
                        case System.Xml.XmlNodeType.Element:
                        {
                            switch (reader.LocalName)
                            {
                            case @"Register":
                                {
                                    SerializerHelper.ReadNew(__RegisterList, reader);
                                    break;
                                }
                                ;
                            default:
                                {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                                ;
                            }
                            break;
                        }
                        ;
                        case System.Xml.XmlNodeType.Comment:
                        {
                            break;
                        }
                        ;
                        case System.Xml.XmlNodeType.Whitespace:
                        {
                            break;
                        }
                        ;
                        default:
                        {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                        ;
                        }
                    }
                }
                this.Register = __RegisterList.ToArray();
            }

            /// <summary>
            /// Serializes the object to the specified XmlWriter
            /// </summary>
            /// <param name="writer">The XmlWriter</param>
            public void WriteXml(System.Xml.XmlWriter writer)
            {
                writer.WriteStartElement("EtherCATSlaveController", "x-schema:FDTEtherCATParameterSchema.xml");
                SerializerHelper.WriteXml(Register, writer);
                writer.WriteEndElement();
            }

    }
}
