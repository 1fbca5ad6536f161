namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema {
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// One variant of a device type: its name and a description.
    /// </summary>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class DeviceTypeVariant : IXmlSerializable, IXmlWritable, IXmlReadable {

        public string deviceTypeVariant { get; set; }

        public string deviceTypeVariantInfo { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "DeviceTypeVariant", "x-schema:FDTDataTypesSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            this.deviceTypeVariant = reader.GetAttribute("deviceTypeVariant");
            this.deviceTypeVariantInfo = reader.GetAttribute("deviceTypeVariantInfo");
            // The element has no content; the reader is left on its end tag, as the parent expects.
            if (!isEmpty) {
                while (reader.Read() && reader.NodeType != XmlNodeType.EndElement) {
                }
            }
        }

        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("DeviceTypeVariant", "x-schema:FDTDataTypesSchema.xml");
            if (this.deviceTypeVariant != null) {
                writer.WriteAttributeString("deviceTypeVariant", null, this.deviceTypeVariant);
            }
            if (this.deviceTypeVariantInfo != null) {
                writer.WriteAttributeString("deviceTypeVariantInfo", null, this.deviceTypeVariantInfo);
            }
            writer.WriteEndElement();
        }
    }
}
