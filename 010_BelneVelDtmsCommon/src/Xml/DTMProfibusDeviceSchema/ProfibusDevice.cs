namespace BelneVel.Dtms.Common.Xml.DTMProfibusDeviceSchema {
    using System;
    using System.CodeDom.Compiler;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Globalization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ProfibusDevice : IXmlSerializable, IXmlWritable, IXmlReadable {
        public ProfibusDevice() {
            this.schemaVersion = 1.21m;
        }
        /// <remarks/>
        public string fdt_nodeId {
            get;
            set;
        }
        
        /// <remarks/>
        public decimal schemaVersion {
            get;
            set;
        }
        
        /// <remarks/>
        public bool schemaVersionSpecified {
            get;
            set;
        }
        
        /// <remarks/>
        public byte busAddress {
            get;
            set;
        }
        
        /// <remarks/>
        public uint fdt_deviceTypeId {
            get;
            set;
        }
        
        /// <remarks/>
        public string fdt_subDeviceType {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return((System.Xml.Schema.XmlSchema)(null));
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ProfibusDevice", "x-schema:DTMProfibusDeviceSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool busAddress = false;
            bool deviceTypeId = false;
            for (int attributeIndex = reader.AttributeCount; attributeIndex > 0; attributeIndex--) {
                reader.MoveToAttribute((attributeIndex - 1));
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "schemaVersion":
                        this.schemaVersion = decimal.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        this.schemaVersionSpecified = true;
                        continue;
                    case "busAddress":
                        this.busAddress = byte.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        busAddress = true;
                        continue;
                    case "fdt:deviceTypeId":
                        fdt_deviceTypeId = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        deviceTypeId = true;
                        continue;
                    case "fdt:subDeviceType":
                        fdt_subDeviceType = string.Intern(reader.Value);
                        continue;
                    default:
                        if ((reader.Prefix == "xmlns")) {
                        }
                        else {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!(busAddress), "busAddress");
            SerializerHelper.ExpectAttribute(!(deviceTypeId), "deviceTypeId");
            if (!(isEmpty)) {
                while (reader.Read()) {
                    if ((reader.NodeType == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }
                        case System.Xml.XmlNodeType.Comment:
                            continue;
                        case System.Xml.XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ProfibusDevice", "x-schema:DTMProfibusDeviceSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if ((this.schemaVersionSpecified == true)) {
                writer.WriteAttributeString("schemaVersion", this.schemaVersion.ToString(CultureInfo.InvariantCulture));
            }
            writer.WriteAttributeString("busAddress", this.busAddress.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("deviceTypeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_deviceTypeId.ToString(CultureInfo.InvariantCulture));
            if ((this.fdt_subDeviceType != null)) {
                writer.WriteAttributeString("subDeviceType", "x-schema:FDTDataTypesSchema.xml", this.fdt_subDeviceType);
            }
            writer.WriteEndElement();
        }
    }
}
