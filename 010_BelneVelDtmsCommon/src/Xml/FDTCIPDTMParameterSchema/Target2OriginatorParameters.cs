using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Globalization;
namespace BelneVel.Dtms.Common.Xml.FDTCIPDTMParameterSchema {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class Target2OriginatorParameters : IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId {
            get; set;
        }
        public uint rpi {
            get; set;
        }
        public bool rpiSpecified {
            get; set;
        }
        public ConnectionParameters ConnectionParameters {
            get; set;
        }
        public Size Size {
            get; set;
        }
        public Format Format {
            get; set;
        }
        public XmlSchema GetSchema() {
            return (null);
        }
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Target2OriginatorParameters", "x-schema:FDTCIPDTMParameterSchema.xml");
            bool __isEmpty = reader.IsEmptyElement;
            for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "rpi":
                        this.rpi = System.UInt32.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.rpiSpecified = true;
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
                                case "ConnectionParameters":
                                    this.ConnectionParameters = new ConnectionParameters();
                                    this.ConnectionParameters.ReadXml(reader);
                                    continue;
                                case "Size":
                                    this.Size = new Size();
                                    this.Size.ReadXml(reader);
                                    continue;
                                case "Format":
                                    this.Format = new Format();
                                    this.Format.ReadXml(reader);
                                    continue;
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
            SerializerHelper.ExpectElement((this.ConnectionParameters == null), "ConnectionParameters");
            return;
        }
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("Target2OriginatorParameters", "x-schema:FDTCIPDTMParameterSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if ((this.rpiSpecified == true)) {
                writer.WriteAttributeString("rpi", null, this.rpi.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if ((this.ConnectionParameters != null)) {
                this.ConnectionParameters.WriteXml(writer);
            }
            if ((this.Size != null)) {
                this.Size.WriteXml(writer);
            }
            if ((this.Format != null)) {
                this.Format.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
