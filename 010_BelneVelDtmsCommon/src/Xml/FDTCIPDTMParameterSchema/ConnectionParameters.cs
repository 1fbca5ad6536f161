using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Globalization;
namespace BelneVel.Dtms.Common.Xml.FDTCIPDTMParameterSchema {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ConnectionParameters : IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId {
            get; set;
        }
        public bool fixedSizeSupported {
            get; set;
        }
        public bool fixedSizeSupportedSpecified {
            get; set;
        }
        public bool variableSizeSupported {
            get; set;
        }
        public bool variableSizeSupportedSpecified {
            get; set;
        }
        public byte realTimeTransferFormat {
            get; set;
        }
        public bool realTimeTransferFormatSpecified {
            get; set;
        }
        public bool connectionTypeNULL {
            get; set;
        }
        public bool connectionTypeNULLSpecified {
            get; set;
        }
        public bool connectionTypeMulticast {
            get; set;
        }
        public bool connectionTypeMulticastSpecified {
            get; set;
        }
        public bool connectionTypePoint2Point {
            get; set;
        }
        public bool connectionTypePoint2PointSpecified {
            get; set;
        }
        public bool priorityLow {
            get; set;
        }
        public bool priorityLowSpecified {
            get; set;
        }
        public bool priorityHigh {
            get; set;
        }
        public bool priorityHighSpecified {
            get; set;
        }
        public bool priorityScheduled {
            get; set;
        }
        public bool priorityScheduledSpecified {
            get; set;
        }
        public BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.ReservedBits cip_ReservedBits {
            get; set;
        }
        public XmlSchema GetSchema() {
            return (null);
        }
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ConnectionParameters", "x-schema:FDTCIPDTMParameterSchema.xml");
            bool __isEmpty = reader.IsEmptyElement;
            for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "fixedSizeSupported":
                        this.fixedSizeSupported = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        this.fixedSizeSupportedSpecified = true;
                        continue;
                    case "variableSizeSupported":
                        this.variableSizeSupported = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        this.variableSizeSupportedSpecified = true;
                        continue;
                    case "realTimeTransferFormat":
                        this.realTimeTransferFormat = System.Byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.realTimeTransferFormatSpecified = true;
                        continue;
                    case "connectionTypeNULL":
                        this.connectionTypeNULL = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        this.connectionTypeNULLSpecified = true;
                        continue;
                    case "connectionTypeMulticast":
                        this.connectionTypeMulticast = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        this.connectionTypeMulticastSpecified = true;
                        continue;
                    case "connectionTypePoint2Point":
                        this.connectionTypePoint2Point = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        this.connectionTypePoint2PointSpecified = true;
                        continue;
                    case "priorityLow":
                        this.priorityLow = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        this.priorityLowSpecified = true;
                        continue;
                    case "priorityHigh":
                        this.priorityHigh = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        this.priorityHighSpecified = true;
                        continue;
                    case "priorityScheduled":
                        this.priorityScheduled = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        this.priorityScheduledSpecified = true;
                        continue;
                }
                if ((reader.Prefix == "xmlns")) {
                    continue;
                }
                SerializerHelper.UnexpectedAttribute(reader);
            }
            if ((__isEmpty == false)) {
                while (reader.Read()) {
                    if ((reader.NodeType == XmlNodeType.EndElement)) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "ReservedBits":
                                    this.cip_ReservedBits = new BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.ReservedBits();
                                    this.cip_ReservedBits.ReadXml(reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Whitespace:
                        case XmlNodeType.Comment:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            return;
        }
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("ConnectionParameters", "x-schema:FDTCIPDTMParameterSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if ((this.fixedSizeSupportedSpecified == true)) {
                writer.WriteAttributeString("fixedSizeSupported", null, SerializerHelper.ToString(this.fixedSizeSupported));
            }
            if ((this.variableSizeSupportedSpecified == true)) {
                writer.WriteAttributeString("variableSizeSupported", null, SerializerHelper.ToString(this.variableSizeSupported));
            }
            if ((this.realTimeTransferFormatSpecified == true)) {
                writer.WriteAttributeString("realTimeTransferFormat", null, this.realTimeTransferFormat.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if ((this.connectionTypeNULLSpecified == true)) {
                writer.WriteAttributeString("connectionTypeNULL", null, SerializerHelper.ToString(this.connectionTypeNULL));
            }
            if ((this.connectionTypeMulticastSpecified == true)) {
                writer.WriteAttributeString("connectionTypeMulticast", null, SerializerHelper.ToString(this.connectionTypeMulticast));
            }
            if ((this.connectionTypePoint2PointSpecified == true)) {
                writer.WriteAttributeString("connectionTypePoint2Point", null, SerializerHelper.ToString(this.connectionTypePoint2Point));
            }
            if ((this.priorityLowSpecified == true)) {
                writer.WriteAttributeString("priorityLow", null, SerializerHelper.ToString(this.priorityLow));
            }
            if ((this.priorityHighSpecified == true)) {
                writer.WriteAttributeString("priorityHigh", null, SerializerHelper.ToString(this.priorityHigh));
            }
            if ((this.priorityScheduledSpecified == true)) {
                writer.WriteAttributeString("priorityScheduled", null, SerializerHelper.ToString(this.priorityScheduled));
            }
            if ((this.cip_ReservedBits != null)) {
                this.cip_ReservedBits.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
