namespace BelneVel.Dtms.Common.Xml.DTMParameterSchema
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Parameter", Justification = "As defined in FDT Spec 1.2.1.2644 f ö. [3 B8]")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "As defined in FDT Spec 1.2.1.2644 f ö. [3 B8]")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.Serializable()]
    public class SlaveAddress : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        /**
        <summary>
        Initializes a new instance of the <see cref="SlaveAddress"/> class.
        </summary>
        */
        public SlaveAddress() : base()
        {
            this.fdt_readAccess = true;
        }

        /**
        <summary>
        Gets or sets the node id.
        </summary>
        */
        public string fdt_nodeId { get; set; }

        /**
        <summary>
        Gets or sets the read access.
        </summary>
        */
        public bool fdt_readAccess { get; set; }

        /**
        <summary>
        Gets or sets a value indicating whether the ReadAccess has been specified.
        </summary>
        */
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool", Justification = "Property name is derived from XmlSchema.")]
        public bool fdt_readAccessSpecified { get; set; }

        /**
        <summary>
        Gets or sets the write access.
        </summary>
        */
        public bool fdt_writeAccess { get; set; }

        /**
        <summary>
        Gets or sets a value indicating whether the WriteAccess has been specified.
        </summary>
        */
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool", Justification = "Property name is derived from XmlSchema.")]
        public bool fdt_writeAccessSpecified { get; set; }

        public uint slaveAddress { get; set; }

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
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SlaveAddress", "x-schema:DTMParameterSchema.xml");
            System.Boolean isEmpty = reader.IsEmptyElement;
            System.Boolean hadSlaveAddress = false;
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
                    case "fdt:readAccess":
                        this.fdt_readAccess = System.Xml.XmlConvert.ToBoolean(System.String.Intern(reader.Value));
                        this.fdt_readAccessSpecified = true;
                        continue;
                    case "fdt:writeAccess":
                        this.fdt_writeAccess = System.Xml.XmlConvert.ToBoolean(System.String.Intern(reader.Value));
                        this.fdt_writeAccessSpecified = true;
                        continue;
                    case "slaveAddress":
                        this.slaveAddress = System.UInt32.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        hadSlaveAddress = true;
                        continue;
                }

                if (reader.Prefix != "xmlns") { SerializerHelper.UnexpectedAttribute(reader); }
            }

            SerializerHelper.ExpectAttribute(!hadSlaveAddress, "slaveAddress");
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
            writer.WriteStartElement("SlaveAddress", "x-schema:DTMParameterSchema.xml");
            if (this.fdt_nodeId != null) { writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId); }
            if (this.fdt_readAccessSpecified) { writer.WriteAttributeString("readAccess", "x-schema:FDTDataTypesSchema.xml", SerializerHelper.ToString(this.fdt_readAccess)); }
            if (this.fdt_writeAccessSpecified) { writer.WriteAttributeString("writeAccess", "x-schema:FDTDataTypesSchema.xml", SerializerHelper.ToString(this.fdt_writeAccess)); }
            writer.WriteAttributeString("slaveAddress", null, this.slaveAddress.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
    }
}
