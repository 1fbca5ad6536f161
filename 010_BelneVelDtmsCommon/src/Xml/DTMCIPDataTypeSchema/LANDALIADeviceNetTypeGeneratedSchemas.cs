#pragma warning disable 1591

namespace BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class CIPPath : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId { get; set; }
        public RoutingPath RoutingPath { get; set; }
        
        public CIPNodeID CIPNodeID { get; set; }

        #region IXmlSerializable Members
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "CIPPath", "x-schema:DTMCIPDataTypeSchema.xml");
            bool empty = reader.IsEmptyElement;
            // read attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
            case "xmlns":
                        break;
            case "fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            // read elements
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                    switch (reader.LocalName) {
                case "RoutingPath":
                            this.RoutingPath = new RoutingPath();
                    this.RoutingPath.ReadXml(reader);
                            break;
                case "CIPNodeID":
                            this.CIPNodeID = new CIPNodeID();
                    this.CIPNodeID.ReadXml(reader);
                            break;
                        default:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                    }
                        break;
                case System.Xml.XmlNodeType.Comment:
                case System.Xml.XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }        
                }
            }
            SerializerHelper.ExpectElement(this.CIPNodeID == null, "CIPNodeID");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("CIPPath", "x-schema:DTMCIPDataTypeSchema.xml");
            if (fdt_nodeId!=null) writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            if (this.RoutingPath!=null) this.RoutingPath.WriteXml(writer);
            if (this.CIPNodeID!=null) this.CIPNodeID.WriteXml(writer);
            writer.WriteEndElement();
        }
        #endregion
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class CIPDeviceIdentity : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId { get; set; }
        public ushort vendorID { get; set; }
        
        public ushort deviceType { get; set; }
        
        public ushort productCode { get; set; }
        
        public byte majorRevision { get; set; }
        
        public byte minorRevision { get; set; }
        
        public byte[] serialNumber { get; set; }
        
        public string productName { get; set; }

        #region IXmlSerializable Members
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "CIPDeviceIdentity", "x-schema:DTMCIPDataTypeSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool had_vendorID = false;
            bool had_deviceType = false;
            bool had_productCode = false;
            bool had_majorRevision = false;
            bool had_minorRevision = false;
            // read attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
            case "xmlns":
                        break;
            case "fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        break;
            case "vendorID":
                        vendorID = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        had_vendorID = true;
                        break;
            case "deviceType":
                        deviceType = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        had_deviceType = true;
                        break;
            case "productCode":
                        productCode = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        had_productCode = true;
                        break;
            case "majorRevision":
                        majorRevision = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        had_majorRevision = true;
                        break;
            case "minorRevision":
                        minorRevision = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        had_minorRevision = true;
                        break;
            case "serialNumber":
                        serialNumber = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                        break;
            case "productName":
                        productName = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!had_vendorID, "vendorID");
            SerializerHelper.ExpectAttribute(!had_deviceType, "deviceType");
            SerializerHelper.ExpectAttribute(!had_productCode, "productCode");
            SerializerHelper.ExpectAttribute(!had_majorRevision, "majorRevision");
            SerializerHelper.ExpectAttribute(!had_minorRevision, "minorRevision");
            SerializerHelper.ExpectAttribute(serialNumber == null, "serialNumber");
            SerializerHelper.ExpectAttribute(productName == null, "productName");
            // read elements
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                    switch (reader.LocalName) {
                        default:
                            SerializerHelper.UnexpectedElement(reader);
                                break;
                        }
                        break;
                case System.Xml.XmlNodeType.Comment:
                case System.Xml.XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }        
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("CIPDeviceIdentity", "x-schema:DTMCIPDataTypeSchema.xml");
            if (fdt_nodeId!=null) writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            writer.WriteAttributeString("vendorID", null, vendorID.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("deviceType", null, deviceType.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("productCode", null, productCode.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("majorRevision", null, majorRevision.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("minorRevision", null, minorRevision.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("serialNumber", null, SerializerHelper.ToHexBinary(serialNumber));
            writer.WriteAttributeString("productName", null, productName);
            writer.WriteEndElement();
        }
        #endregion
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class CIPDevice : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId { get; set; }
        public ushort cipStatus { get; set; }
        
        public CIPPath CIPPath { get; set; }
        
        public CIPDeviceIdentity CIPDeviceIdentity { get; set; }

        #region IXmlSerializable Members
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "CIPDevice", "x-schema:DTMCIPDataTypeSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool had_cipStatus = false;
            // read attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
            case "xmlns":
                        break;
            case "fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        break;
            case "cipStatus":
                        cipStatus = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        had_cipStatus = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!had_cipStatus, "cipStatus");
            // read elements
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                    switch (reader.LocalName) {
                case "CIPPath":
                            this.CIPPath = new CIPPath();
                    this.CIPPath.ReadXml(reader);
                            break;
                case "CIPDeviceIdentity":
                            this.CIPDeviceIdentity = new CIPDeviceIdentity();
                    this.CIPDeviceIdentity.ReadXml(reader);
                            break;
                        default:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                    }
                        break;
                case System.Xml.XmlNodeType.Comment:
                case System.Xml.XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }        
                }
            }
            SerializerHelper.ExpectElement(this.CIPPath == null, "CIPPath");
            SerializerHelper.ExpectElement(this.CIPDeviceIdentity == null, "CIPDeviceIdentity");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("CIPDevice", "x-schema:DTMCIPDataTypeSchema.xml");
            if (fdt_nodeId!=null) writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            writer.WriteAttributeString("cipStatus", null, cipStatus.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (this.CIPPath!=null) this.CIPPath.WriteXml(writer);
            if (this.CIPDeviceIdentity!=null) this.CIPDeviceIdentity.WriteXml(writer);
            writer.WriteEndElement();
        }
        #endregion
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ReservedBits : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        

        #region IXmlSerializable Members
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ReservedBits", "x-schema:DTMCIPDataTypeSchema.xml");
            bool empty = reader.IsEmptyElement;
            // read attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
            case "xmlns":
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            // read elements
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                    switch (reader.LocalName) {
                        default:
                            SerializerHelper.UnexpectedElement(reader);
                                break;
                        }
                        break;
                case System.Xml.XmlNodeType.Comment:
                case System.Xml.XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }        
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ReservedBits", "x-schema:DTMCIPDataTypeSchema.xml");
            writer.WriteEndElement();
        }
        #endregion
    }
    
    /// <summary>
    /// Klasse zum Aufbereiten einer Enumeration.
    /// </summary>
    internal static class EnumerationHelper {
        /// <summary>
        /// Parse value of the type dataType.
        /// </summary>
        internal static global::BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.dataType ParsedataType(string value) {
            switch (value) {
                case "byte":
                    return dataType.byte_1;
                case "float":
                    return dataType.float_1;
                case "double":
                    return dataType.double_1;
                case "int":
                    return dataType.int_1;
                case "unsigned":
                    return dataType.unsigned;
                case "enumerator":
                    return dataType.enumerator;
                case "bitEnumerator":
                    return dataType.bitEnumerator;
                case "index":
                    return dataType.index;
                case "ascii":
                    return dataType.ascii;
                case "password":
                    return dataType.password;
                case "bitString":
                    return dataType.bitString;
                case "hexString":
                    return dataType.hexString;
                case "date":
                    return dataType.date;
                case "time":
                    return dataType.time;
                case "dateAndTime":
                    return dataType.dateAndTime;
                case "duration":
                    return dataType.duration;
                case "binary":
                    return dataType.binary;
                case "structured":
                    return dataType.structured;
                case "dtmSpecific":
                    return dataType.dtmSpecific;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for dataType");
    }
}

        /// <summary>
        /// To string method for the enumeration type dataType.
        /// </summary>
        internal static string ToString(this global::BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.dataType value) {
            switch (value) {
                case dataType.byte_1:
                    return "byte";
                case dataType.float_1:
                    return "float";
                case dataType.double_1:
                    return "double";
                case dataType.int_1:
                    return "int";
                case dataType.unsigned:
                    return "unsigned";
                case dataType.enumerator:
                    return "enumerator";
                case dataType.bitEnumerator:
                    return "bitEnumerator";
                case dataType.index:
                    return "index";
                case dataType.ascii:
                    return "ascii";
                case dataType.password:
                    return "password";
                case dataType.bitString:
                    return "bitString";
                case dataType.hexString:
                    return "hexString";
                case dataType.date:
                    return "date";
                case dataType.time:
                    return "time";
                case dataType.dateAndTime:
                    return "dateAndTime";
                case dataType.duration:
                    return "duration";
                case dataType.binary:
                    return "binary";
                case dataType.structured:
                    return "structured";
                case dataType.dtmSpecific:
                    return "dtmSpecific";
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo dataType");
            }
        }
    }    
}
namespace BelneVel.Dtms.Common.Xml.TypeRequestSchema {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class TypeRequestRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.DtmDeviceType fdt_DtmDeviceType { get; set; }
        
        public BelneVel.Dtms.Common.Xml.BtmDataTypesSchema.BtmBlockType btm_BtmBlockType { get; set; }

        
        public static TypeRequestRoot Parse(string value) {
            return SerializerHelper.Parse<TypeRequestRoot>(value);
        }

        
        public static TypeRequestRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<TypeRequestRoot>(filename);
        }
        
        public void Save(string filename) {
            SerializerHelper.WriteToFile(this, filename);
        }

        public override string ToString() {
            return SerializerHelper.ToString(this);
        }

        #region IXmlSerializable Members
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:TypeRequestSchema.xml");
            bool empty = reader.IsEmptyElement;
            // read attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
            case "xmlns":
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            // read elements
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                    switch (reader.LocalName) {
                case "DtmDeviceType":
                            this.fdt_DtmDeviceType = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.DtmDeviceType();
                    this.fdt_DtmDeviceType.ReadXml(reader);
                            break;
                case "BtmBlockType":
                            this.btm_BtmBlockType = new BelneVel.Dtms.Common.Xml.BtmDataTypesSchema.BtmBlockType();
                    this.btm_BtmBlockType.ReadXml(reader);
                            break;
                        default:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                    }
                        break;
                case System.Xml.XmlNodeType.Comment:
                case System.Xml.XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }        
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDT", "x-schema:TypeRequestSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "dtminfo", null, "x-schema:DTMInformationSchema.xml");
            writer.WriteAttributeString("xmlns", "btm", null, "x-schema:BtmDataTypesSchema.xml");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if (this.fdt_DtmDeviceType!=null) this.fdt_DtmDeviceType.WriteXml(writer);
            if (this.btm_BtmBlockType!=null) this.btm_BtmBlockType.WriteXml(writer);
            writer.WriteEndElement();
        }
        #endregion
    }    
}
namespace BelneVel.Dtms.Common.Xml.LANDALIAProfinetDeviceExportImportSchema {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ProfinetDevice : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string displayName { get; set; }
        
        public string progId { get; set; }
        public BelneVel.Dtms.Common.Xml.DTMParameterSchema.DTMParameterRoot dtm_FDT { get; set; }

        #region IXmlSerializable Members
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ProfinetDevice", "x-schema:LANDALIAProfinetDeviceExportImportSchema.xml");
            bool empty = reader.IsEmptyElement;
            // read attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
            case "xmlns":
                        break;
            case "displayName":
                        displayName = string.Intern(reader.Value);
                        break;
            case "progId":
                        progId = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(progId == null, "progId");
            // read elements
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                    switch (reader.LocalName) {
                case "FDT":
                            this.dtm_FDT = new BelneVel.Dtms.Common.Xml.DTMParameterSchema.DTMParameterRoot();
                    this.dtm_FDT.ReadXml(reader);
                            break;
                        default:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                    }
                        break;
                case System.Xml.XmlNodeType.Comment:
                case System.Xml.XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }        
                }
            }
            SerializerHelper.ExpectElement(dtm_FDT == null, "FDT");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ProfinetDevice", "x-schema:LANDALIAProfinetDeviceExportImportSchema.xml");
            if (displayName!=null) writer.WriteAttributeString("displayName", null, displayName);
            writer.WriteAttributeString("progId", null, progId);
            if (this.dtm_FDT!=null) this.dtm_FDT.WriteXml(writer);
            writer.WriteEndElement();
        }
        #endregion
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class LANDALIAProfinetDeviceExportImportRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public uint version { get; set; }
        
        public string creator { get; set; }
        
        public string comment { get; set; }
        
        public System.DateTime date { get; set; }
        
        public bool dateSpecified { get; set; }
        
        public ProfinetDevice[] ProfinetDevice { get; set; }

        
        public static LANDALIAProfinetDeviceExportImportRoot Parse(string value) {
            return SerializerHelper.Parse<LANDALIAProfinetDeviceExportImportRoot>(value);
        }

        
        public static LANDALIAProfinetDeviceExportImportRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<LANDALIAProfinetDeviceExportImportRoot>(filename);
        }
        
        public void Save(string filename) {
            SerializerHelper.WriteToFile(this, filename);
        }

        public override string ToString() {
            return SerializerHelper.ToString(this);
        }

        #region IXmlSerializable Members
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "LANDALIA", "x-schema:LANDALIAProfinetDeviceExportImportSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool had_version = false;
            // read attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
            case "xmlns":
                        break;
            case "version":
                        version = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        had_version = true;
                        break;
            case "creator":
                        creator = string.Intern(reader.Value);
                        break;
            case "comment":
                        comment = string.Intern(reader.Value);
                        break;
            case "date":
                        date = System.DateTime.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        dateSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!had_version, "version");
            // read children elements
            System.Collections.Generic.List<ProfinetDevice> a_ProfinetDevice = new System.Collections.Generic.List<ProfinetDevice>();
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                    switch (reader.LocalName) {
                case "ProfinetDevice":
                            SerializerHelper.ReadNew(a_ProfinetDevice, reader);
                            break;
                        default:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                    }
                        break;
                case System.Xml.XmlNodeType.Comment:
                case System.Xml.XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }        
                }
            }
            this.ProfinetDevice = a_ProfinetDevice.ToArray();
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("LANDALIA", "x-schema:LANDALIAProfinetDeviceExportImportSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "dtm", null, "x-schema:DTMParameterSchema.xml");
            writer.WriteAttributeString("version", null, version.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (creator!=null) writer.WriteAttributeString("creator", null, creator);
            if (comment!=null) writer.WriteAttributeString("comment", null, comment);
            if (dateSpecified) writer.WriteAttributeString("date", null, System.Xml.XmlConvert.ToString(date, System.Xml.XmlDateTimeSerializationMode.Unspecified));
            SerializerHelper.WriteXml(this.ProfinetDevice, writer, null, null);
            writer.WriteEndElement();
        }
        #endregion
    }    
}
namespace BelneVel.Dtms.Common.Xml.LANDALIADeviceNetDTMParameterSchema {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ConfigurationData : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable, System.IEquatable<ConfigurationData> {
        
        public string fdt_nodeId { get; set; }
        public bool Equals(ConfigurationData other) {
            if(ReferenceEquals(other, null))
                return false;

            if(ReferenceEquals(this, other))
                return true;

            return BelneVel.CoreUtil.ExtensionMethods.EnumerableExtensions.EnumerableEqual(data, other.data);
        }

        public override bool Equals(object obj) {
            if(obj == null)
                return false;

            if(ReferenceEquals(this, obj))
                return true;

            if(obj.GetType() != GetType())
                return false;

            return Equals((ConfigurationData) obj);
        }

        public override int GetHashCode()
        {
            return (int)CoreUtil.Hashing.HashCodeBuilder.WithMany(CoreUtil.Hashing.HashCode.Init, data);
        }

        public static bool operator ==(ConfigurationData left, ConfigurationData right) {
            return Equals(left, right);
        }

        public static bool operator !=(ConfigurationData left, ConfigurationData right) {
            return !Equals(left, right);
        }

        public byte[] data { get; set; }

        #region IXmlSerializable Members
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ConfigurationData", "x-schema:LANDALIADeviceNetDTMParameterSchema.xml");
            bool empty = reader.IsEmptyElement;
            // read attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
            case "xmlns":
                        break;
            case "fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        break;
            case "data":
                        data = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(data == null, "data");
            // read elements
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                    switch (reader.LocalName) {
                        default:
                            SerializerHelper.UnexpectedElement(reader);
                                break;
                        }
                        break;
                case System.Xml.XmlNodeType.Comment:
                case System.Xml.XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }        
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ConfigurationData", "x-schema:LANDALIADeviceNetDTMParameterSchema.xml");
            if (fdt_nodeId!=null) writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            writer.WriteAttributeString("data", null, SerializerHelper.ToHexBinary(data));
            writer.WriteEndElement();
        }
        #endregion
    }
}

#pragma warning restore 1591
