using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
namespace BelneVel.Dtms.Common.Xml.FDTCIPDTMParameterSchema {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class Config1 : IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId {
            get; set;
        }
        public Config Config {
            get; set;
        }
        public XmlSchema GetSchema() {
            return (null);
        }
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Config1", "x-schema:FDTCIPDTMParameterSchema.xml");
            bool __isEmpty = reader.IsEmptyElement;
            for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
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
                                case "Config":
                                    this.Config = new Config();
                                    this.Config.ReadXml(reader);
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
            SerializerHelper.ExpectElement((this.Config == null), "Config");
            return;
        }
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("Config1", "x-schema:FDTCIPDTMParameterSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if ((this.Config != null)) {
                this.Config.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
