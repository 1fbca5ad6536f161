/*
 * Reads and writes the seven XML messages of the schema whose namespace is
 * x-schema:FDTProfibusDPV0CommunicationSchema.xml, each mapped by hand onto one class through
 * IXmlSerializable. Every ReadXml starts on its element's start tag and copies the attributes into
 * properties in one pass. It then gives the presence of each required attribute to
 * SerializerHelper.ExpectAttribute and walks the child nodes until the matching end tag. Every
 * WriteXml emits the same element under the schema namespace, with nodeId placed in the data-types
 * namespace. The two classes that carry a CommunicationData child hand its parsing and writing to
 * that type's own ReadXml and WriteXml.
 */
namespace BelneVel.Dtms.Common.Xml.FDTProfibusDPV0CommunicationSchema {
    using System.Xml.Serialization;
    
    /// <summary>
    /// Connect message: nodeId and systemTag are optional strings, busAddress is the only required
    /// attribute, and any child element is passed to UnexpectedElement.
    /// </summary>
    [System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class ConnectRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <summary>
        /// Read only from the attribute whose qualified name is exactly fdt:nodeId, and written as
        /// nodeId in the data-types namespace; when it is null the attribute is left out on write.
        /// </summary>
        public string fdt_nodeId {
            get;
            set;
        }

        /// <summary>
        /// Parsed as a decimal integer in the invariant culture, so only 0 to 255 fit; a value such
        /// as 300 makes byte.Parse throw OverflowException. WriteXml writes it even when it was
        /// never assigned, as the byte default 0.
        /// </summary>
        public byte busAddress {
            get;
            set;
        }

        /// <summary>
        /// Optional in the same way as fdt_nodeId: it is matched as fdt:systemTag on read and
        /// written in the data-types namespace only when non-null.
        /// </summary>
        public string fdt_systemTag {
            get;
            set;
        }
        
        /// <summary>
        /// Supplies no schema; the structure is enforced only by the hand-written ReadXml below.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        /// <summary>
        /// Expects the reader on the ConnectRequest start tag. It returns on the element's end tag,
        /// or, for an empty element, on the element itself or its first attribute, so the caller's
        /// next Read moves past the element in both cases.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader) {
            #region Generated Code
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ConnectRequest", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            // Captured before the attribute loop, because IsEmptyElement reports false once the
            // reader has moved onto an attribute.
            bool isEmpty = reader.IsEmptyElement;
            // Local flag that shares the property's name and records whether the required
            // attribute appeared, since the byte property itself cannot tell an explicit 0 from an
            // absent attribute.
            bool busAddress = false;
            // Visits attributes from the last index down to 0, so when the loop ends the reader
            // sits on attribute 0.
            for (int i = reader.AttributeCount-1; i >= 0; i--) {
                reader.MoveToAttribute(i); // Move to attribute by index.
                // Attributes are matched by their full prefixed Name. nodeId is therefore
                // recognised only when the document uses the fdt prefix, and the same namespace
                // under another prefix reaches the default branch.
                switch (string.Intern(reader.Name)) {
                    // Only the unprefixed default-namespace declaration has the plain name xmlns;
                    // prefixed declarations such as xmlns:fdt have the prefix xmlns and are
                    // skipped in the default branch.
                    case "xmlns": break; // Ignore namespace attribute.
                    case "fdt:nodeId": {
                        // Interning lets repeated node ids from many parsed messages share one
                        // string instance.
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    }
                    case "busAddress": {
                        this.busAddress = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        busAddress = true;
                        break;
                    }
                    case "fdt:systemTag": {
                        this.fdt_systemTag = string.Intern(reader.Value);
                        break;
                    }
                    default: {
                        // Any other attribute that is not a namespace declaration goes to
                        // SerializerHelper.UnexpectedAttribute instead of being ignored.
                        if (reader.Prefix != "xmlns") {
                            // Unexpected attribute.
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                    }
                }
            }
            // Runs only after all attributes have been seen, so their order in the tag does not
            // matter. The argument is true exactly when busAddress was absent, for example on a
            // tag that carries only fdt:nodeId.
            SerializerHelper.ExpectAttribute(!busAddress, "busAddress");
            if (!isEmpty) {
                // From an attribute position, Read moves to the first node of the element's
                // content, so the loop sees children and never the start tag again.
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        // Returning here leaves the reader on this element's end tag, which the
                        // parent's own Read loop then steps past.
                        case System.Xml.XmlNodeType.EndElement: {
                            // End of element.
                            return;
                        }
                        // This element defines no children, so the inner switch has only a default
                        // case and every child element is passed to UnexpectedElement.
                        case System.Xml.XmlNodeType.Element: {
                            switch (string.Intern(reader.LocalName)) {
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
                        // Text, CDATA, significant whitespace and processing instructions all land
                        // here, so character content inside the element goes to
                        // UnexpectedNodeType.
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

        /// <summary>
        /// Writes the whole element from start tag to end tag, in the attribute order nodeId,
        /// busAddress, systemTag; the caller only positions the writer.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer) {
            #region Generated Code
            writer.WriteStartElement("ConnectRequest", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            // Write normal attributes.
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            // busAddress is written in invariant decimal form, so 12 becomes "12", the form that
            // byte.Parse with the invariant culture reads back.
            writer.WriteAttributeString("busAddress", null, this.busAddress.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (this.fdt_systemTag != null) {
                writer.WriteAttributeString("systemTag", "x-schema:FDTDataTypesSchema.xml", this.fdt_systemTag);
            }
            writer.WriteEndElement();
            #endregion
        }
    }
    
    /// <summary>
    /// Answer to a connect request: it adds a Guid reference and a connectStatus value, and
    /// busAddress, communicationReference and connectStatus are all required on read, while nodeId
    /// stays optional.
    /// </summary>
    [System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class ConnectResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }

        public byte busAddress {
            get;
            set;
        }

        /// <summary>
        /// Parsed with the Guid string constructor, which throws FormatException on text that is
        /// not a Guid; written with the default ToString, which gives the hyphenated 32-digit form.
        /// </summary>
        public System.Guid communicationReference {
            get;
            set;
        }

        /// <summary>
        /// Converted in both directions through EnumerationHelper, so the accepted text of each
        /// status is defined there and not by the enum member names.
        /// </summary>
        public connectStatus connectStatus {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            #region Generated Code
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ConnectResponse", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            // One presence flag per required attribute; fdt_nodeId has none because its absence is
            // allowed.
            bool busAddress = false;
            bool communicationReference = false;
            bool connectStatus = false;
            for (int i = reader.AttributeCount-1; i >= 0; i--) {
                reader.MoveToAttribute(i); // Move to attribute by index.
                switch (string.Intern(reader.Name)) {
                    case "xmlns": break; // Ignore namespace attribute.
                    case "fdt:nodeId": {
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    }
                    case "busAddress": {
                        this.busAddress = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        busAddress = true;
                        break;
                    }
                    case "communicationReference": {
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReference = true;
                        break;
                    }
                    case "connectStatus": {
                        // An unrecognised status text is left to
                        // EnumerationHelper.ParseconnectStatus to handle; this method adds no
                        // check of its own.
                        this.connectStatus = EnumerationHelper.ParseconnectStatus(string.Intern(reader.Value));
                        connectStatus = true;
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
            // All three required attributes are checked together after the loop, so a response
            // that lists connectStatus before busAddress is read the same way.
            SerializerHelper.ExpectAttribute(!busAddress, "busAddress");
            SerializerHelper.ExpectAttribute(!communicationReference, "communicationReference");
            SerializerHelper.ExpectAttribute(!connectStatus, "connectStatus");
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement: {
                            // End of element.
                            return;
                        }
                        case System.Xml.XmlNodeType.Element: {
                            switch (string.Intern(reader.LocalName)) {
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

        /// <summary>
        /// Unlike the request, this element has no systemTag, and all three value attributes are
        /// written unconditionally; only nodeId depends on being non-null.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer) {
            #region Generated Code
            writer.WriteStartElement("ConnectResponse", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            // Write normal attributes.
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("busAddress", null, this.busAddress.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            // Uses the helper's text form of the status rather than the enum's own ToString.
            writer.WriteAttributeString("connectStatus", null, EnumerationHelper.ToString(this.connectStatus));
            writer.WriteEndElement();
            #endregion
        }
    }
    
    /// <summary>
    /// Disconnect message: it names the connection by busAddress plus communicationReference, both
    /// required, and accepts no children.
    /// </summary>
    [System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class DisconnectRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }

        public byte busAddress {
            get;
            set;
        }

        public System.Guid communicationReference {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        /// <summary>
        /// Follows the same read sequence as ConnectRequest: capture emptiness, read attributes,
        /// check required ones, then scan the content.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader) {
            #region Generated Code
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DisconnectRequest", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool busAddress = false;
            bool communicationReference = false;
            for (int i = reader.AttributeCount-1; i >= 0; i--) {
                reader.MoveToAttribute(i); // Move to attribute by index.
                switch (string.Intern(reader.Name)) {
                    case "xmlns": break; // Ignore namespace attribute.
                    case "fdt:nodeId": {
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    }
                    case "busAddress": {
                        this.busAddress = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        busAddress = true;
                        break;
                    }
                    case "communicationReference": {
                        // Accepts any Guid text the constructor supports, for instance with or
                        // without surrounding braces, but WriteXml writes it back hyphenated and
                        // without braces, so a round trip can change the text.
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReference = true;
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
            // Two separate checks, one per required attribute; a tag that has busAddress but lacks
            // the reference passes false to the first call and true to the second.
            SerializerHelper.ExpectAttribute(!busAddress, "busAddress");
            SerializerHelper.ExpectAttribute(!communicationReference, "communicationReference");
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement: {
                            // End of element.
                            return;
                        }
                        case System.Xml.XmlNodeType.Element: {
                            switch (string.Intern(reader.LocalName)) {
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

        /// <summary>
        /// A default instance still produces both busAddress and communicationReference, because
        /// only nodeId is guarded by a null check.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer) {
            #region Generated Code
            writer.WriteStartElement("DisconnectRequest", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            // Write normal attributes.
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("busAddress", null, this.busAddress.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
            #endregion
        }
    }
    
    /// <summary>
    /// Reply to a disconnect, with the same attributes and rules as DisconnectRequest under its own
    /// element name.
    /// </summary>
    [System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class DisconnectResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }

        public byte busAddress {
            get;
            set;
        }

        public System.Guid communicationReference {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        /// <summary>
        /// Matches DisconnectRequest.ReadXml except for the expected element name, so the two must
        /// be kept in step if their shared attributes change.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader) {
            #region Generated Code
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DisconnectResponse", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool busAddress = false;
            bool communicationReference = false;
            for (int i = reader.AttributeCount-1; i >= 0; i--) {
                reader.MoveToAttribute(i); // Move to attribute by index.
                switch (string.Intern(reader.Name)) {
                    case "xmlns": break; // Ignore namespace attribute.
                    case "fdt:nodeId": {
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    }
                    case "busAddress": {
                        this.busAddress = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        busAddress = true;
                        break;
                    }
                    case "communicationReference": {
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReference = true;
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
            SerializerHelper.ExpectAttribute(!busAddress, "busAddress");
            SerializerHelper.ExpectAttribute(!communicationReference, "communicationReference");
            if (!isEmpty) {
                // No child element is defined for this reply, so any element, text or CDATA inside
                // it is handed to the helper's unexpected-node methods.
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement: {
                            // End of element.
                            return;
                        }
                        case System.Xml.XmlNodeType.Element: {
                            switch (string.Intern(reader.LocalName)) {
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

        /// <summary>
        /// Emits the same three attributes as the request, in the order nodeId, busAddress,
        /// communicationReference.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer) {
            #region Generated Code
            writer.WriteStartElement("DisconnectResponse", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            // Write normal attributes.
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("busAddress", null, this.busAddress.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
            #endregion
        }
    }
    
    /// <summary>
    /// Request to read user parameters: it carries only the optional nodeId and the required
    /// communicationReference, with no busAddress.
    /// </summary>
    [System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class ReadUserParameterRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }

        public System.Guid communicationReference {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            #region Generated Code
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ReadUserParameterRequest", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            // The only required attribute here is the reference, so this is the only presence
            // flag.
            bool communicationReference = false;
            for (int i = reader.AttributeCount-1; i >= 0; i--) {
                reader.MoveToAttribute(i); // Move to attribute by index.
                switch (string.Intern(reader.Name)) {
                    case "xmlns": break; // Ignore namespace attribute.
                    case "fdt:nodeId": {
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    }
                    case "communicationReference": {
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReference = true;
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
            // A tag that has only fdt:nodeId passes true here, while an empty tag that carries
            // just communicationReference passes false.
            SerializerHelper.ExpectAttribute(!communicationReference, "communicationReference");
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement: {
                            // End of element.
                            return;
                        }
                        case System.Xml.XmlNodeType.Element: {
                            switch (string.Intern(reader.LocalName)) {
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
            // The element holds nothing but attributes, so WriteEndElement right after them
            // produces a self-closing tag.
            writer.WriteStartElement("ReadUserParameterRequest", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            // Write normal attributes.
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
            #endregion
        }
    }
    
    /// <summary>
    /// Reply to a read of user parameters: a required reference, an errorCode attribute in
    /// hex-binary form, and an optional CommunicationData child whose reading and writing is handed
    /// to that type.
    /// </summary>
    [System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class ReadUserParameterResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }

        public System.Guid communicationReference {
            get;
            set;
        }

        /// <summary>
        /// Byte array carried as a hex-binary attribute, decoded by SerializerHelper.ParseHexBinary
        /// and encoded by SerializerHelper.ToHexBinary.
        /// </summary>
        public byte[] errorCode {
            get;
            set;
        }

        /// <summary>
        /// The returned parameter data; null when the response contains no CommunicationData
        /// element, in which case WriteXml writes none.
        /// </summary>
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData fdt_CommunicationData {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            #region Generated Code
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ReadUserParameterResponse", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool communicationReference = false;
            for (int i = reader.AttributeCount-1; i >= 0; i--) {
                reader.MoveToAttribute(i); // Move to attribute by index.
                switch (string.Intern(reader.Name)) {
                    case "xmlns": break; // Ignore namespace attribute.
                    case "fdt:nodeId": {
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    }
                    case "communicationReference": {
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReference = true;
                        break;
                    }
                    // errorCode has no presence flag; whether it was seen is judged later from the
                    // property itself.
                    case "errorCode": {
                        this.errorCode = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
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
            SerializerHelper.ExpectAttribute(!communicationReference, "communicationReference");
            // The argument is true when the property is still null after the attribute loop, which
            // is the condition the helper receives for errorCode.
            SerializerHelper.ExpectAttribute((this.errorCode == null), "errorCode");
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement: {
                            // End of element.
                            return;
                        }
                        case System.Xml.XmlNodeType.Element: {
                            // Child elements are matched by LocalName only, so CommunicationData
                            // is accepted under any namespace prefix.
                            switch (string.Intern(reader.LocalName)) {
                                case "CommunicationData": {
                                    // A new instance replaces any earlier one, so if the element
                                    // appears twice only the last one is kept.
                                    this.fdt_CommunicationData = new global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData();
                                    // The nested ReadXml reads the child up to its own end tag;
                                    // the next Read of this loop then continues with this
                                    // element's remaining nodes.
                                    this.fdt_CommunicationData.ReadXml(reader);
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
            writer.WriteStartElement("ReadUserParameterResponse", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            // Write normal attributes.
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("errorCode", null, SerializerHelper.ToHexBinary(this.errorCode));
            // Write elements.
            if (this.fdt_CommunicationData != null) {
                // Child elements come after every attribute call, because XmlWriter cannot add
                // attributes to an element once content has been written.
                this.fdt_CommunicationData.WriteXml(writer);
            }
            writer.WriteEndElement();
            #endregion
        }
    }
    
    /// <summary>
    /// Request to write user parameters: a required reference plus the CommunicationData to send,
    /// which is also the one child element checked after parsing.
    /// </summary>
    [System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class WriteUserParameterRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }

        public System.Guid communicationReference {
            get;
            set;
        }

        /// <summary>
        /// The parameter data to write; after parsing, ExpectElement receives true when it is still
        /// null.
        /// </summary>
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData fdt_CommunicationData {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            #region Generated Code
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "WriteUserParameterRequest", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool communicationReference = false;
            for (int i = reader.AttributeCount-1; i >= 0; i--) {
                reader.MoveToAttribute(i); // Move to attribute by index.
                switch (string.Intern(reader.Name)) {
                    case "xmlns": break; // Ignore namespace attribute.
                    case "fdt:nodeId": {
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    }
                    case "communicationReference": {
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReference = true;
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
            SerializerHelper.ExpectAttribute(!communicationReference, "communicationReference");
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement: {
                            // End of element.
                            return;
                        }
                        case System.Xml.XmlNodeType.Element: {
                            switch (string.Intern(reader.LocalName)) {
                                // Handled as in ReadUserParameterResponse: a new CommunicationData
                                // reads itself, and a repeated element replaces the earlier one.
                                case "CommunicationData": {
                                    this.fdt_CommunicationData = new global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData();
                                    this.fdt_CommunicationData.ReadXml(reader);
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
            SerializerHelper.ExpectElement((this.fdt_CommunicationData == null), "CommunicationData");
            #endregion
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            #region Generated Code
            writer.WriteStartElement("WriteUserParameterRequest", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            // Write normal attributes.
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            // Write elements.
            if (this.fdt_CommunicationData != null) {
                // An unset payload is skipped, so a new instance writes an element with the
                // reference attribute and no CommunicationData child.
                this.fdt_CommunicationData.WriteXml(writer);
            }
            writer.WriteEndElement();
            #endregion
        }
    }
}
