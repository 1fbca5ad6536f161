using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.CodeDom.Compiler;

#pragma warning disable 1591

namespace BelneVel.Dtms.Common.Xml.FDTBasicChannelParameterSchema {
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0"), Serializable]
    public class FDTChannelType : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {

        public string fdt_nodeId {
            get;
            set;
        }

        public System.Guid gatewayBusCategory {
            get;
            set;
        }

        public bool gatewayBusCategorySpecified {
            get;
            set;
        }

        public Xml.FDTDataTypesSchema.VersionInformation fdt_VersionInformation {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDTChannelType", @"x-schema:FDTBasicChannelParameterSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            int attributeCount = reader.AttributeCount;
            for (int ii = attributeCount - 1; ii >= 0; ii--) {
                reader.MoveToAttribute(ii);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns": break;
                    case @"fdt:nodeId": this.fdt_nodeId = string.Intern(reader.Value); break;
                    case @"gatewayBusCategory":
                        this.gatewayBusCategory = new System.Guid(string.Intern(reader.Value));
                        this.gatewayBusCategorySpecified = true;
                        break;
                    default: {
                        if (!(reader.Prefix == "xmlns")) {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;

                    }
                }
            }

            if (!isEmptyElement) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element: {
                                switch (reader.LocalName) {
                                    case @"VersionInformation": {
                                            this.fdt_VersionInformation = new Xml.FDTDataTypesSchema.VersionInformation();
                                            this.fdt_VersionInformation.ReadXml(reader);
                                            break;
                                        }
                                    default: SerializerHelper.UnexpectedElement(reader); break;
                                }
                                break;
                            }
                        case XmlNodeType.Comment: break;
                        case XmlNodeType.Whitespace: break;
                        default: SerializerHelper.UnexpectedNodeType(reader); break;
                    }
                }
            }
            SerializerHelper.ExpectElement(this.fdt_VersionInformation == null, "VersionInformation");

        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDTChannelType", @"x-schema:FDTBasicChannelParameterSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (this.gatewayBusCategorySpecified) {
                writer.WriteAttributeString("gatewayBusCategory", null, this.gatewayBusCategory.ToString());
            }
            if (this.fdt_VersionInformation != null) {
                this.fdt_VersionInformation.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0"), Serializable]
    public class FDTBasicChannelParameterRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {

        public string fdt_nodeId {
            get;
            set;
        }

        public FDTChannelType FDTChannelType {
            get;
            set;
        }

        public FDTBasicChannel FDTBasicChannel {
            get;
            set;
        }

        public static FDTBasicChannelParameterRoot Parse(string value) {
            return SerializerHelper.Parse<FDTBasicChannelParameterRoot>(value);
        }

        public static FDTBasicChannelParameterRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<FDTBasicChannelParameterRoot>(filename);
        }

        public void Save(string filename) {
            SerializerHelper.WriteToFile(this,filename);
        }

        public override string ToString() {
            return SerializerHelper.ToString((System.Xml.Serialization.IXmlSerializable)this);
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", @"x-schema:FDTBasicChannelParameterSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            int attributeCount = reader.AttributeCount;
            for (int ii = attributeCount - 1; ii >= 0; ii--) {
                reader.MoveToAttribute(ii);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns": break;
                    case @"fdt:nodeId": this.fdt_nodeId = string.Intern(reader.Value); break;
                    default: {
                        if (!(reader.Prefix == "xmlns")) {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;

                    }
                }
            }

            if (!isEmptyElement) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element: {
                                switch (reader.LocalName) {
                                    case @"FDTChannelType": {
                                            this.FDTChannelType = new FDTChannelType();
                                            this.FDTChannelType.ReadXml(reader);
                                            break;
                                        }
                                    case @"FDTBasicChannel": {
                                            this.FDTBasicChannel = new FDTBasicChannel();
                                            this.FDTBasicChannel.ReadXml(reader);
                                            break;
                                        }
                                    default: SerializerHelper.UnexpectedElement(reader); break;
                                }
                                break;
                            }
                        case XmlNodeType.Comment: break;
                        case XmlNodeType.Whitespace: break;
                        default: SerializerHelper.UnexpectedNodeType(reader); break;
                    }
                }
            }
            SerializerHelper.ExpectElement(this.FDTChannelType == null, "FDTChannelType");
            SerializerHelper.ExpectElement(this.FDTBasicChannel == null, "FDTBasicChannel");

        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDT", @"x-schema:FDTBasicChannelParameterSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (this.FDTChannelType != null) {
                this.FDTChannelType.WriteXml(writer);
            }
            if (this.FDTBasicChannel != null) {
                this.FDTBasicChannel.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}

#pragma warning restore 1591
