namespace BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class CIPSymbolicAddress : System.Object, System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }
        
        public string symbolicAddress { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "CIPSymbolicAddress", "x-schema:DTMCIPDataTypeSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            // read attributes
            for (int globalAttr = reader.AttributeCount - 1; globalAttr >= 0; globalAttr--) {
                reader.MoveToAttribute(globalAttr);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        // namespace declaration: skip
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "symbolicAddress":
                        this.symbolicAddress = string.Intern(reader.Value);
                        break;
                    default:
                        if (!(reader.Prefix == "xmlns"))
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(this.symbolicAddress == null, "symbolicAddress");

            if (isEmpty)
                return;

            while (reader.Read()) {
                switch (reader.NodeType) {
                    case System.Xml.XmlNodeType.EndElement:
                        return;
                    case System.Xml.XmlNodeType.Element:
                        string localName = reader.LocalName;
                        SerializerHelper.UnexpectedElement(reader);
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
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("CIPSymbolicAddress", "x-schema:DTMCIPDataTypeSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("symbolicAddress", this.symbolicAddress);
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class HexAddress : System.Object, System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }
        
        public byte[] ePath { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "HexAddress", "x-schema:DTMCIPDataTypeSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            // read attributes
            for (int globalAttr = reader.AttributeCount - 1; globalAttr >= 0; globalAttr--) {
                reader.MoveToAttribute(globalAttr);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        // namespace declaration: skip
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "ePath":
                        this.ePath = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                        break;
                    default:
                        if (!(reader.Prefix == "xmlns"))
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(this.ePath == null, "ePath");

            if (isEmpty)
                return;

            while (reader.Read()) {
                switch (reader.NodeType) {
                    case System.Xml.XmlNodeType.EndElement:
                        return;
                    case System.Xml.XmlNodeType.Element:
                        string localName = reader.LocalName;
                        SerializerHelper.UnexpectedElement(reader);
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
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("HexAddress", "x-schema:DTMCIPDataTypeSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("ePath", SerializerHelper.ToHexBinary(this.ePath));
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class CIPObjectAddress : System.Object, System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }
        
        public CIPObjectId CIPObjectId { get; set; }
        
        public CIPSymbolicAddress CIPSymbolicAddress { get; set; }
        
        public HexAddress HexAddress { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "CIPObjectAddress", "x-schema:DTMCIPDataTypeSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            // read attributes
            for (int globalAttr = reader.AttributeCount - 1; globalAttr >= 0; globalAttr--) {
                reader.MoveToAttribute(globalAttr);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        // namespace declaration: skip
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    default:
                        if (!(reader.Prefix == "xmlns"))
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            
            if (isEmpty)
                return;

            while (reader.Read()) {
                switch (reader.NodeType) {
                    case System.Xml.XmlNodeType.EndElement:
                        return;
                    case System.Xml.XmlNodeType.Element:
                        switch (reader.LocalName) {
                            case "CIPObjectId":
                                this.CIPObjectId = new CIPObjectId();
                                this.CIPObjectId.ReadXml(reader);
                                break;
                            case "CIPSymbolicAddress":
                                this.CIPSymbolicAddress = new CIPSymbolicAddress();
                                this.CIPSymbolicAddress.ReadXml(reader);
                                break;
                            case "HexAddress":
                                this.HexAddress = new HexAddress();
                                this.HexAddress.ReadXml(reader);
                                break;
                            default:
                                SerializerHelper.UnexpectedElement(reader);
                                break;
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
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("CIPObjectAddress", "x-schema:DTMCIPDataTypeSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (this.CIPObjectId != null) {
                this.CIPObjectId.WriteXml(writer);
            }
            if (this.CIPSymbolicAddress != null) {
                this.CIPSymbolicAddress.WriteXml(writer);
            }
            if (this.HexAddress != null) {
                this.HexAddress.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ParameterReference : System.Object, System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }
        
        public string fdt_idref { get; set; }
        
        public uint bitOffset { get; set; }
        
        public bool bitOffsetSpecified { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ParameterReference", "x-schema:DTMCIPDataTypeSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            // read attributes
            for (int globalAttr = reader.AttributeCount - 1; globalAttr >= 0; globalAttr--) {
                reader.MoveToAttribute(globalAttr);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        // namespace declaration: skip
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "fdt:idref":
                        this.fdt_idref = string.Intern(reader.Value);
                        break;
                    case "bitOffset":
                        this.bitOffset = System.UInt32.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.bitOffsetSpecified = true;
                        break;
                    default:
                        if (!(reader.Prefix == "xmlns"))
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(this.fdt_idref == null, "idref");

            if (isEmpty)
                return;

            while (reader.Read()) {
                switch (reader.NodeType) {
                    case System.Xml.XmlNodeType.EndElement:
                        return;
                    case System.Xml.XmlNodeType.Element:
                        string localName = reader.LocalName;
                        SerializerHelper.UnexpectedElement(reader);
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
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ParameterReference", "x-schema:DTMCIPDataTypeSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("idref", "x-schema:FDTDataTypesSchema.xml", this.fdt_idref);
            if (this.bitOffsetSpecified) {
                writer.WriteAttributeString("bitOffset", ((System.UInt32)(this.bitOffset)).ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class Constant : System.Object, System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }
        
        public uint constValue { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Constant", "x-schema:DTMCIPDataTypeSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            // read attributes
            bool optionalBug = false;
            for (int globalAttr = reader.AttributeCount - 1; globalAttr >= 0; globalAttr--) {
                reader.MoveToAttribute(globalAttr);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        // namespace declaration: skip
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "constValue":
                        this.constValue = System.UInt32.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        optionalBug = true;
                        break;
                    default:
                        if (!(reader.Prefix == "xmlns"))
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!optionalBug, "constValue");

            if (isEmpty)
                return;

            while (reader.Read()) {
                switch (reader.NodeType) {
                    case System.Xml.XmlNodeType.EndElement:
                        return;
                    case System.Xml.XmlNodeType.Element:
                        string localName = reader.LocalName;
                        SerializerHelper.UnexpectedElement(reader);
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
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("Constant", "x-schema:DTMCIPDataTypeSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("constValue", ((System.UInt32)(this.constValue)).ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ExtendedIdentifier : System.Object, System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }
        
        public string extendedIdentifier { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ExtendedIdentifier", "x-schema:DTMCIPDataTypeSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            // read attributes
            for (int globalAttr = reader.AttributeCount - 1; globalAttr >= 0; globalAttr--) {
                reader.MoveToAttribute(globalAttr);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        // namespace declaration: skip
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "extendedIdentifier":
                        this.extendedIdentifier = string.Intern(reader.Value);
                        break;
                    default:
                        if (!(reader.Prefix == "xmlns"))
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(this.extendedIdentifier == null, "extendedIdentifier");

            if (isEmpty)
                return;

            while (reader.Read()) {
                switch (reader.NodeType) {
                    case System.Xml.XmlNodeType.EndElement:
                        return;
                    case System.Xml.XmlNodeType.Element:
                        string localName = reader.LocalName;
                        SerializerHelper.UnexpectedElement(reader);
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
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ExtendedIdentifier", "x-schema:DTMCIPDataTypeSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("extendedIdentifier", this.extendedIdentifier);
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ShortIdentifier : System.Object, System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }
        
        public byte shortIdentifier { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ShortIdentifier", "x-schema:DTMCIPDataTypeSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            // read attributes
            bool optionalBug = false;
            for (int globalAttr = reader.AttributeCount - 1; globalAttr >= 0; globalAttr--) {
                reader.MoveToAttribute(globalAttr);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        // namespace declaration: skip
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "shortIdentifier":
                        this.shortIdentifier = System.Byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        optionalBug = true;
                        break;
                    default:
                        if (!(reader.Prefix == "xmlns"))
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!optionalBug, "shortIdentifier");

            if (isEmpty)
                return;

            while (reader.Read()) {
                switch (reader.NodeType) {
                    case System.Xml.XmlNodeType.EndElement:
                        return;
                    case System.Xml.XmlNodeType.Element:
                        string localName = reader.LocalName;
                        SerializerHelper.UnexpectedElement(reader);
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
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ShortIdentifier", "x-schema:DTMCIPDataTypeSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("shortIdentifier", ((System.Byte)(this.shortIdentifier)).ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class CIPNodeID : System.Object, System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }
        
        public ExtendedIdentifier ExtendedIdentifier { get; set; }
        
        public ShortIdentifier ShortIdentifier { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "CIPNodeID", "x-schema:DTMCIPDataTypeSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            // read attributes
            for (int globalAttr = reader.AttributeCount - 1; globalAttr >= 0; globalAttr--) {
                reader.MoveToAttribute(globalAttr);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        // namespace declaration: skip
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    default:
                        if (!(reader.Prefix == "xmlns"))
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            
            if (isEmpty)
                return;

            while (reader.Read()) {
                switch (reader.NodeType) {
                    case System.Xml.XmlNodeType.EndElement:
                        return;
                    case System.Xml.XmlNodeType.Element:
                        switch (reader.LocalName) {
                            case "ExtendedIdentifier":
                                this.ExtendedIdentifier = new ExtendedIdentifier();
                                this.ExtendedIdentifier.ReadXml(reader);
                                break;
                            case "ShortIdentifier":
                                this.ShortIdentifier = new ShortIdentifier();
                                this.ShortIdentifier.ReadXml(reader);
                                break;
                            default:
                                SerializerHelper.UnexpectedElement(reader);
                                break;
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
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("CIPNodeID", "x-schema:DTMCIPDataTypeSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (this.ExtendedIdentifier != null) {
                this.ExtendedIdentifier.WriteXml(writer);
            }
            if (this.ShortIdentifier != null) {
                this.ShortIdentifier.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class LinkAddress : System.Object, System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }
        
        public CIPNodeID CIPNodeID { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "LinkAddress", "x-schema:DTMCIPDataTypeSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            // read attributes
            for (int globalAttr = reader.AttributeCount - 1; globalAttr >= 0; globalAttr--) {
                reader.MoveToAttribute(globalAttr);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        // namespace declaration: skip
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    default:
                        if (!(reader.Prefix == "xmlns"))
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement:
                            // check required elements
                            SerializerHelper.ExpectElement(this.CIPNodeID == null, "CIPNodeID");
                            return;
                        case System.Xml.XmlNodeType.Element:
                            if (reader.LocalName == "CIPNodeID") {
                                this.CIPNodeID = new CIPNodeID();
                                this.CIPNodeID.ReadXml(reader);
                                break;
                            }
                            else {
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement(this.CIPNodeID == null, "CIPNodeID");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("LinkAddress", "x-schema:DTMCIPDataTypeSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (this.CIPNodeID != null) {
                this.CIPNodeID.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class Segment : System.Object, System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }
        
        public ushort portNumber { get; set; }
        
        public LinkAddress LinkAddress { get; set; }
        
        public Segment Segment_1 { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Segment", "x-schema:DTMCIPDataTypeSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            // read attributes
            bool optionalBug = false;
            for (int globalAttr = reader.AttributeCount - 1; globalAttr >= 0; globalAttr--) {
                reader.MoveToAttribute(globalAttr);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        // namespace declaration: skip
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "portNumber":
                        this.portNumber = System.UInt16.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        optionalBug = true;
                        break;
                    default:
                        if (!(reader.Prefix == "xmlns"))
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!optionalBug, "portNumber");
            
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement:
                            // check required elements
                            SerializerHelper.ExpectElement(this.LinkAddress == null, "LinkAddress");
                            return;
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "LinkAddress":
                                    this.LinkAddress = new LinkAddress();
                                    this.LinkAddress.ReadXml(reader);
                                    break;
                                case "Segment":
                                    this.Segment_1 = new Segment();
                                    this.Segment_1.ReadXml(reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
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
            SerializerHelper.ExpectElement(this.LinkAddress == null, "LinkAddress");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("Segment", "x-schema:DTMCIPDataTypeSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("portNumber", ((System.UInt16)(this.portNumber)).ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (this.LinkAddress != null) {
                this.LinkAddress.WriteXml(writer);
            }
            if (this.Segment_1 != null) {
                this.Segment_1.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class RoutingPath : System.Object, System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }
        
        public Segment Segment { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "RoutingPath", "x-schema:DTMCIPDataTypeSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            // read attributes
            for (int globalAttr = reader.AttributeCount - 1; globalAttr >= 0; globalAttr--) {
                reader.MoveToAttribute(globalAttr);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        // namespace declaration: skip
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    default:
                        if (!(reader.Prefix == "xmlns"))
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement:
                            // check required elements
                            SerializerHelper.ExpectElement(this.Segment == null, "Segment");
                            return;
                        case System.Xml.XmlNodeType.Element:
                            if (reader.LocalName == "Segment") {
                                this.Segment = new Segment();
                                this.Segment.ReadXml(reader);
                                break;
                            }
                            else {
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement(this.Segment == null, "Segment");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("RoutingPath", "x-schema:DTMCIPDataTypeSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (this.Segment != null) {
                this.Segment.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
