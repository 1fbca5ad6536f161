/*
 * Maps the elements of one Interbus scan identification XML schema to classes, each implementing
 * IXmlSerializable with hand-written ReadXml and WriteXml. The leaf classes each carry one
 * attribute, parsed into a byte, a ulong or a string. The two container classes,
 * ScanIdentification_IBS and ScanIdentification_IBS_PCP, read an optional configuredState
 * attribute and then pass the same XmlReader to each child's ReadXml, checking their required
 * children once the loop ends. Every ReadXml starts with the reader on its element's start tag and
 * stops on that element's last node, so the caller's next Read continues with the following
 * sibling. WriteXml writes elements in the scan schema namespace but their attributes in a
 * different ident schema namespace.
 */
namespace BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema {

    /// <summary>
    /// Holds one byte taken from the PALength attribute of a ParamLength element that may have no
    /// content; ScanIdentification_IBS_PCP creates one for each ParamLength child it meets.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class ParamLength : global::System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        /// <summary>
        /// A byte covers only 0 to 255, and its default 0 can't be told apart from a missing
        /// attribute, so ReadXml tracks presence in a separate flag rather than on this property.
        /// </summary>
        public byte ibsident_PALength {get; set;}
        /// <summary>
        /// No schema is supplied; the reading and writing below are done by hand and don't depend
        /// on one.
        /// </summary>
        public global::System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        /// <summary>
        /// Precondition: the reader is on the ParamLength start tag. On return it is on the
        /// matching end tag, or still inside the start tag when the element is written as empty.
        /// The enclosing loop's next Read therefore moves past this element.
        /// </summary>
        public void ReadXml(global::System.Xml.XmlReader reader) {
            // The helper gets the node type, local name and namespace that the current node should
            // have before any attribute is touched.
            SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "ParamLength", "x-schema:FDTInterbusScanIdentSchema.xml");
            // Read before any MoveToAttribute call, because once the reader sits on an attribute
            // IsEmptyElement reports false. Reading it later would send an empty <ParamLength
            // .../> into the content loop, and that loop would consume the nodes that follow it.
            global::System.Boolean isEmpty = reader.IsEmptyElement;
            // Needed because a byte has no null state; it becomes true only when the PALength
            // attribute is found.
            global::System.Boolean seen_ibsident_PALength = false;
            {
                // Walks the attributes from the last index down to 0. Each name is handled on its
                // own, so the order doesn't change the result. When any attributes exist, the
                // reader is left on the one at index 0.
                for (int i = reader.AttributeCount - 1; i >= 0; --i) {
                    reader.MoveToAttribute(i);
                    // Switches on Name, the qualified name with its prefix, not on LocalName. The
                    // attribute is therefore recognised only when it is written with the exact
                    // prefix ibsident; the same local name under another prefix goes to the
                    // default branch.
                    switch (string.Intern(reader.Name)) {
                        // A default namespace declaration on the element is accepted and ignored.
                        case "xmlns": {
                            break;
                        }
                        case "ibsident:PALength": {
                            // Parsed with the invariant culture, so "12" gives 12 on any machine
                            // locale. "300" is out of the byte range and raises OverflowException
                            // from byte.Parse, and "abc" raises FormatException; either exception
                            // leaves ReadXml at this point.
                            ibsident_PALength = byte.Parse(string.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                            seen_ibsident_PALength = true;
                            break;
                        }
                        default: {
                            // Prefixed namespace declarations such as xmlns:ibsident are skipped
                            // here; any other attribute is reported to the helper.
                            if (reader.Prefix == "xmlns") {
                            } else {
                                SerializerHelper.UnexpectedAttribute(reader);
                            }
                            break;
                        }
                    }
                }
            }
            // The helper receives true exactly when no ibsident:PALength attribute was seen; the
            // value 0 itself counts as present.
            SerializerHelper.ExpectAttribute(!seen_ibsident_PALength, "PALength");
            // An empty element has no content and no end tag, so the loop is skipped and the
            // reader stays within the start tag.
            if (isEmpty == false) {
                // Read from an attribute position moves to the element's first content node.
                while (reader.Read() == true) {
                    // Stops at the first end tag and leaves the reader on it, so the caller's next
                    // Read steps past this element.
                    if (reader.NodeType == global::System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case global::System.Xml.XmlNodeType.Element: {
                            // No child elements are defined for ParamLength, so every element
                            // found inside reaches the default branch.
                            switch (string.Intern(reader.LocalName)) {
                                default: {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        // Only whitespace and comments are ignored; text, CDATA, significant
                        // whitespace and processing instructions all go to the default branch.
                        case global::System.Xml.XmlNodeType.Whitespace:
                        case global::System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The attribute is written in the ident schema namespace, not the element's own. The
        /// writer chooses the prefix for it, while ReadXml matches the literal text
        /// ibsident:PALength, so a written document reads back only when ibsident is the prefix in
        /// scope for that namespace.
        /// </summary>
        public void WriteXml(global::System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ParamLength", "x-schema:FDTInterbusScanIdentSchema.xml");
            // Uses invariant formatting, matching the parse in ReadXml: a value of 12 is written
            // as "12".
            writer.WriteAttributeString("PALength", "x-schema:FDTInterbusIdentSchema.xml", ibsident_PALength.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Holds the hardwareRevision attribute as a string; this is the string form of the leaf
    /// pattern, where null rather than a flag marks a missing attribute.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class IdHardwareRevision : global::System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        /// <summary>
        /// Stays null until ReadXml finds the attribute; the text is kept as written, without
        /// parsing or trimming.
        /// </summary>
        public string ibsident_hardwareRevision {get; set;}
        public global::System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        public void ReadXml(global::System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "IdHardwareRevision", "x-schema:FDTInterbusScanIdentSchema.xml");
            // Captured before the attribute loop for the same reason as in ParamLength: after
            // MoveToAttribute, IsEmptyElement no longer describes the element.
            global::System.Boolean isEmpty = reader.IsEmptyElement;
            {
                for (int i = reader.AttributeCount - 1; i >= 0; --i) {
                    reader.MoveToAttribute(i);
                    switch (string.Intern(reader.Name)) {
                        case "xmlns": {
                            break;
                        }
                        case "ibsident:hardwareRevision": {
                            // The value is interned and stored verbatim, so any text is accepted
                            // here.
                            ibsident_hardwareRevision = string.Intern(reader.Value);
                            break;
                        }
                        default: {
                            if (reader.Prefix == "xmlns") {
                            } else {
                                SerializerHelper.UnexpectedAttribute(reader);
                            }
                            break;
                        }
                    }
                }
            }
            // The missing check works only because the property is null on entry. The container
            // classes always construct a fresh instance before calling ReadXml, but an instance
            // reused with a value already set would pass without the attribute.
            SerializerHelper.ExpectAttribute(ibsident_hardwareRevision == null, "hardwareRevision");
            if (isEmpty == false) {
                while (reader.Read() == true) {
                    if (reader.NodeType == global::System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case global::System.Xml.XmlNodeType.Element: {
                            switch (string.Intern(reader.LocalName)) {
                                default: {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case global::System.Xml.XmlNodeType.Whitespace:
                        case global::System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
        }
        public void WriteXml(global::System.Xml.XmlWriter writer) {
            writer.WriteStartElement("IdHardwareRevision", "x-schema:FDTInterbusScanIdentSchema.xml");
            // Written from the property as it is, in the ident schema namespace.
            writer.WriteAttributeString("hardwareRevision", "x-schema:FDTInterbusIdentSchema.xml", ibsident_hardwareRevision);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Same string pattern as IdHardwareRevision, for the orderId attribute of an OrderId element;
    /// this class isn't used by either container shown here.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class OrderId : global::System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string ibsident_orderId {get; set;}
        public global::System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        public void ReadXml(global::System.Xml.XmlReader reader) {
            // The element must be named OrderId in the scan schema namespace.
            SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "OrderId", "x-schema:FDTInterbusScanIdentSchema.xml");
            global::System.Boolean isEmpty = reader.IsEmptyElement;
            {
                for (int i = reader.AttributeCount - 1; i >= 0; --i) {
                    reader.MoveToAttribute(i);
                    switch (string.Intern(reader.Name)) {
                        case "xmlns": {
                            break;
                        }
                        case "ibsident:orderId": {
                            // Interned and stored without any format check.
                            ibsident_orderId = string.Intern(reader.Value);
                            break;
                        }
                        default: {
                            if (reader.Prefix == "xmlns") {
                            } else {
                                SerializerHelper.UnexpectedAttribute(reader);
                            }
                            break;
                        }
                    }
                }
            }
            // Passes true when orderId was not seen, relying on a fresh instance whose property
            // starts as null.
            SerializerHelper.ExpectAttribute(ibsident_orderId == null, "orderId");
            if (isEmpty == false) {
                while (reader.Read() == true) {
                    if (reader.NodeType == global::System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case global::System.Xml.XmlNodeType.Element: {
                            switch (string.Intern(reader.LocalName)) {
                                default: {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case global::System.Xml.XmlNodeType.Whitespace:
                        case global::System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Round-tripping needs the prefix ibsident for the ident namespace, as in
        /// ParamLength.WriteXml.
        /// </summary>
        public void WriteXml(global::System.Xml.XmlWriter writer) {
            writer.WriteStartElement("OrderId", "x-schema:FDTInterbusScanIdentSchema.xml");
            writer.WriteAttributeString("orderId", "x-schema:FDTInterbusIdentSchema.xml", ibsident_orderId);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Holds a ulong read from the vendorId attribute of a VendorId element; it follows the numeric
    /// pattern of ParamLength with a wider type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class VendorId : global::System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        /// <summary>
        /// The range is 0 to 18446744073709551615. As with ParamLength, 0 is a valid value, so
        /// presence is tracked by a flag in ReadXml rather than on this property.
        /// </summary>
        public ulong ibsident_vendorId {get; set;}
        public global::System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        public void ReadXml(global::System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "VendorId", "x-schema:FDTInterbusScanIdentSchema.xml");
            global::System.Boolean isEmpty = reader.IsEmptyElement;
            // Becomes true only when ibsident:vendorId is matched, even when its value parses to
            // 0.
            global::System.Boolean seen_ibsident_vendorId = false;
            {
                for (int i = reader.AttributeCount - 1; i >= 0; --i) {
                    reader.MoveToAttribute(i);
                    switch (string.Intern(reader.Name)) {
                        case "xmlns": {
                            break;
                        }
                        case "ibsident:vendorId": {
                            // Invariant culture keeps the parse independent of the machine's
                            // locale. "4294967296" fits, because it is beyond the 32-bit range but
                            // within ulong; "-1" raises OverflowException, since ulong has no
                            // negative values.
                            ibsident_vendorId = ulong.Parse(string.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                            seen_ibsident_vendorId = true;
                            break;
                        }
                        default: {
                            if (reader.Prefix == "xmlns") {
                            } else {
                                SerializerHelper.UnexpectedAttribute(reader);
                            }
                            break;
                        }
                    }
                }
            }
            // The required check is driven by the flag, not by the value.
            SerializerHelper.ExpectAttribute(!seen_ibsident_vendorId, "vendorId");
            if (isEmpty == false) {
                while (reader.Read() == true) {
                    if (reader.NodeType == global::System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case global::System.Xml.XmlNodeType.Element: {
                            switch (string.Intern(reader.LocalName)) {
                                default: {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case global::System.Xml.XmlNodeType.Whitespace:
                        case global::System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
        }
        public void WriteXml(global::System.Xml.XmlWriter writer) {
            writer.WriteStartElement("VendorId", "x-schema:FDTInterbusScanIdentSchema.xml");
            // Invariant formatting writes plain digits with no group separators, for example
            // "4294967296".
            writer.WriteAttributeString("vendorId", "x-schema:FDTInterbusIdentSchema.xml", ibsident_vendorId.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Same string pattern as IdHardwareRevision, for the deviceFamily attribute; neither container
    /// shown here refers to this class.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class DeviceFamily : global::System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string ibsident_deviceFamily {get; set;}
        public global::System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        public void ReadXml(global::System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "DeviceFamily", "x-schema:FDTInterbusScanIdentSchema.xml");
            global::System.Boolean isEmpty = reader.IsEmptyElement;
            {
                for (int i = reader.AttributeCount - 1; i >= 0; --i) {
                    reader.MoveToAttribute(i);
                    switch (string.Intern(reader.Name)) {
                        case "xmlns": {
                            break;
                        }
                        case "ibsident:deviceFamily": {
                            // Any text is accepted and interned.
                            ibsident_deviceFamily = string.Intern(reader.Value);
                            break;
                        }
                        default: {
                            if (reader.Prefix == "xmlns") {
                            } else {
                                SerializerHelper.UnexpectedAttribute(reader);
                            }
                            break;
                        }
                    }
                }
            }
            // Passes true when deviceFamily is absent, assuming the property started as null.
            SerializerHelper.ExpectAttribute(ibsident_deviceFamily == null, "deviceFamily");
            if (isEmpty == false) {
                while (reader.Read() == true) {
                    if (reader.NodeType == global::System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case global::System.Xml.XmlNodeType.Element: {
                            switch (string.Intern(reader.LocalName)) {
                                default: {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case global::System.Xml.XmlNodeType.Whitespace:
                        case global::System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
        }
        public void WriteXml(global::System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DeviceFamily", "x-schema:FDTInterbusScanIdentSchema.xml");
            // The value is written in the ident namespace, like every other leaf attribute.
            writer.WriteAttributeString("deviceFamily", "x-schema:FDTInterbusIdentSchema.xml", ibsident_deviceFamily);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Same string pattern for the pcpVersion attribute of a PCPVersion element; the version text
    /// isn't parsed or validated.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class PCPVersion : global::System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string ibsident_pcpVersion {get; set;}
        public global::System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        public void ReadXml(global::System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "PCPVersion", "x-schema:FDTInterbusScanIdentSchema.xml");
            global::System.Boolean isEmpty = reader.IsEmptyElement;
            {
                for (int i = reader.AttributeCount - 1; i >= 0; --i) {
                    reader.MoveToAttribute(i);
                    // Matching is on the qualified name, so the attribute must carry the ibsident
                    // prefix to be taken.
                    switch (string.Intern(reader.Name)) {
                        case "xmlns": {
                            break;
                        }
                        case "ibsident:pcpVersion": {
                            ibsident_pcpVersion = string.Intern(reader.Value);
                            break;
                        }
                        default: {
                            if (reader.Prefix == "xmlns") {
                            } else {
                                SerializerHelper.UnexpectedAttribute(reader);
                            }
                            break;
                        }
                    }
                }
            }
            // The required check uses the null state of a freshly constructed instance.
            SerializerHelper.ExpectAttribute(ibsident_pcpVersion == null, "pcpVersion");
            if (isEmpty == false) {
                while (reader.Read() == true) {
                    if (reader.NodeType == global::System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case global::System.Xml.XmlNodeType.Element: {
                            switch (string.Intern(reader.LocalName)) {
                                default: {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case global::System.Xml.XmlNodeType.Whitespace:
                        case global::System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
        }
        public void WriteXml(global::System.Xml.XmlWriter writer) {
            writer.WriteStartElement("PCPVersion", "x-schema:FDTInterbusScanIdentSchema.xml");
            writer.WriteAttributeString("pcpVersion", "x-schema:FDTInterbusIdentSchema.xml", ibsident_pcpVersion);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Same string pattern for the commProfile attribute of a CommProfile element.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class CommProfile : global::System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string ibsident_commProfile {get; set;}
        public global::System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        public void ReadXml(global::System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "CommProfile", "x-schema:FDTInterbusScanIdentSchema.xml");
            global::System.Boolean isEmpty = reader.IsEmptyElement;
            {
                for (int i = reader.AttributeCount - 1; i >= 0; --i) {
                    reader.MoveToAttribute(i);
                    switch (string.Intern(reader.Name)) {
                        case "xmlns": {
                            break;
                        }
                        case "ibsident:commProfile": {
                            // Stored verbatim; no set of allowed profiles is checked here.
                            ibsident_commProfile = string.Intern(reader.Value);
                            break;
                        }
                        default: {
                            if (reader.Prefix == "xmlns") {
                            } else {
                                SerializerHelper.UnexpectedAttribute(reader);
                            }
                            break;
                        }
                    }
                }
            }
            // The helper gets true when the attribute is missing.
            SerializerHelper.ExpectAttribute(ibsident_commProfile == null, "commProfile");
            if (isEmpty == false) {
                while (reader.Read() == true) {
                    if (reader.NodeType == global::System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case global::System.Xml.XmlNodeType.Element: {
                            switch (string.Intern(reader.LocalName)) {
                                default: {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case global::System.Xml.XmlNodeType.Whitespace:
                        case global::System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
        }
        public void WriteXml(global::System.Xml.XmlWriter writer) {
            writer.WriteStartElement("CommProfile", "x-schema:FDTInterbusScanIdentSchema.xml");
            writer.WriteAttributeString("commProfile", "x-schema:FDTInterbusIdentSchema.xml", ibsident_commProfile);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Same string pattern for the manufacturerSpecificExtension attribute. Both containers accept
    /// this element as an optional child, but once it is present its attribute is required.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class ManufacturerSpecificExtension : global::System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string ibsident_manufacturerSpecificExtension {get; set;}
        public global::System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        public void ReadXml(global::System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "ManufacturerSpecificExtension", "x-schema:FDTInterbusScanIdentSchema.xml");
            global::System.Boolean isEmpty = reader.IsEmptyElement;
            {
                for (int i = reader.AttributeCount - 1; i >= 0; --i) {
                    reader.MoveToAttribute(i);
                    switch (string.Intern(reader.Name)) {
                        case "xmlns": {
                            break;
                        }
                        case "ibsident:manufacturerSpecificExtension": {
                            // The extension text is kept as one opaque string.
                            ibsident_manufacturerSpecificExtension = string.Intern(reader.Value);
                            break;
                        }
                        default: {
                            if (reader.Prefix == "xmlns") {
                            } else {
                                SerializerHelper.UnexpectedAttribute(reader);
                            }
                            break;
                        }
                    }
                }
            }
            // Applies only when the element appears, because the containers never call ReadXml for
            // an absent optional child.
            SerializerHelper.ExpectAttribute(ibsident_manufacturerSpecificExtension == null, "manufacturerSpecificExtension");
            if (isEmpty == false) {
                while (reader.Read() == true) {
                    if (reader.NodeType == global::System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case global::System.Xml.XmlNodeType.Element: {
                            switch (string.Intern(reader.LocalName)) {
                                default: {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case global::System.Xml.XmlNodeType.Whitespace:
                        case global::System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
        }
        public void WriteXml(global::System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ManufacturerSpecificExtension", "x-schema:FDTInterbusScanIdentSchema.xml");
            writer.WriteAttributeString("manufacturerSpecificExtension", "x-schema:FDTInterbusIdentSchema.xml", ibsident_manufacturerSpecificExtension);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Holds a scan result with an optional configuredState attribute and up to five child
    /// elements, of which IdAddress, IdBusProtocol and TypeIDIBS are required. It reads by
    /// delegating each recognised child element to that child type's own ReadXml.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class ScanIdentification_IBS : global::System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        /// <summary>
        /// Only meaningful when configuredStateSpecified is true. An enum's default value can't
        /// signal absence, so code that sets this property must also set the flag, or WriteXml will
        /// omit it.
        /// </summary>
        public configuredState configuredState {get; set;}
        /// <summary>
        /// Set to true by ReadXml when the attribute is present; WriteXml tests it before writing
        /// configuredState.
        /// </summary>
        public bool configuredStateSpecified {get; set;}
        /// <summary>
        /// An optional child from the FDT data types schema namespace; it is read and written by
        /// its own class.
        /// </summary>
        public global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError {get; set;}
        public global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.IdAddress IdAddress {get; set;}
        public global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.IdBusProtocol IdBusProtocol {get; set;}
        public global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.TypeIDIBS TypeIDIBS {get; set;}
        /// <summary>
        /// Optional here; ReadXml runs no required check on it.
        /// </summary>
        public global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.ManufacturerSpecificExtension ManufacturerSpecificExtension {get; set;}
        public global::System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        public void ReadXml(global::System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "ScanIdentification_IBS", "x-schema:FDTInterbusScanIdentSchema.xml");
            // Captured before the attribute loop, since an empty ScanIdentification_IBS would
            // otherwise be treated as having content.
            global::System.Boolean isEmpty = reader.IsEmptyElement;
            {
                for (int i = reader.AttributeCount - 1; i >= 0; --i) {
                    reader.MoveToAttribute(i);
                    // configuredState is matched without a prefix, so the attribute must be in no
                    // namespace, which is how WriteXml writes it.
                    switch (string.Intern(reader.Name)) {
                        case "xmlns": {
                            break;
                        }
                        case "configuredState": {
                            // The text is converted by the enumeration helper and the Specified
                            // flag is set right after, so the two stay paired.
                            this.configuredState = EnumerationHelper.ParseconfiguredState(string.Intern(reader.Value));
                            configuredStateSpecified = true;
                            break;
                        }
                        default: {
                            if (reader.Prefix == "xmlns") {
                            } else {
                                SerializerHelper.UnexpectedAttribute(reader);
                            }
                            break;
                        }
                    }
                }
            }
            // An empty element skips the child loop, and the required-element checks after it then
            // receive true for all three required children.
            if (isEmpty == false) {
                while (reader.Read() == true) {
                    if (reader.NodeType == global::System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case global::System.Xml.XmlNodeType.Element: {
                            // Children are matched by LocalName only, so their prefix isn't
                            // checked here; each child's ReadXml checks its own namespace.
                            // Children may appear in any order, and a repeated element replaces
                            // the one read earlier.
                            switch (string.Intern(reader.LocalName)) {
                                case "CommunicationError": {
                                    // A new instance for each occurrence lets the child's own
                                    // required checks start from null or unset state.
                                    fdt_CommunicationError = new global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError();
                                    // The child's ReadXml reads through its own end tag; the next
                                    // Read of this loop then moves on to the following sibling.
                                    fdt_CommunicationError.ReadXml(reader);
                                    break;
                                }
                                case "IdAddress": {
                                    this.IdAddress = new global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.IdAddress();
                                    // IdAddress is read by its own class, which has no other role
                                    // in this method.
                                    this.IdAddress.ReadXml(reader);
                                    break;
                                }
                                case "IdBusProtocol": {
                                    this.IdBusProtocol = new global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.IdBusProtocol();
                                    this.IdBusProtocol.ReadXml(reader);
                                    break;
                                }
                                case "TypeIDIBS": {
                                    this.TypeIDIBS = new global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.TypeIDIBS();
                                    // TypeIDIBS appears only in this container; the PCP variant
                                    // reads its identifying fields as separate elements instead.
                                    this.TypeIDIBS.ReadXml(reader);
                                    break;
                                }
                                case "ManufacturerSpecificExtension": {
                                    this.ManufacturerSpecificExtension = new global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.ManufacturerSpecificExtension();
                                    // Accepted at any position among the children, like every
                                    // other child element here.
                                    this.ManufacturerSpecificExtension.ReadXml(reader);
                                    break;
                                }
                                default: {
                                    // Any element name not listed above, such as ParamLength,
                                    // which only the PCP variant accepts, is reported to the
                                    // helper.
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case global::System.Xml.XmlNodeType.Whitespace:
                        case global::System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
            // Run after the loop so order doesn't matter: each required child is checked by
            // whether its property is still null. CommunicationError and
            // ManufacturerSpecificExtension are left out of these checks, which makes them
            // optional.
            SerializerHelper.ExpectElement(this.IdAddress == null, "IdAddress");
            SerializerHelper.ExpectElement(this.IdBusProtocol == null, "IdBusProtocol");
            SerializerHelper.ExpectElement(this.TypeIDIBS == null, "TypeIDIBS");
        }
        /// <summary>
        /// Writes the attribute first, then the children in a fixed order. A null child is skipped,
        /// even a required one, so an incompletely filled object produces XML that ReadXml would
        /// flag as missing elements.
        /// </summary>
        public void WriteXml(global::System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ScanIdentification_IBS", "x-schema:FDTInterbusScanIdentSchema.xml");
            if (configuredStateSpecified == true) {
                // A null namespace writes configuredState unprefixed, which matches the unprefixed
                // name ReadXml looks for.
                writer.WriteAttributeString("configuredState", null, EnumerationHelper.ToString(this.configuredState));
            }
            if (fdt_CommunicationError != null) {
                fdt_CommunicationError.WriteXml(writer);
            }
            if (this.IdAddress != null) {
                this.IdAddress.WriteXml(writer);
            }
            if (this.IdBusProtocol != null) {
                this.IdBusProtocol.WriteXml(writer);
            }
            if (this.TypeIDIBS != null) {
                this.TypeIDIBS.WriteXml(writer);
            }
            if (this.ManufacturerSpecificExtension != null) {
                this.ManufacturerSpecificExtension.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// The PCP form of the scan result. Like ScanIdentification_IBS it has the optional
    /// configuredState, CommunicationError and ManufacturerSpecificExtension and the required
    /// IdAddress and IdBusProtocol. In place of TypeIDIBS it requires six more children:
    /// IdManufacturer, IdTypeID, IdSoftwareRevision, IdentCode, ProcessLength and ParamLength.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class ScanIdentification_IBS_PCP : global::System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        /// <summary>
        /// Paired with configuredStateSpecified in the same way as in ScanIdentification_IBS;
        /// setting one without the other changes what WriteXml emits.
        /// </summary>
        public configuredState configuredState {get; set;}
        public bool configuredStateSpecified {get; set;}
        public global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError {get; set;}
        public global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.IdAddress IdAddress {get; set;}
        public global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.IdBusProtocol IdBusProtocol {get; set;}
        public global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.IdManufacturer IdManufacturer {get; set;}
        public global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.IdTypeID IdTypeID {get; set;}
        public global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.IdSoftwareRevision IdSoftwareRevision {get; set;}
        public global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.IdentCode IdentCode {get; set;}
        public global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.ProcessLength ProcessLength {get; set;}
        /// <summary>
        /// Read through ParamLength.ReadXml, which demands the ibsident:PALength attribute.
        /// </summary>
        public global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.ParamLength ParamLength {get; set;}
        /// <summary>
        /// Optional, like in the non-PCP container.
        /// </summary>
        public global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.ManufacturerSpecificExtension ManufacturerSpecificExtension {get; set;}
        public global::System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        public void ReadXml(global::System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "ScanIdentification_IBS_PCP", "x-schema:FDTInterbusScanIdentSchema.xml");
            // Captured before the attribute loop moves the reader off the element node.
            global::System.Boolean isEmpty = reader.IsEmptyElement;
            {
                for (int i = reader.AttributeCount - 1; i >= 0; --i) {
                    reader.MoveToAttribute(i);
                    // Only xmlns, configuredState and prefixed namespace declarations are accepted
                    // on this element.
                    switch (string.Intern(reader.Name)) {
                        case "xmlns": {
                            break;
                        }
                        case "configuredState": {
                            // Parsed by the same helper as in ScanIdentification_IBS, with the
                            // flag set right after.
                            this.configuredState = EnumerationHelper.ParseconfiguredState(string.Intern(reader.Value));
                            configuredStateSpecified = true;
                            break;
                        }
                        default: {
                            if (reader.Prefix == "xmlns") {
                            } else {
                                SerializerHelper.UnexpectedAttribute(reader);
                            }
                            break;
                        }
                    }
                }
            }
            if (isEmpty == false) {
                // Reads children until this element's end tag; each child's ReadXml leaves the
                // reader on that child's last node.
                while (reader.Read() == true) {
                    if (reader.NodeType == global::System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case global::System.Xml.XmlNodeType.Element: {
                            // Dispatch uses LocalName, so a child's namespace is checked only by
                            // its own Expect call; a later duplicate replaces an earlier one.
                            switch (string.Intern(reader.LocalName)) {
                                // CommunicationError comes from the FDT data types namespace and
                                // is optional.
                                case "CommunicationError": {
                                    fdt_CommunicationError = new global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError();
                                    fdt_CommunicationError.ReadXml(reader);
                                    break;
                                }
                                case "IdAddress": {
                                    this.IdAddress = new global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.IdAddress();
                                    this.IdAddress.ReadXml(reader);
                                    break;
                                }
                                case "IdBusProtocol": {
                                    this.IdBusProtocol = new global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.IdBusProtocol();
                                    this.IdBusProtocol.ReadXml(reader);
                                    break;
                                }
                                case "IdManufacturer": {
                                    this.IdManufacturer = new global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.IdManufacturer();
                                    this.IdManufacturer.ReadXml(reader);
                                    break;
                                }
                                case "IdTypeID": {
                                    this.IdTypeID = new global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.IdTypeID();
                                    this.IdTypeID.ReadXml(reader);
                                    break;
                                }
                                case "IdSoftwareRevision": {
                                    this.IdSoftwareRevision = new global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.IdSoftwareRevision();
                                    this.IdSoftwareRevision.ReadXml(reader);
                                    break;
                                }
                                // IdentCode is read by its own class; this method only stores the
                                // result.
                                case "IdentCode": {
                                    this.IdentCode = new global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.IdentCode();
                                    this.IdentCode.ReadXml(reader);
                                    break;
                                }
                                case "ProcessLength": {
                                    this.ProcessLength = new global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.ProcessLength();
                                    this.ProcessLength.ReadXml(reader);
                                    break;
                                }
                                // A fresh ParamLength is created, so its presence flag starts
                                // false and the PALength check in its ReadXml is meaningful.
                                case "ParamLength": {
                                    this.ParamLength = new global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.ParamLength();
                                    this.ParamLength.ReadXml(reader);
                                    break;
                                }
                                case "ManufacturerSpecificExtension": {
                                    this.ManufacturerSpecificExtension = new global::BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema.ManufacturerSpecificExtension();
                                    this.ManufacturerSpecificExtension.ReadXml(reader);
                                    break;
                                }
                                // TypeIDIBS, which the non-PCP container accepts, isn't listed
                                // here and reaches this branch.
                                default: {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case global::System.Xml.XmlNodeType.Whitespace:
                        case global::System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
            // The eight required children are checked after the loop, each by whether its property
            // is still null. An empty element without content makes all eight checks receive true.
            SerializerHelper.ExpectElement(this.IdAddress == null, "IdAddress");
            SerializerHelper.ExpectElement(this.IdBusProtocol == null, "IdBusProtocol");
            SerializerHelper.ExpectElement(this.IdManufacturer == null, "IdManufacturer");
            SerializerHelper.ExpectElement(this.IdTypeID == null, "IdTypeID");
            SerializerHelper.ExpectElement(this.IdSoftwareRevision == null, "IdSoftwareRevision");
            SerializerHelper.ExpectElement(this.IdentCode == null, "IdentCode");
            SerializerHelper.ExpectElement(this.ProcessLength == null, "ProcessLength");
            SerializerHelper.ExpectElement(this.ParamLength == null, "ParamLength");
        }
        /// <summary>
        /// The attribute is written first and the children in fixed order; a null child is skipped,
        /// so output for an incomplete object lacks elements that ReadXml treats as required.
        /// </summary>
        public void WriteXml(global::System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ScanIdentification_IBS_PCP", "x-schema:FDTInterbusScanIdentSchema.xml");
            if (configuredStateSpecified == true) {
                // Unprefixed and in no namespace, matching the attribute name ReadXml switches on.
                writer.WriteAttributeString("configuredState", null, EnumerationHelper.ToString(this.configuredState));
            }
            if (fdt_CommunicationError != null) {
                fdt_CommunicationError.WriteXml(writer);
            }
            if (this.IdAddress != null) {
                this.IdAddress.WriteXml(writer);
            }
            if (this.IdBusProtocol != null) {
                this.IdBusProtocol.WriteXml(writer);
            }
            if (this.IdManufacturer != null) {
                this.IdManufacturer.WriteXml(writer);
            }
            if (this.IdTypeID != null) {
                this.IdTypeID.WriteXml(writer);
            }
            if (this.IdSoftwareRevision != null) {
                this.IdSoftwareRevision.WriteXml(writer);
            }
            if (this.IdentCode != null) {
                this.IdentCode.WriteXml(writer);
            }
            if (this.ProcessLength != null) {
                this.ProcessLength.WriteXml(writer);
            }
            // Written through ParamLength.WriteXml, whose attribute goes into the ident namespace.
            if (this.ParamLength != null) {
                this.ParamLength.WriteXml(writer);
            }
            if (this.ManufacturerSpecificExtension != null) {
                this.ManufacturerSpecificExtension.WriteXml(writer);
            }
            // Closes the element; the children written above are nested inside it.
            writer.WriteEndElement();
        }
    }
}
