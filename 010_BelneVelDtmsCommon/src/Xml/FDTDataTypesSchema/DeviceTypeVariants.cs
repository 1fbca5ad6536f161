namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema {
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// The variants of a device type.
    /// </summary>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class DeviceTypeVariants : IXmlSerializable, IXmlWritable, IXmlReadable {

        public DeviceTypeVariant[] DeviceTypeVariant { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "DeviceTypeVariants", "x-schema:FDTDataTypesSchema.xml");
            var variants = new List<DeviceTypeVariant>();
            if (!reader.IsEmptyElement) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "DeviceTypeVariant") {
                        var variant = new DeviceTypeVariant();
                        variant.ReadXml(reader);
                        variants.Add(variant);
                    }
                }
            }
            this.DeviceTypeVariant = variants.ToArray();
        }

        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("DeviceTypeVariants", "x-schema:FDTDataTypesSchema.xml");
            foreach (var variant in this.DeviceTypeVariant ?? new DeviceTypeVariant[0]) {
                variant.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
