using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace BelneVel.Dtms.Common.Xml.DTMParameterSchema
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "As defined by FDT.")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.Serializable()]
    public class ExportedVariables : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        /**
        <summary>
        Gets or sets the node id.
        </summary>
        */
        public string fdt_nodeId { get; set; }

        /**
        <summary>
        Gets or sets the FDT Dtm variables.
        </summary>
        */
        public DtmVariables fdt_DtmVariables { get; set; }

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
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ExportedVariables", "x-schema:DTMParameterSchema.xml");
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
                }

                if (reader.Prefix != "xmlns") { SerializerHelper.UnexpectedAttribute(reader); }
            }

            if (!isEmpty)
            {
                while (reader.Read() && reader.NodeType != System.Xml.XmlNodeType.EndElement)
                {
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "DtmVariables":
                                    this.fdt_DtmVariables = new DtmVariables();
                                    this.fdt_DtmVariables.ReadXml(reader);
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

            SerializerHelper.ExpectElement(this.fdt_DtmVariables == null, "DtmVariables");
        }

        /// <summary>
        /// Write this instance as XML.
        /// </summary>
        /// <param name="writer">The XMLWriter.</param>
        /// <exception cref="SerializerException">Unable to serialize instance of type.</exception>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("ExportedVariables", "x-schema:DTMParameterSchema.xml");
            if (this.fdt_nodeId != null) { writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId); }
            if (this.fdt_DtmVariables != null) { this.fdt_DtmVariables.WriteXml(writer); }
            writer.WriteEndElement();
        }
    }
}
