using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace BelneVel.Dtms.Common.Xml.DTMParameterSchema
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.Serializable()]
    public class BusInformation : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        /**
        <summary>
        Gets or sets the node id.
        </summary>
        */
        public string fdt_nodeId { get; set; }

        /**
        <summary>
        Gets or sets the bus category.
        </summary>
        */
        public System.Guid fdt_busCategory { get; set; }

        /**
        <summary>
        Gets or sets a value indicating whether the BusCategory has been specified.
        </summary>
        */
        public bool fdt_busCategorySpecified { get; set; }

        /**
        <summary>
        Gets or sets the bus redundancy.
        </summary>
        */
        public BusRedundancy fdt_BusRedundancy { get; set; }

        /**
        <summary>
        Gets or sets the slave address.
        </summary>
        */
        public SlaveAddress SlaveAddress { get; set; }

        /**
        <summary>
        Gets or sets the master slave bus.
        </summary>
        */
        public MasterSlaveBus MasterSlaveBus { get; set; }

        /**
        <summary>
        Gets or sets the user defined bus.
        </summary>
        */
        public UserDefinedBus UserDefinedBus { get; set; }

        /**
        <summary>
        Method for IXmlSerializable.GetSchema
        </summary>
        */
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Style", "IDE0060:Remove unused parameter", Justification = "Interface Method.")]
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        /// <summary>
        /// Read an instance XML.
        /// </summary>
        /// <param name="reader">The XMLReader.</param>
        /// <exception cref="SerializerException">Reader is not currently at an element start or unexpected attribute, element or content.</exception>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "BusInformation", "x-schema:DTMParameterSchema.xml");
            System.Boolean isEmpty = reader.IsEmptyElement;
            for (System.Int32 attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; --attributeIndex)
            {
                reader.MoveToAttribute(attributeIndex);
                switch (System.String.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId = System.String.Intern(reader.Value);
                        continue;
                    case "fdt:busCategory":
                        this.fdt_busCategory = new System.Guid(System.String.Intern(reader.Value));
                        this.fdt_busCategorySpecified = true;
                        continue;
                }

                if (reader.Prefix != "xmlns") { SerializerHelper.UnexpectedAttribute(reader); }
            }

            if (isEmpty) { return; }

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case System.Xml.XmlNodeType.EndElement:
                        return;
                    case System.Xml.XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            case "BusRedundancy":
                                this.fdt_BusRedundancy = new BusRedundancy();
                                this.fdt_BusRedundancy.ReadXml(reader);
                                continue;
                            case "SlaveAddress":
                                this.SlaveAddress = new SlaveAddress();
                                this.SlaveAddress.ReadXml(reader);
                                continue;
                            case "MasterSlaveBus":
                                this.MasterSlaveBus = new MasterSlaveBus();
                                this.MasterSlaveBus.ReadXml(reader);
                                continue;
                            case "UserDefinedBus":
                                this.UserDefinedBus = new UserDefinedBus();
                                this.UserDefinedBus.ReadXml(reader);
                                continue;
                            default:
                                SerializerHelper.UnexpectedElement(reader);
                                continue;
                        }
                    case System.Xml.XmlNodeType.Comment:
                    case System.Xml.XmlNodeType.Whitespace:
                        continue;
                    default:
                        SerializerHelper.UnexpectedNodeType(reader);
                        continue;

                }
            }
        }

        /// <summary>
        /// Write this instance as XML.
        /// </summary>
        /// <param name="writer">The XMLWriter.</param>
        /// <exception cref="SerializerException">Unable to serialize instance of type.</exception>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("BusInformation", "x-schema:DTMParameterSchema.xml");
            if (this.fdt_nodeId != null) { writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId); }
            if (this.fdt_busCategorySpecified) { writer.WriteAttributeString("busCategory", "x-schema:FDTDataTypesSchema.xml", this.fdt_busCategory.ToString()); }
            this.fdt_BusRedundancy?.WriteXml(writer);
            this.SlaveAddress?.WriteXml(writer);

            if (this.MasterSlaveBus != null)
            {
                this.MasterSlaveBus.WriteXml(writer);
            }

            this.UserDefinedBus?.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}
