namespace BelneVel.Dtms.Common.Xml.DTMDeviceListSchema
{
    #pragma warning disable 1591

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class BusAddress : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        private System.String fdt_nodeIdField;
        private System.String fdt_busAddressField;

        public System.String fdt_nodeId
        {
            get
            {
                return this.fdt_nodeIdField;
            }
            set
            {
                this.fdt_nodeIdField = value;
            }
        }

        public System.String fdt_busAddress
        {
            get
            {
                return this.fdt_busAddressField;
            }
            set
            {
                this.fdt_busAddressField = value;
            }
        }

        public System.Xml.Schema.XmlSchema GetSchema() 
        { 
            return(null); 
        }

        public void ReadXml(System.Xml.XmlReader reader) 
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "BusAddress", "x-schema:DTMDeviceListSchema.xml");
            bool empty = reader.IsEmptyElement;
            // handle attributes
            for (int i = reader.AttributeCount; i-- > 0; )
            {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case ("fdt:nodeId"):
                    this.fdt_nodeId = string.Intern(reader.Value);
                    break;
                    case ("fdt:busAddress"):
                    this.fdt_busAddress = string.Intern(reader.Value);
                    break;
                    default:
                    if (reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
                    break;
                }
            }
            SerializerHelper.ExpectAttribute(this.fdt_busAddress == null, "busAddress");
            // handle element content
            if (!empty)
                while (reader.Read())
                {
                    switch(reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.EndElement:
                            goto BreakLoop;
                        case System.Xml.XmlNodeType.Element:
                            switch(reader.LocalName)
                            {
                                default: SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default: SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            BreakLoop:;
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("BusAddress", "x-schema:DTMDeviceListSchema.xml");
            if (this.fdt_nodeId != null)
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);

            writer.WriteAttributeString("busAddress", "x-schema:FDTDataTypesSchema.xml", this.fdt_busAddress);
            writer.WriteEndElement();
        }
    }

    #pragma warning restore 1591
}
