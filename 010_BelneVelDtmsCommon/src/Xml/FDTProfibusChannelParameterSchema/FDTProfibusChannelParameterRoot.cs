using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;


namespace BelneVel.Dtms.Common.Xml.FDTProfibusChannelParameterSchema {
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class DpAddress : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId {
            get;
            set;
        }
        
        public uint bitPosition {
            get;
            set;
        }
        
        public uint bitLength {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DpAddress", "x-schema:FDTProfibusChannelParameterSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool seen_bitPosition = false;
            bool seen_bitLength = false;
            for (int ii = reader.AttributeCount - 1; ii >= 0; ii--) {
                reader.MoveToAttribute(ii);
                switch (string.Intern(reader.Name)) {
                case "xmlns" : continue;
                case "fdt:nodeId" :
                    this.fdt_nodeId = string.Intern(reader.Value);
                    continue;
                case "bitPosition" :
                    this.bitPosition = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                    seen_bitPosition = true;
                    continue;
                case "bitLength" :
                    this.bitLength = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                    seen_bitLength = true;
                    continue;
                default :
                    if (reader.Prefix == "xmlns") {
                    }
                    else {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                    continue;
                }
            }
            SerializerHelper.ExpectAttribute(!seen_bitPosition, "bitPosition");
            SerializerHelper.ExpectAttribute(!seen_bitLength, "bitLength");
            if (isEmptyElement) {
                return;
            }
            while (reader.Read()) {
                if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                    break;
                }
                switch (reader.NodeType) {
                case System.Xml.XmlNodeType.Element:
                    switch (reader.LocalName) {
                    default:
                        SerializerHelper.UnexpectedElement(reader);
                        continue;
                    }
                case System.Xml.XmlNodeType.Whitespace:
                    continue;
                case System.Xml.XmlNodeType.Comment:
                    continue;
                default:
                    SerializerHelper.UnexpectedNodeType(reader);
                    continue;
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DpAddress", "x-schema:FDTProfibusChannelParameterSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("bitPosition", null, this.bitPosition.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("bitLength", null, this.bitLength.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class DpV1Address : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId {
            get;
            set;
        }
        
        public byte api {
            get;
            set;
        }
        
        public byte slotNumber {
            get;
            set;
        }
        
        public byte index {
            get;
            set;
        }
        
        public uint bitPosition {
            get;
            set;
        }
        
        public bool bitPositionSpecified {
            get;
            set;
        }
        
        public uint bitLength {
            get;
            set;
        }
        
        public bool bitLengthSpecified {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DpV1Address", "x-schema:FDTProfibusChannelParameterSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool seen_api = false;
            bool seen_slotNumber = false;
            bool seen_index = false;
            for (int ii = reader.AttributeCount - 1; ii >= 0; ii--) {
                reader.MoveToAttribute(ii);
                switch (string.Intern(reader.Name)) {
                case "xmlns" : continue;
                case "fdt:nodeId" :
                    this.fdt_nodeId = string.Intern(reader.Value);
                    continue;
                case "api" :
                    this.api = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                    seen_api = true;
                    continue;
                case "slotNumber" :
                    this.slotNumber = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                    seen_slotNumber = true;
                    continue;
                case "index" :
                    this.index = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                    seen_index = true;
                    continue;
                case "bitPosition" :
                    this.bitPosition = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                    this.bitPositionSpecified = true;
                    continue;
                case "bitLength" :
                    this.bitLength = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                    this.bitLengthSpecified = true;
                    continue;
                default :
                    if (reader.Prefix == "xmlns") {
                    }
                    else {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                    continue;
                }
            }
            SerializerHelper.ExpectAttribute(!seen_api, "api");
            SerializerHelper.ExpectAttribute(!seen_slotNumber, "slotNumber");
            SerializerHelper.ExpectAttribute(!seen_index, "index");
            if (isEmptyElement) {
                return;
            }
            while (reader.Read()) {
                if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                    break;
                }
                switch (reader.NodeType) {
                case System.Xml.XmlNodeType.Element:
                    switch (reader.LocalName) {
                    default:
                        SerializerHelper.UnexpectedElement(reader);
                        continue;
                    }
                case System.Xml.XmlNodeType.Whitespace:
                    continue;
                case System.Xml.XmlNodeType.Comment:
                    continue;
                default:
                    SerializerHelper.UnexpectedNodeType(reader);
                    continue;
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DpV1Address", "x-schema:FDTProfibusChannelParameterSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("api", null, this.api.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("slotNumber", null, this.slotNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("index", null, this.index.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (this.bitPositionSpecified) {
                writer.WriteAttributeString("bitPosition", null, this.bitPosition.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (this.bitLengthSpecified) {
                writer.WriteAttributeString("bitLength", null, this.bitLength.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            writer.WriteEndElement();
        }
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class StatusInformation : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId {
            get;
            set;
        }
        
        public logic logic {
            get;
            set;
        }
        
        public uint invalidBit {
            get;
            set;
        }
        
        public bool invalidBitSpecified {
            get;
            set;
        }
        
        public uint simulationBit {
            get;
            set;
        }
        
        public bool simulationBitSpecified {
            get;
            set;
        }
        
        public uint substituteValueBit {
            get;
            set;
        }
        
        public bool substituteValueBitSpecified {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "StatusInformation", "x-schema:FDTProfibusChannelParameterSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool seen_logic = false;
            for (int ii = reader.AttributeCount - 1; ii >= 0; ii--) {
                reader.MoveToAttribute(ii);
                switch (string.Intern(reader.Name)) {
                case "xmlns" : continue;
                case "fdt:nodeId" :
                    this.fdt_nodeId = string.Intern(reader.Value);
                    continue;
                case "logic" :
                    this.logic = global::BelneVel.Dtms.Common.Xml.FDTProfibusChannelParameterSchema.EnumerationHelper.Parselogic(string.Intern(reader.Value));
                    seen_logic = true;
                    continue;
                case "invalidBit" :
                    this.invalidBit = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                    this.invalidBitSpecified = true;
                    continue;
                case "simulationBit" :
                    this.simulationBit = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                    this.simulationBitSpecified = true;
                    continue;
                case "substituteValueBit" :
                    this.substituteValueBit = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                    this.substituteValueBitSpecified = true;
                    continue;
                default :
                    if (reader.Prefix == "xmlns") {
                    }
                    else {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                    continue;
                }
            }
            SerializerHelper.ExpectAttribute(!seen_logic, "logic");
            if (isEmptyElement) {
                return;
            }
            while (reader.Read()) {
                if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                    break;
                }
                switch (reader.NodeType) {
                case System.Xml.XmlNodeType.Element:
                    switch (reader.LocalName) {
                    default:
                        SerializerHelper.UnexpectedElement(reader);
                        continue;
                    }
                case System.Xml.XmlNodeType.Whitespace:
                    continue;
                case System.Xml.XmlNodeType.Comment:
                    continue;
                default:
                    SerializerHelper.UnexpectedNodeType(reader);
                    continue;
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("StatusInformation", "x-schema:FDTProfibusChannelParameterSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("logic", null, global::BelneVel.Dtms.Common.Xml.FDTProfibusChannelParameterSchema.EnumerationHelper.ToString(this.logic));
            if (this.invalidBitSpecified) {
                writer.WriteAttributeString("invalidBit", null, this.invalidBit.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (this.simulationBitSpecified) {
                writer.WriteAttributeString("simulationBit", null, this.simulationBit.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (this.substituteValueBitSpecified) {
                writer.WriteAttributeString("substituteValueBit", null, this.substituteValueBit.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            writer.WriteEndElement();
        }
    }
}
