namespace BelneVel.Dtms.Common.Xml.FDTCIPDTMParameterSchema {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class Capacity : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <summary>
        /// Gets or sets the 'fdt:nodeId' attribute.
        /// </summary>
        public string fdt_nodeId {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'maxCIPConnections' attribute.
        /// </summary>
        public ushort maxCIPConnections {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the 'maxCIPConnections'
        /// attribute should be serialized.
        /// </summary>
        public bool maxCIPConnectionsSpecified {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'maxIOConnections' attribute.
        /// </summary>
        public ushort maxIOConnections {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the 'maxIOConnections'
        /// attribute should be serialized.
        /// </summary>
        public bool maxIOConnectionsSpecified {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'maxEMConnections' attribute.
        /// </summary>
        public ushort maxEMConnections {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the 'maxEMConnections'
        /// attribute should be serialized.
        /// </summary>
        public bool maxEMConnectionsSpecified {
            get;
            set;
        }
        
        /// <inheritdoc/>
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        /// <inheritdoc/>
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Capacity", "x-schema:FDTCIPDTMParameterSchema.xml");
            bool wasEmpty = reader.IsEmptyElement;
            
            for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "maxCIPConnections":
                        this.maxCIPConnections = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.maxCIPConnectionsSpecified = true;
                        continue;
                    case "maxIOConnections":
                        this.maxIOConnections = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.maxIOConnectionsSpecified = true;
                        continue;
                    case "maxEMConnections":
                        this.maxEMConnections = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.maxEMConnectionsSpecified = true;
                        continue;
                }
                if ((reader.Prefix != "xmlns")) {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
                continue;
            }

            if (!wasEmpty) {
                while (reader.Read()) {
                    if ((reader.NodeType == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Whitespace:
                        case System.Xml.XmlNodeType.Comment:
                            continue;
                        case System.Xml.XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            continue;
                        
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
            
        }
        
        /// <inheritdoc/>
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("Capacity", "x-schema:FDTCIPDTMParameterSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (this.maxCIPConnectionsSpecified) {
                writer.WriteAttributeString("maxCIPConnections", null, this.maxCIPConnections.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (this.maxIOConnectionsSpecified) {
                writer.WriteAttributeString("maxIOConnections", null, this.maxIOConnections.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (this.maxEMConnectionsSpecified) {
                writer.WriteAttributeString("maxEMConnections", null, this.maxEMConnections.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class PossibleConnections : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <summary>
        /// Gets or sets the 'fdt:nodeId' attribute.
        /// </summary>
        public string fdt_nodeId {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'maxSafetyConnections' attribute.
        /// </summary>
        public byte maxSafetyConnections {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the 'maxSafetyConnections'
        /// attribute should be serialized.
        /// </summary>
        public bool maxSafetyConnectionsSpecified {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'maxSafetyInputCnxns' attribute.
        /// </summary>
        public byte maxSafetyInputCnxns {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the 'maxSafetyInputCnxns'
        /// attribute should be serialized.
        /// </summary>
        public bool maxSafetyInputCnxnsSpecified {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'maxSafetyOutputCnxns' attribute.
        /// </summary>
        public byte maxSafetyOutputCnxns {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the 'maxSafetyOutputCnxns'
        /// attribute should be serialized.
        /// </summary>
        public bool maxSafetyOutputCnxnsSpecified {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'defaultSafetyConnections' attribute.
        /// </summary>
        public byte defaultSafetyConnections {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the 'defaultSafetyConnections'
        /// attribute should be serialized.
        /// </summary>
        public bool defaultSafetyConnectionsSpecified {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'Capacity' child element.
        /// </summary>
        public Capacity Capacity {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'CIPConnection' child elements.
        /// </summary>
        public CIPConnection[] CIPConnection {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'PolledIOConnection' child element.
        /// </summary>
        public PolledIOConnection PolledIOConnection {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'BitStrobeConnection' child element.
        /// </summary>
        public BitStrobeConnection BitStrobeConnection {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'COSConnection' child element.
        /// </summary>
        public COSConnection COSConnection {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'CyclicConnection' child element.
        /// </summary>
        public CyclicConnection CyclicConnection {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'MulticastPollingConnection' child element.
        /// </summary>
        public MulticastPollingConnection MulticastPollingConnection {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'SafetyInputConnection' child elements.
        /// </summary>
        public SafetyInputConnection[] SafetyInputConnection {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'SafetyOutputConnection' child elements.
        /// </summary>
        public SafetyOutputConnection[] SafetyOutputConnection {
            get;
            set;
        }
        
        /// <inheritdoc/>
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        /// <inheritdoc/>
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "PossibleConnections", "x-schema:FDTCIPDTMParameterSchema.xml");
            bool wasEmpty = reader.IsEmptyElement;
            
            for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "maxSafetyConnections":
                        this.maxSafetyConnections = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.maxSafetyConnectionsSpecified = true;
                        continue;
                    case "maxSafetyInputCnxns":
                        this.maxSafetyInputCnxns = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.maxSafetyInputCnxnsSpecified = true;
                        continue;
                    case "maxSafetyOutputCnxns":
                        this.maxSafetyOutputCnxns = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.maxSafetyOutputCnxnsSpecified = true;
                        continue;
                    case "defaultSafetyConnections":
                        this.defaultSafetyConnections = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.defaultSafetyConnectionsSpecified = true;
                        continue;
                }
                if ((reader.Prefix != "xmlns")) {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
                continue;
            }

            System.Collections.Generic.List<CIPConnection> cipConnectionList = new System.Collections.Generic.List<CIPConnection>();
            System.Collections.Generic.List<SafetyInputConnection> safetyInputList = new System.Collections.Generic.List<SafetyInputConnection>();
            System.Collections.Generic.List<SafetyOutputConnection> safetyOutputList = new System.Collections.Generic.List<SafetyOutputConnection>();
            if (!wasEmpty) {
                while (reader.Read()) {
                    if ((reader.NodeType == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Whitespace:
                        case System.Xml.XmlNodeType.Comment:
                            continue;
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "Capacity":
                                    this.Capacity = new Capacity();
                                    this.Capacity.ReadXml(reader);
                                    continue;
                                case "CIPConnection":
                                    SerializerHelper.ReadNew(cipConnectionList, reader);
                                    continue;
                                case "PolledIOConnection":
                                    this.PolledIOConnection = new PolledIOConnection();
                                    this.PolledIOConnection.ReadXml(reader);
                                    continue;
                                case "BitStrobeConnection":
                                    this.BitStrobeConnection = new BitStrobeConnection();
                                    this.BitStrobeConnection.ReadXml(reader);
                                    continue;
                                case "COSConnection":
                                    this.COSConnection = new COSConnection();
                                    this.COSConnection.ReadXml(reader);
                                    continue;
                                case "CyclicConnection":
                                    this.CyclicConnection = new CyclicConnection();
                                    this.CyclicConnection.ReadXml(reader);
                                    continue;
                                case "MulticastPollingConnection":
                                    this.MulticastPollingConnection = new MulticastPollingConnection();
                                    this.MulticastPollingConnection.ReadXml(reader);
                                    continue;
                                case "SafetyInputConnection":
                                    SerializerHelper.ReadNew(safetyInputList, reader);
                                    continue;
                                case "SafetyOutputConnection":
                                    SerializerHelper.ReadNew(safetyOutputList, reader);
                                    continue;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }
                        
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
            this.CIPConnection = cipConnectionList.ToArray();
            this.SafetyInputConnection = safetyInputList.ToArray();
            this.SafetyOutputConnection = safetyOutputList.ToArray();
        }
        
        /// <inheritdoc/>
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("PossibleConnections", "x-schema:FDTCIPDTMParameterSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (this.maxSafetyConnectionsSpecified) {
                writer.WriteAttributeString("maxSafetyConnections", null, this.maxSafetyConnections.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (this.maxSafetyInputCnxnsSpecified) {
                writer.WriteAttributeString("maxSafetyInputCnxns", null, this.maxSafetyInputCnxns.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (this.maxSafetyOutputCnxnsSpecified) {
                writer.WriteAttributeString("maxSafetyOutputCnxns", null, this.maxSafetyOutputCnxns.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (this.defaultSafetyConnectionsSpecified) {
                writer.WriteAttributeString("defaultSafetyConnections", null, this.defaultSafetyConnections.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if ((this.Capacity != null)) {
                this.Capacity.WriteXml(writer);
            }
            SerializerHelper.WriteXml(this.CIPConnection, writer, null, null);
            if ((this.PolledIOConnection != null)) {
                this.PolledIOConnection.WriteXml(writer);
            }
            if ((this.BitStrobeConnection != null)) {
                this.BitStrobeConnection.WriteXml(writer);
            }
            if ((this.COSConnection != null)) {
                this.COSConnection.WriteXml(writer);
            }
            if ((this.CyclicConnection != null)) {
                this.CyclicConnection.WriteXml(writer);
            }
            if ((this.MulticastPollingConnection != null)) {
                this.MulticastPollingConnection.WriteXml(writer);
            }
            SerializerHelper.WriteXml(this.SafetyInputConnection, writer, null, null);
            SerializerHelper.WriteXml(this.SafetyOutputConnection, writer, null, null);
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class CurrentConnections : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <summary>
        /// Gets or sets the 'fdt:nodeId' attribute.
        /// </summary>
        public string fdt_nodeId {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'CIPConnection' child elements.
        /// </summary>
        public CIPConnection[] CIPConnection {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'MasterSlaveConnectionSet' child element.
        /// </summary>
        public MasterSlaveConnectionSet MasterSlaveConnectionSet {
            get;
            set;
        }
        
        /// <inheritdoc/>
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        /// <inheritdoc/>
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "CurrentConnections", "x-schema:FDTCIPDTMParameterSchema.xml");
            bool wasEmpty = reader.IsEmptyElement;
            
            for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;
                }
                if ((reader.Prefix != "xmlns")) {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
                continue;
            }

            System.Collections.Generic.List<CIPConnection> cipConnectionList = new System.Collections.Generic.List<CIPConnection>();
            if (!wasEmpty) {
                while (reader.Read()) {
                    if ((reader.NodeType == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Whitespace:
                        case System.Xml.XmlNodeType.Comment:
                            continue;
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "CIPConnection":
                                    SerializerHelper.ReadNew(cipConnectionList, reader);
                                    continue;
                                case "MasterSlaveConnectionSet":
                                    this.MasterSlaveConnectionSet = new MasterSlaveConnectionSet();
                                    this.MasterSlaveConnectionSet.ReadXml(reader);
                                    continue;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }
                        
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
            this.CIPConnection = cipConnectionList.ToArray();
        }
        
        /// <inheritdoc/>
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("CurrentConnections", "x-schema:FDTCIPDTMParameterSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            SerializerHelper.WriteXml(this.CIPConnection, writer, null, null);
            if ((this.MasterSlaveConnectionSet != null)) {
                this.MasterSlaveConnectionSet.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class AssemblyMemberDefinition : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <summary>
        /// Gets or sets the 'fdt:nodeId' attribute.
        /// </summary>
        public string fdt_nodeId {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'fdt:id' attribute.
        /// </summary>
        public string fdt_id {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'fdt:tag' attribute.
        /// </summary>
        public string fdt_tag {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'fdt:descriptor' attribute.
        /// </summary>
        public string fdt_descriptor {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'cip:dataType' attribute.
        /// </summary>
        public BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.dataType cip_dataType {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'defaultValue' attribute.
        /// </summary>
        public string defaultValue {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'Scaling' child element.
        /// </summary>
        public Scaling Scaling {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'CIPObjectAddress' child element.
        /// </summary>
        public BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.CIPObjectAddress cip_CIPObjectAddress {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'BitEnumeratorEntries' child element.
        /// </summary>
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.BitEnumeratorEntries fdt_BitEnumeratorEntries {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'EnumeratorEntries' child element.
        /// </summary>
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumeratorEntries fdt_EnumeratorEntries {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'Unit' child element.
        /// </summary>
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Unit fdt_Unit {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'Ranges' child element.
        /// </summary>
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Ranges fdt_Ranges {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'SubstituteValue' child element.
        /// </summary>
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.SubstituteValue fdt_SubstituteValue {
            get;
            set;
        }
        
        /// <inheritdoc/>
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        /// <inheritdoc/>
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "AssemblyMemberDefinition", "x-schema:FDTCIPDTMParameterSchema.xml");
            bool wasEmpty = reader.IsEmptyElement;
            bool got_cip_dataType = false;
            
            for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "fdt:id":
                        this.fdt_id = string.Intern(reader.Value);
                        continue;
                    case "fdt:tag":
                        this.fdt_tag = string.Intern(reader.Value);
                        continue;
                    case "fdt:descriptor":
                        this.fdt_descriptor = string.Intern(reader.Value);
                        continue;
                    case "cip:dataType":
                        this.cip_dataType = BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.EnumerationHelper.ParsedataType(string.Intern(reader.Value));
                        got_cip_dataType = true;
                        continue;
                    case "defaultValue":
                        this.defaultValue = string.Intern(reader.Value);
                        continue;
                }
                if ((reader.Prefix != "xmlns")) {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
                continue;
            }
            SerializerHelper.ExpectAttribute((this.fdt_tag == null), "tag");
            SerializerHelper.ExpectAttribute((!got_cip_dataType), "dataType");
            if (!wasEmpty) {
                while (reader.Read()) {
                    if ((reader.NodeType == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Whitespace:
                        case System.Xml.XmlNodeType.Comment:
                            continue;
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "Scaling":
                                    this.Scaling = new Scaling();
                                    this.Scaling.ReadXml(reader);
                                    continue;
                                case "CIPObjectAddress":
                                    this.cip_CIPObjectAddress = new BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.CIPObjectAddress();
                                    this.cip_CIPObjectAddress.ReadXml(reader);
                                    continue;
                                case "BitEnumeratorEntries":
                                    this.fdt_BitEnumeratorEntries = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.BitEnumeratorEntries();
                                    this.fdt_BitEnumeratorEntries.ReadXml(reader);
                                    continue;
                                case "EnumeratorEntries":
                                    this.fdt_EnumeratorEntries = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumeratorEntries();
                                    this.fdt_EnumeratorEntries.ReadXml(reader);
                                    continue;
                                case "Unit":
                                    this.fdt_Unit = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Unit();
                                    this.fdt_Unit.ReadXml(reader);
                                    continue;
                                case "Ranges":
                                    this.fdt_Ranges = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Ranges();
                                    this.fdt_Ranges.ReadXml(reader);
                                    continue;
                                case "SubstituteValue":
                                    this.fdt_SubstituteValue = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.SubstituteValue();
                                    this.fdt_SubstituteValue.ReadXml(reader);
                                    continue;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }
                        
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
            
        }
        
        /// <inheritdoc/>
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("AssemblyMemberDefinition", "x-schema:FDTCIPDTMParameterSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if ((this.fdt_id != null)) {
                writer.WriteAttributeString("id", "x-schema:FDTDataTypesSchema.xml", this.fdt_id);
            }
            writer.WriteAttributeString("tag", "x-schema:FDTDataTypesSchema.xml", this.fdt_tag);
            if ((this.fdt_descriptor != null)) {
                writer.WriteAttributeString("descriptor", "x-schema:FDTDataTypesSchema.xml", this.fdt_descriptor);
            }
            writer.WriteAttributeString("dataType", "x-schema:DTMCIPDataTypeSchema.xml", BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.EnumerationHelper.ToString(this.cip_dataType));
            if ((this.defaultValue != null)) {
                writer.WriteAttributeString("defaultValue", null, this.defaultValue);
            }
            if ((this.Scaling != null)) {
                this.Scaling.WriteXml(writer);
            }
            if ((this.cip_CIPObjectAddress != null)) {
                this.cip_CIPObjectAddress.WriteXml(writer);
            }
            if ((this.fdt_BitEnumeratorEntries != null)) {
                this.fdt_BitEnumeratorEntries.WriteXml(writer);
            }
            if ((this.fdt_EnumeratorEntries != null)) {
                this.fdt_EnumeratorEntries.WriteXml(writer);
            }
            if ((this.fdt_Unit != null)) {
                this.fdt_Unit.WriteXml(writer);
            }
            if ((this.fdt_Ranges != null)) {
                this.fdt_Ranges.WriteXml(writer);
            }
            if ((this.fdt_SubstituteValue != null)) {
                this.fdt_SubstituteValue.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class AssemblyMemberDefinitions : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <summary>
        /// Gets or sets the 'fdt:nodeId' attribute.
        /// </summary>
        public string fdt_nodeId {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'AssemblyMemberDefinition' child elements.
        /// </summary>
        public AssemblyMemberDefinition[] AssemblyMemberDefinition {
            get;
            set;
        }
        
        /// <inheritdoc/>
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        /// <inheritdoc/>
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "AssemblyMemberDefinitions", "x-schema:FDTCIPDTMParameterSchema.xml");
            bool wasEmpty = reader.IsEmptyElement;
            
            for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;
                }
                if ((reader.Prefix != "xmlns")) {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
                continue;
            }

            System.Collections.Generic.List<AssemblyMemberDefinition> memberDefinitionList = new System.Collections.Generic.List<AssemblyMemberDefinition>();
            if (!wasEmpty) {
                while (reader.Read()) {
                    if ((reader.NodeType == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Whitespace:
                        case System.Xml.XmlNodeType.Comment:
                            continue;
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "AssemblyMemberDefinition":
                                    SerializerHelper.ReadNew(memberDefinitionList, reader);
                                    continue;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }
                        
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
            this.AssemblyMemberDefinition = memberDefinitionList.ToArray();
        }
        
        /// <inheritdoc/>
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("AssemblyMemberDefinitions", "x-schema:FDTCIPDTMParameterSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            SerializerHelper.WriteXml(this.AssemblyMemberDefinition, writer, null, null);
            writer.WriteEndElement();
        }
    }
}
