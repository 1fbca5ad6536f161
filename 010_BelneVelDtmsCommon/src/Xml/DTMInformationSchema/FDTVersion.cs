namespace BelneVel.Dtms.Common.Xml.DTMInformationSchema
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FDTVersion : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public FDTVersion()
        {
        }

        public string fdt_nodeId { get; set; }

        public decimal major { get; set; }

        public decimal minor { get; set; }

        public decimal release { get; set; }

        public bool releaseSpecified { get; set; }

        public decimal build { get; set; }

        public bool buildSpecified { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDTVersion", "x-schema:DTMInformationSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool hasMajor = false;
            bool hasMinor = false;
            var culture = System.Globalization.CultureInfo.InvariantCulture;
            for (int index = reader.AttributeCount - 1; index >= 0; index--)
            {
                reader.MoveToAttribute(index);
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "major":
                        this.major = decimal.Parse(reader.Value, culture);
                        hasMajor = true;
                        break;
                    case "minor":
                        this.minor = decimal.Parse(reader.Value, culture);
                        hasMinor = true;
                        break;
                    case "release":
                        this.release = decimal.Parse(reader.Value, culture);
                        this.releaseSpecified = true;
                        break;
                    case "build":
                        this.build = decimal.Parse(reader.Value, culture);
                        this.buildSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!hasMajor, "major");
            SerializerHelper.ExpectAttribute(!hasMinor, "minor");

            if (isEmptyElement)
                return;

            while (reader.Read())
            {
                System.Xml.XmlNodeType nodeType = reader.NodeType;
                if (nodeType == System.Xml.XmlNodeType.EndElement)
                    break;

                switch (nodeType)
                {
                    case System.Xml.XmlNodeType.Element:
                        SerializerHelper.UnexpectedElement(reader);
                        break;
                    case System.Xml.XmlNodeType.Comment:
                    case System.Xml.XmlNodeType.Whitespace:
                        break;
                    default:
                        SerializerHelper.UnexpectedNodeType(reader);
                        break;
                }
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            var culture = System.Globalization.CultureInfo.InvariantCulture;
            writer.WriteStartElement("FDTVersion", "x-schema:DTMInformationSchema.xml");
            if (this.fdt_nodeId != null)
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            writer.WriteAttributeString("major", null, this.major.ToString(culture));
            writer.WriteAttributeString("minor", null, this.minor.ToString(culture));
            if (this.releaseSpecified)
                writer.WriteAttributeString("release", null, this.release.ToString(culture));
            if (this.buildSpecified)
                writer.WriteAttributeString("build", null, this.build.ToString(culture));
            writer.WriteEndElement();
        }
    }
}
