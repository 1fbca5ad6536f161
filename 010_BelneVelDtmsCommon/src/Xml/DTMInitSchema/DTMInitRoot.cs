namespace BelneVel.Dtms.Common.Xml.DTMInitSchema
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DTMInitRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public DTMInitRoot()
        {
        }

        public global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.DtmDeviceType fdt_DtmDeviceType { get; set; }

        public static DTMInitRoot Parse(string value)
        {
            return SerializerHelper.Parse<DTMInitRoot>(value);
        }

        public static DTMInitRoot Load(string filename)
        {
            return SerializerHelper.LoadFromFile<DTMInitRoot>(filename);
        }

        public void Save(string filename)
        {
            SerializerHelper.WriteToFile(this, filename);
        }

        public override string ToString()
        {
            return SerializerHelper.ToString((System.Xml.Serialization.IXmlSerializable) this);
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:DTMInitSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int index = reader.AttributeCount - 1; index >= 0; index--)
            {
                reader.MoveToAttribute(index);
                if (reader.Name != "xmlns" && reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
            }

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
                        if (reader.LocalName == "DtmDeviceType")
                        {
                            this.fdt_DtmDeviceType = new global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.DtmDeviceType();
                            this.fdt_DtmDeviceType.ReadXml(reader);
                        }
                        else
                        {
                            SerializerHelper.UnexpectedElement(reader);
                        }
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
            writer.WriteStartElement("FDT", "x-schema:DTMInitSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "dtminfo", null, "x-schema:DTMInformationSchema.xml");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if (this.fdt_DtmDeviceType != null)
                this.fdt_DtmDeviceType.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}
