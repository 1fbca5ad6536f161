using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Globalization;
namespace BelneVel.Dtms.Common.Xml.FDTEtherCATDeviceTypeIdentSchema {
    using System.Xml.Serialization;
    using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class FDTEtherCATDeviceTypeIdentRoot : IXmlSerializable, IXmlWritable, IXmlReadable {
        public FDTEtherCATDeviceTypeIdentRoot() {
            this.schemaVersion = 1.0m;
        }

        public decimal schemaVersion { get; set; }

        public bool schemaVersionSpecified { get; set; }

        public DeviceIdentifications DeviceIdentifications { get; set; }

        public static FDTEtherCATDeviceTypeIdentRoot Parse(string value) {
            return SerializerHelper.Parse<FDTEtherCATDeviceTypeIdentRoot>(value);
        }
        public static FDTEtherCATDeviceTypeIdentRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<FDTEtherCATDeviceTypeIdentRoot>(filename);
        }
        public void Save(string filename) {
            SerializerHelper.WriteToFile(this, filename);
        }

        public override string ToString() {
            return SerializerHelper.ToString((IXmlSerializable)this);
        }

        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:FDTEtherCATDeviceTypeIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int __i = reader.AttributeCount-1; 0 <= __i; --__i) {
                    reader.MoveToAttribute(__i);
                    switch (System.String.Intern(reader.Name)) {
                        case "xmlns":
                            break;
                        case "schemaVersion":
                            this.schemaVersion = System.Decimal.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            this.schemaVersionSpecified = true;
                            break;
                        default:
                            if (reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
                            break;
                    }
            }
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "DeviceIdentifications":
                                    this.DeviceIdentifications = new DeviceIdentifications();
                                    this.DeviceIdentifications.ReadXml(reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement(this.DeviceIdentifications == null, "DeviceIdentifications");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDT", "x-schema:FDTEtherCATDeviceTypeIdentSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            writer.WriteAttributeString("xmlns", "ethercatident", null, "x-schema:FDTEtherCATIdentSchema.xml");
            if (this.schemaVersionSpecified) writer.WriteAttributeString("schemaVersion", null, this.schemaVersion.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (this.DeviceIdentifications != null) this.DeviceIdentifications.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    static class EnumerationHelper {
        #region idDTMSupportLevel
        internal static idDTMSupportLevel ParseidDTMSupportLevel(string value) {
            switch (value) {
                case "genericSupport": return idDTMSupportLevel.genericSupport;
                default: throw new System.InvalidOperationException(value + " is invalid for idDTMSupportLevel");
            }
        }

        internal static string ToString(this idDTMSupportLevel value) {
            switch (value) {
                case idDTMSupportLevel.genericSupport: return "genericSupport";
                default: throw new System.InvalidOperationException(value.ToString() + " is invalid fo idDTMSupportLevel");
            }
        }
        #endregion
    }
}
