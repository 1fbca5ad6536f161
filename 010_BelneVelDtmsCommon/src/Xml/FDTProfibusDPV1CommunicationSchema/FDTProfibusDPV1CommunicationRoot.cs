/*
 * Maps the root FDT element of the DP-V1 communication schema onto one object, with a slot for
 * each message kind and one for a CommunicationError. Parse, Load, Save and ToString pass the
 * text, file name or object to SerializerHelper. ReadXml takes the root's schemaVersion and nodeId
 * attributes, then sends each child element by local name to a new instance of the matching class,
 * whose own ReadXml reads that child. WriteXml declares the dt, fdtparam and fdt namespace
 * prefixes on the root, then writes every non-null slot in a fixed order.
 */
namespace BelneVel.Dtms.Common.Xml.FDTProfibusDPV1CommunicationSchema {
    using System.Xml.Serialization;
    
    /// <summary>
    /// Several message slots may be filled at once; nothing here enforces one message per root, and
    /// WriteXml writes every non-null slot.
    /// </summary>
    [System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class FDTProfibusDPV1CommunicationRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <summary>
        /// Starts schemaVersion at 1.21 but leaves schemaVersionSpecified false, so a freshly built
        /// root writes no schemaVersion attribute until the flag is set.
        /// </summary>
        public FDTProfibusDPV1CommunicationRoot() {
            this.schemaVersion = ((decimal)(1.21M));
        }

        public decimal schemaVersion {
            get;
            set;
        }

        /// <summary>
        /// Set by ReadXml when the attribute is present; WriteXml writes schemaVersion only when
        /// this flag is true, whatever the value of schemaVersion.
        /// </summary>
        public bool schemaVersionSpecified {
            get;
            set;
        }

        /// <summary>
        /// Optional root node id: read from fdt:nodeId and written in the data-types namespace only
        /// when non-null.
        /// </summary>
        public string fdt_nodeId {
            get;
            set;
        }

        public ConnectRequest ConnectRequest {
            get;
            set;
        }

        public ConnectResponse ConnectResponse {
            get;
            set;
        }

        public DisconnectRequest DisconnectRequest {
            get;
            set;
        }

        public DisconnectResponse DisconnectResponse {
            get;
            set;
        }

        public ReadRequest ReadRequest {
            get;
            set;
        }

        public ReadResponse ReadResponse {
            get;
            set;
        }

        public WriteRequest WriteRequest {
            get;
            set;
        }

        public WriteResponse WriteResponse {
            get;
            set;
        }

        public SequenceBegin SequenceBegin {
            get;
            set;
        }

        public SequenceEnd SequenceEnd {
            get;
            set;
        }

        public SequenceStart SequenceStart {
            get;
            set;
        }

        public Abort Abort {
            get;
            set;
        }

        /// <summary>
        /// Error element taken from the data-types schema; it is matched by local name and written
        /// after all message slots.
        /// </summary>
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError {
            get;
            set;
        }
        
        /// <summary>
        /// Builds a root from XML text through SerializerHelper.Parse; ReadXml's first call names
        /// FDT in the DP-V1 namespace as the expected element.
        /// </summary>
        public static FDTProfibusDPV1CommunicationRoot Parse(string value) {
            return SerializerHelper.Parse<FDTProfibusDPV1CommunicationRoot>(value);
        }

        /// <summary>
        /// Load and Save go through SerializerHelper's file methods with this same root type.
        /// </summary>
        public static FDTProfibusDPV1CommunicationRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<FDTProfibusDPV1CommunicationRoot>(filename);
        }

        public void Save(string filename) {
            SerializerHelper.WriteToFile(this, filename);
        }

        /// <summary>
        /// The cast selects the helper overload that takes IXmlSerializable, so the result comes
        /// from the serialized form and not from the default object ToString.
        /// </summary>
        public override string ToString() {
            return SerializerHelper.ToString((System.Xml.Serialization.IXmlSerializable)this);
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            #region Generated Code
            // The root element is named FDT, not after the class, and lives in the DP-V1 schema
            // namespace, unlike the DP-V0 message classes above.
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount-1; i >= 0; i--) {
                reader.MoveToAttribute(i); // Move to attribute by index.
                switch (string.Intern(reader.Name)) {
                    case "xmlns": break; // Ignore namespace attribute.
                    // Parsed with the invariant culture, so "1.21" gives 1.21; the flag is set as
                    // well, so the version is written back on save.
                    case "schemaVersion": {
                        // Schema version.
                        this.schemaVersion = decimal.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        schemaVersionSpecified = true;
                        break;
                    }
                    case "fdt:nodeId": {
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    }
                    default: {
                        if (reader.Prefix != "xmlns") {
                            // Unexpected attribute.
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                    }
                }
            }
            // The root has no required attributes, so no ExpectAttribute check runs before the
            // children are read.
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement: {
                            // End of element.
                            return;
                        }
                        case System.Xml.XmlNodeType.Element: {
                            // Each known child name creates a new object that reads itself; a
                            // repeated name replaces the earlier object, so two ConnectRequest
                            // children leave only the second.
                            switch (string.Intern(reader.LocalName)) {
                                case "ConnectRequest": {
                                    this.ConnectRequest = new ConnectRequest();
                                    this.ConnectRequest.ReadXml(reader);
                                    break;
                                }
                                case "ConnectResponse": {
                                    this.ConnectResponse = new ConnectResponse();
                                    this.ConnectResponse.ReadXml(reader);
                                    break;
                                }
                                case "DisconnectRequest": {
                                    this.DisconnectRequest = new DisconnectRequest();
                                    this.DisconnectRequest.ReadXml(reader);
                                    break;
                                }
                                case "DisconnectResponse": {
                                    this.DisconnectResponse = new DisconnectResponse();
                                    this.DisconnectResponse.ReadXml(reader);
                                    break;
                                }
                                case "ReadRequest": {
                                    this.ReadRequest = new ReadRequest();
                                    this.ReadRequest.ReadXml(reader);
                                    break;
                                }
                                case "ReadResponse": {
                                    this.ReadResponse = new ReadResponse();
                                    this.ReadResponse.ReadXml(reader);
                                    break;
                                }
                                case "WriteRequest": {
                                    this.WriteRequest = new WriteRequest();
                                    this.WriteRequest.ReadXml(reader);
                                    break;
                                }
                                case "WriteResponse": {
                                    this.WriteResponse = new WriteResponse();
                                    this.WriteResponse.ReadXml(reader);
                                    break;
                                }
                                case "SequenceBegin": {
                                    this.SequenceBegin = new SequenceBegin();
                                    this.SequenceBegin.ReadXml(reader);
                                    break;
                                }
                                case "SequenceEnd": {
                                    this.SequenceEnd = new SequenceEnd();
                                    this.SequenceEnd.ReadXml(reader);
                                    break;
                                }
                                case "SequenceStart": {
                                    this.SequenceStart = new SequenceStart();
                                    this.SequenceStart.ReadXml(reader);
                                    break;
                                }
                                case "Abort": {
                                    this.Abort = new Abort();
                                    this.Abort.ReadXml(reader);
                                    break;
                                }
                                // CommunicationError belongs to the data-types namespace but is
                                // matched by local name only, like the other children.
                                case "CommunicationError": {
                                    this.fdt_CommunicationError = new global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError();
                                    this.fdt_CommunicationError.ReadXml(reader);
                                    break;
                                }
                                default: {
                                    // Unexpected child element.
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case System.Xml.XmlNodeType.Whitespace:
                        case System.Xml.XmlNodeType.Comment: {
                            // Ignore whitespace and comments.
                            break;
                        }
                        default: {
                            // Unexpected node type.
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
            #endregion
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            #region Generated Code
            // The namespace declarations must follow WriteStartElement directly, before any child
            // content is written.
            writer.WriteStartElement("FDT", "x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            // Write namespace prefix attributes.
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "fdtparam", null, "x-schema:DTMParameterSchema.xml");
            // Declaring fdt for the data-types namespace on the root lets the writer emit the
            // nodeId attributes here and in the child messages with the fdt prefix, the exact name
            // ReadXml matches.
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            // Write normal attributes.
            if (this.schemaVersionSpecified) {
                // Written in invariant form, so 1.21 is written as "1.21" whatever the current
                // culture.
                writer.WriteAttributeString("schemaVersion", null, this.schemaVersion.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            // Write elements.
            if (this.ConnectRequest != null) {
                // Children are written in this fixed order, not in the order in which they were
                // read, so a loaded and saved document can list its messages differently.
                this.ConnectRequest.WriteXml(writer);
            }
            if (this.ConnectResponse != null) {
                this.ConnectResponse.WriteXml(writer);
            }
            if (this.DisconnectRequest != null) {
                this.DisconnectRequest.WriteXml(writer);
            }
            if (this.DisconnectResponse != null) {
                this.DisconnectResponse.WriteXml(writer);
            }
            if (this.ReadRequest != null) {
                this.ReadRequest.WriteXml(writer);
            }
            if (this.ReadResponse != null) {
                this.ReadResponse.WriteXml(writer);
            }
            if (this.WriteRequest != null) {
                this.WriteRequest.WriteXml(writer);
            }
            if (this.WriteResponse != null) {
                this.WriteResponse.WriteXml(writer);
            }
            if (this.SequenceBegin != null) {
                this.SequenceBegin.WriteXml(writer);
            }
            if (this.SequenceEnd != null) {
                this.SequenceEnd.WriteXml(writer);
            }
            if (this.SequenceStart != null) {
                this.SequenceStart.WriteXml(writer);
            }
            if (this.Abort != null) {
                this.Abort.WriteXml(writer);
            }
            if (this.fdt_CommunicationError != null) {
                this.fdt_CommunicationError.WriteXml(writer);
            }
            // Closes the FDT element after every non-null child has written its complete element.
            writer.WriteEndElement();
            #endregion
        }
    }
}
