namespace BelneVel.Dtms.Common.Xml.FDTProcessImageSchema {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ImplementationSpecific : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }
        
        public string fdt_id { get; set; }

        public ImplementationSpecificData[] ImplementationSpecificData { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"ImplementationSpecific", @"x-schema:FDTProcessImageSchema.xml");
            bool isEmpty = reader.IsEmptyElement;

            for (int n = reader.AttributeCount - 1; n >= 0; n--) {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        continue;

                    case @"fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;

                    case @"fdt:id":
                        this.fdt_id = string.Intern(reader.Value);
                        continue;

                    default:
                        if (reader.Prefix == @"xmlns") {
                            continue;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        continue;
                }
            }

            // Element validation
            SerializerHelper.ExpectAttribute(this.fdt_id == null, @"id");

            System.Collections.Generic.List<ImplementationSpecificData> implementationSpecificData = new System.Collections.Generic.List<ImplementationSpecificData>();
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;

                                case @"ImplementationSpecificData":
                                    SerializerHelper.ReadNew(implementationSpecificData, reader);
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
            this.ImplementationSpecificData = implementationSpecificData.ToArray();
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            
            writer.WriteStartElement(@"ImplementationSpecific", @"x-schema:FDTProcessImageSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString(@"id", @"x-schema:FDTDataTypesSchema.xml", this.fdt_id);

            // ImplementationSpecificData array
            SerializerHelper.WriteXml(this.ImplementationSpecificData, writer, null, null);
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class Master : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }
        
        public string fdt_id { get; set; }
        
        public string fdt_tag { get; set; }
        
        public string fdt_descriptor { get; set; }
        
        public dataFormat dataFormat { get; set; }

        public Devices Devices { get; set; }

        public NetworkStatus NetworkStatus { get; set; }

        public ImplementationSpecific ImplementationSpecific { get; set; }


        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"Master", @"x-schema:FDTProcessImageSchema.xml");
            bool isEmpty = reader.IsEmptyElement;

            bool found_V_dataFormat = false;
            for (int n = reader.AttributeCount - 1; n >= 0; n--) {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        continue;

                    case @"fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;

                    case @"fdt:id":
                        this.fdt_id = string.Intern(reader.Value);
                        continue;

                    case @"fdt:tag":
                        this.fdt_tag = string.Intern(reader.Value);
                        continue;

                    case @"fdt:descriptor":
                        this.fdt_descriptor = string.Intern(reader.Value);
                        continue;

                    case @"dataFormat":
                        this.dataFormat = EnumerationHelper.ParsedataFormat(string.Intern(reader.Value));
                        found_V_dataFormat = true;
                        continue;

                    default:
                        if (reader.Prefix == @"xmlns") {
                            continue;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        continue;
                }
            }

            // Element validation
            SerializerHelper.ExpectAttribute(this.fdt_id == null, @"id");
            SerializerHelper.ExpectAttribute(this.fdt_tag == null, @"tag");
            SerializerHelper.ExpectAttribute(!found_V_dataFormat, @"dataFormat");

            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;

                                case @"Devices":
                                    this.Devices = new Devices();
                                    this.Devices.ReadXml(reader);
                                    break;

                                case @"NetworkStatus":
                                    this.NetworkStatus = new NetworkStatus();
                                    this.NetworkStatus.ReadXml(reader);
                                    break;

                                case @"ImplementationSpecific":
                                    this.ImplementationSpecific = new ImplementationSpecific();
                                    this.ImplementationSpecific.ReadXml(reader);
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
            SerializerHelper.ExpectElement(this.Devices == null, @"Devices");
            SerializerHelper.ExpectElement(this.NetworkStatus == null, @"NetworkStatus");
            SerializerHelper.ExpectElement(this.ImplementationSpecific == null, @"ImplementationSpecific");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            
            writer.WriteStartElement(@"Master", @"x-schema:FDTProcessImageSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString(@"id", @"x-schema:FDTDataTypesSchema.xml", this.fdt_id);
            writer.WriteAttributeString(@"tag", @"x-schema:FDTDataTypesSchema.xml", this.fdt_tag);
            if (this.fdt_descriptor != null) {
                writer.WriteAttributeString(@"descriptor", @"x-schema:FDTDataTypesSchema.xml", this.fdt_descriptor);
            }
            writer.WriteAttributeString(@"dataFormat", null, EnumerationHelper.ToString(this.dataFormat));

            if (this.Devices != null) {
                this.Devices.WriteXml(writer);
            }

            if (this.NetworkStatus != null) {
                this.NetworkStatus.WriteXml(writer);
            }

            if (this.ImplementationSpecific != null) {
                this.ImplementationSpecific.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class Masters : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }

        public Master[] Master { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"Masters", @"x-schema:FDTProcessImageSchema.xml");
            bool isEmpty = reader.IsEmptyElement;

            for (int n = reader.AttributeCount - 1; n >= 0; n--) {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        continue;

                    case @"fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;

                    default:
                        if (reader.Prefix == @"xmlns") {
                            continue;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        continue;
                }
            }

            System.Collections.Generic.List<Master> masters = new System.Collections.Generic.List<Master>();
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;

                                case @"Master":
                                    SerializerHelper.ReadNew(masters, reader);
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
            this.Master = masters.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer) {

            writer.WriteStartElement(@"Masters", @"x-schema:FDTProcessImageSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }

            SerializerHelper.WriteXml(this.Master, writer, null, null);
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FDTProcessImageRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public FDTProcessImageRoot() {
            this.schemaVersion = 0.98m;
        }
        
        public decimal schemaVersion { get; set; }

        public bool schemaVersionSpecified { get; set; }

        public string fdt_nodeId { get; set; }
        
        public Masters Masters { get; set; }

        public static FDTProcessImageRoot Parse(string value) {
            return SerializerHelper.Parse<FDTProcessImageRoot>(value);
        }

        public static FDTProcessImageRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<FDTProcessImageRoot>(filename);
        }

        public void Save(string filename) {
            SerializerHelper.WriteToFile(this, filename);
        }

        public override string ToString() {
            return SerializerHelper.ToString((System.Xml.Serialization.IXmlSerializable)this);
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"FDT", @"x-schema:FDTProcessImageSchema.xml");
            bool isEmpty = reader.IsEmptyElement;

            for (int n = reader.AttributeCount - 1; n >= 0; n--) {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        continue;

                    case @"schemaVersion":
                        this.schemaVersion = decimal.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.schemaVersionSpecified = true;
                        continue;

                    case @"fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;

                    default:
                        if (reader.Prefix == @"xmlns") {
                            continue;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        continue;
                }
            }

            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;

                                case @"Masters":
                                    this.Masters = new Masters();
                                    this.Masters.ReadXml(reader);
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
            SerializerHelper.ExpectElement(this.Masters == null, @"Masters");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {

            writer.WriteStartElement(@"FDT", @"x-schema:FDTProcessImageSchema.xml");
            writer.WriteAttributeString(@"xmlns", @"dt", null, @"urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString(@"xmlns", @"fdt", null, @"x-schema:FDTDataTypesSchema.xml");
            if (this.schemaVersionSpecified) {
                writer.WriteAttributeString(@"schemaVersion", null, this.schemaVersion.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (this.Masters != null) {
                this.Masters.WriteXml(writer);
            }

            writer.WriteEndElement();
        }
    }
    internal static class EnumerationHelper {
        internal static iecDataType ParseiecDataType(string value) {
            switch(value) {
                case @"BOOL":
                    return iecDataType.BOOL;
                
                case @"SINT":
                    return iecDataType.SINT;
                
                case @"INT":
                    return iecDataType.INT;
                
                case @"DINT":
                    return iecDataType.DINT;
                
                case @"LINT":
                    return iecDataType.LINT;
                
                case @"USINT":
                    return iecDataType.USINT;
                
                case @"UINT":
                    return iecDataType.UINT;
                
                case @"UDINT":
                    return iecDataType.UDINT;
                
                case @"ULINT":
                    return iecDataType.ULINT;
                
                case @"REAL":
                    return iecDataType.REAL;
                
                case @"LREAL":
                    return iecDataType.LREAL;
                
                case @"TIME":
                    return iecDataType.TIME;
                
                case @"DATE":
                    return iecDataType.DATE;
                
                case @"TimeOfDay":
                    return iecDataType.TimeOfDay;
                
                case @"DateAndTime":
                    return iecDataType.DateAndTime;
                
                case @"STRING":
                    return iecDataType.STRING;
                
                case @"BYTE":
                    return iecDataType.BYTE;
                
                case @"WORD":
                    return iecDataType.WORD;
                
                case @"DWORD":
                    return iecDataType.DWORD;
                
                case @"LWORD":
                    return iecDataType.LWORD;
                
                case @"WSTRING":
                    return iecDataType.WSTRING;
                
                case @"STRUCT":
                    return iecDataType.STRUCT;
                
                default:
                    throw new System.InvalidOperationException(value + @" is invalid for iecDataType");
            }
        }
        
        internal static string ToString(this iecDataType value) {
            switch(value) {
                case iecDataType.BOOL:
                    return @"BOOL";
                
                case iecDataType.SINT:
                    return @"SINT";
                
                case iecDataType.INT:
                    return @"INT";
                
                case iecDataType.DINT:
                    return @"DINT";
                
                case iecDataType.LINT:
                    return @"LINT";
                
                case iecDataType.USINT:
                    return @"USINT";
                
                case iecDataType.UINT:
                    return @"UINT";
                
                case iecDataType.UDINT:
                    return @"UDINT";
                
                case iecDataType.ULINT:
                    return @"ULINT";
                
                case iecDataType.REAL:
                    return @"REAL";
                
                case iecDataType.LREAL:
                    return @"LREAL";
                
                case iecDataType.TIME:
                    return @"TIME";
                
                case iecDataType.DATE:
                    return @"DATE";
                
                case iecDataType.TimeOfDay:
                    return @"TimeOfDay";
                
                case iecDataType.DateAndTime:
                    return @"DateAndTime";
                
                case iecDataType.STRING:
                    return @"STRING";
                
                case iecDataType.BYTE:
                    return @"BYTE";
                
                case iecDataType.WORD:
                    return @"WORD";
                
                case iecDataType.DWORD:
                    return @"DWORD";
                
                case iecDataType.LWORD:
                    return @"LWORD";
                
                case iecDataType.WSTRING:
                    return @"WSTRING";
                
                case iecDataType.STRUCT:
                    return @"STRUCT";

                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo iecDataType");
            }
        }
        
        internal static signalClassification ParsesignalClassification(string value) {
            switch(value) {
                case @"io":
                    return signalClassification.io;
                
                case @"safeIo":
                    return signalClassification.safeIo;
                
                default:
                    throw new System.InvalidOperationException(value + @" is invalid for signalClassification");
            }
        }
        
        internal static string ToString(this signalClassification value) {
            switch(value) {
                case signalClassification.io:
                    return @"io";
                
                case signalClassification.safeIo:
                    return @"safeIo";
                
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo signalClassification");
            }
        }
        
        internal static dataFormat ParsedataFormat(string value) {
            switch(value) {
                case @"littleEndian":
                    return dataFormat.littleEndian;
                
                case @"bigEndian":
                    return dataFormat.bigEndian;
                
                default:
                    throw new System.InvalidOperationException(value + @" is invalid for dataFormat");
            }
        }

        internal static string ToString(this dataFormat value) {
            switch(value) {
                case dataFormat.littleEndian:
                    return @"littleEndian";
                
                case dataFormat.bigEndian:
                    return @"bigEndian";
                
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo dataFormat");
            }
        }
    }
}
