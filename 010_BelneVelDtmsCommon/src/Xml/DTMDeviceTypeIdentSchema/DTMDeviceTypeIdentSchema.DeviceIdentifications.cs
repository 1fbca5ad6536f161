/*
 * Reads and writes device-type identification XML as a tree of plain objects, one class per
 * element of the DTMDeviceTypeIdentSchema namespace. DTMDeviceTypeIdentRoot is the entry point: it
 * parses, loads, saves or prints through SerializerHelper, and its ReadXml walks the "FDT" root
 * and collects DeviceIdentification items, which in turn build their Id* children by calling each
 * child's ReadXml while the shared XmlReader sits on that child's start tag. Every ReadXml follows
 * one pattern: check the current element, scan attributes by qualified name, then loop over child
 * nodes until an end tag, leaving the reader on it for the caller's next Read. WriteXml mirrors
 * this top-down, and the prefixed attribute names that ReadXml matches depend on the root writer
 * binding those prefixes.
 */
namespace BelneVel.Dtms.Common.Xml.DTMDeviceTypeIdentSchema
{
    #pragma warning disable 1591

    /// <summary>
    /// Maps one IdSoftwareRevision element: an optional value attribute, a required
    /// protocolSpecificName attribute, both in the DTMIdentSchema namespace, and any number of
    /// RegExpr child elements. IdHardwareRevision and IdDTMSupportLevel below have the same members
    /// and logic and differ only in their element name, so a change to one usually has to be made
    /// in all three.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class IdSoftwareRevision : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        /// <summary>
        /// Stays null when the value attribute is absent; WriteXml then leaves the attribute out
        /// rather than writing it empty.
        /// </summary>
        private System.String ident_valueField;
        private System.String ident_protocolSpecificNameField;
		/// <summary>
		/// Null on a freshly constructed instance; after ReadXml it always holds an array, possibly
		/// of length zero.
		/// </summary>
		private BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr[] ident_RegExprField;

        public IdSoftwareRevision()
        {
        }

        public System.String ident_value
        {
            get
            {
                return this.ident_valueField;
            }
            set
            {
                this.ident_valueField = value;
            }
        }

        public System.String ident_protocolSpecificName
        {
            get
            {
                return this.ident_protocolSpecificNameField;
            }
            set
            {
                this.ident_protocolSpecificNameField = value;
            }
        }

        public BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr[] ident_RegExpr
        {
            get
            {
                return this.ident_RegExprField;
            }
            set
            {
                this.ident_RegExprField = value;
            }
        }

        /// <summary>
        /// Returns null, so no schema is supplied through this member; structure is enforced only
        /// by the hand-written checks in ReadXml.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema() 
        { 
            return(null); 
        }

        public void ReadXml(System.Xml.XmlReader reader) 
        {
            // Hands the helper the node type, element name and namespace the reader must be on
            // before any attribute or child is read.
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdSoftwareRevision", "x-schema:DTMDeviceTypeIdentSchema.xml");
            // Must be captured here, before MoveToAttribute: once the reader sits on an attribute,
            // IsEmptyElement no longer describes the element, and the child loop below would
            // wrongly start reading.
            bool empty = reader.IsEmptyElement;
            // handle attributes
            for (int i = reader.AttributeCount; i-- > 0; )
            {
                // The loop counts down with a post-decrement test: with three attributes, i takes
                // the values 2, 1 and 0 inside the body and the test fails at 0, so every
                // attribute is visited once, last to first.
                reader.MoveToAttribute(i);
                // Attributes are matched by qualified name, so the prefix must be literally
                // "ident"; the same namespace bound to any other prefix ends up in the default
                // branch. Child elements below are matched by local name instead.
                switch(string.Intern(reader.Name))
                {
                    // The default namespace declaration is an attribute to XmlReader too, so it is
                    // skipped here rather than reported.
                    case "xmlns":
                        break;
                    case ("ident:value"):
                    // Interning makes repeated identical values share one string instance across
                    // many parsed objects; the stored text is unchanged.
                    this.ident_value = string.Intern(reader.Value);
                    break;
                    case ("ident:protocolSpecificName"):
                    this.ident_protocolSpecificName = string.Intern(reader.Value);
                    break;
                    default:
                    // Prefixed namespace declarations such as xmlns:ident have the prefix "xmlns"
                    // and are skipped; every other unknown attribute is handed to
                    // UnexpectedAttribute.
                    if (reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
                    break;
                }
            }
            // The first argument is true exactly when protocolSpecificName was not seen; value
            // gets no such check because it is optional.
            SerializerHelper.ExpectAttribute(this.ident_protocolSpecificName == null, "protocolSpecificName");
            // handle element content
            System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr> ident_RegExprArray = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr>();
            // For an empty element the loop never runs and the reader stays where the attribute
            // scan left it; the RegExpr list stays empty and becomes a zero-length array below.
            if (!empty)
                while (reader.Read())
                {
                    switch(reader.NodeType)
                    {
                        // The first end tag seen closes this element; the reader is left on it so
                        // that the caller, such as DeviceIdentification.ReadXml, continues with
                        // its own Read from there. If Read returns false first, control reaches
                        // the same label.
                        case System.Xml.XmlNodeType.EndElement:
                            goto BreakLoop;
                        case System.Xml.XmlNodeType.Element:
                            // Only the local name is compared, so a RegExpr element in any
                            // namespace is accepted.
                            switch(reader.LocalName)
                            {
                                case "RegExpr":
                                // Each RegExpr occurrence is passed to ReadNew with the list, so
                                // repeated RegExpr elements accumulate rather than replace one
                                // another.
                                SerializerHelper.ReadNew<BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr>(ident_RegExprArray, reader);
                                break;
                                default: SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                            break;
                        // Comments and plain whitespace between children are ignored; text, CDATA
                        // and any other node type go to UnexpectedNodeType.
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default: SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            // Runs on every path out of the loop, including the empty-element case, so
            // ident_RegExpr is replaced even when no RegExpr was present.
            BreakLoop:
            this.ident_RegExpr = ident_RegExprArray.ToArray();
        }

        /// <summary>
        /// Writes the element, then value when set, then protocolSpecificName, then each RegExpr
        /// item, all inside one start and end tag.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("IdSoftwareRevision", "x-schema:DTMDeviceTypeIdentSchema.xml");
            // Omitting a null value keeps the output matching the input when the attribute was
            // absent on read.
            if (this.ident_value != null)
                writer.WriteAttributeString("value", "x-schema:DTMIdentSchema.xml", this.ident_value);

            // Written without a null check, unlike value. The attribute namespace must be bound to
            // the "ident" prefix where this is written, as DTMDeviceTypeIdentRoot.WriteXml does,
            // or ReadXml will not recognise the name when reading it back.
            writer.WriteAttributeString("protocolSpecificName", "x-schema:DTMIdentSchema.xml", this.ident_protocolSpecificName);
            // The null name and namespace pair is used for items written straight inside this
            // element; DeviceIdentification.WriteXml passes "IdValues" here instead, and its
            // ReadXml reads that element back through ReadList.
            SerializerHelper.WriteXml<BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr>(this.ident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Maps one IdHardwareRevision element with the same value, protocolSpecificName and RegExpr
    /// content as IdSoftwareRevision; only the expected and written element name differs.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class IdHardwareRevision : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        private System.String ident_valueField;
        private System.String ident_protocolSpecificNameField;
		private BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr[] ident_RegExprField;

        public IdHardwareRevision()
        {
        }

        public System.String ident_value
        {
            get
            {
                return this.ident_valueField;
            }
            set
            {
                this.ident_valueField = value;
            }
        }

        public System.String ident_protocolSpecificName
        {
            get
            {
                return this.ident_protocolSpecificNameField;
            }
            set
            {
                this.ident_protocolSpecificNameField = value;
            }
        }

        public BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr[] ident_RegExpr
        {
            get
            {
                return this.ident_RegExprField;
            }
            set
            {
                this.ident_RegExprField = value;
            }
        }

        public System.Xml.Schema.XmlSchema GetSchema() 
        { 
            return(null); 
        }

        public void ReadXml(System.Xml.XmlReader reader) 
        {
            // A reader positioned on an element of another name or namespace is handed to the
            // helper here, before any field of this object is touched.
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdHardwareRevision", "x-schema:DTMDeviceTypeIdentSchema.xml");
            bool empty = reader.IsEmptyElement;
            // handle attributes
            for (int i = reader.AttributeCount; i-- > 0; )
            {
                // MoveToAttribute moves the reader off the element node; the empty flag above was
                // taken before this for that reason.
                reader.MoveToAttribute(i);
                // Interning affects only which instance is used; the case labels compare string
                // content.
                switch(string.Intern(string.Intern(reader.Name)))
                {
                    case "xmlns":
                        break;
                    case ("ident:value"):
                    this.ident_value = string.Intern(reader.Value);
                    break;
                    case ("ident:protocolSpecificName"):
                    this.ident_protocolSpecificName = string.Intern(reader.Value);
                    break;
                    default:
                    if (reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
                    break;
                }
            }
            // A missing protocolSpecificName leaves the field null and makes this argument true; a
            // present but empty attribute is a non-null string and passes.
            SerializerHelper.ExpectAttribute(this.ident_protocolSpecificName == null, "protocolSpecificName");
            // handle element content
            System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr> ident_RegExprArray = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr>();
            // Anything other than RegExpr children, comments and whitespace inside this element
            // reaches one of the Unexpected* helpers in the loop.
            if (!empty)
                while (reader.Read())
                {
                    switch(reader.NodeType)
                    {
                        // Leaving the reader on this end tag rather than reading past it is what
                        // lets the caller's loop continue without skipping a sibling.
                        case System.Xml.XmlNodeType.EndElement:
                            goto BreakLoop;
                        case System.Xml.XmlNodeType.Element:
                            switch(reader.LocalName)
                            {
                                case "RegExpr":
                                // Every RegExpr found is appended to the local list; the property
                                // is assigned only after the loop.
                                SerializerHelper.ReadNew<BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr>(ident_RegExprArray, reader);
                                break;
                                default: SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default: SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            // A previously assigned ident_RegExpr array is discarded here and replaced by what
            // this read found.
            BreakLoop:
            this.ident_RegExpr = ident_RegExprArray.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // Same layout as IdSoftwareRevision.WriteXml, under the element name
            // IdHardwareRevision.
            writer.WriteStartElement("IdHardwareRevision", "x-schema:DTMDeviceTypeIdentSchema.xml");
            if (this.ident_value != null)
                writer.WriteAttributeString("value", "x-schema:DTMIdentSchema.xml", this.ident_value);

            // With protocolSpecificName null, this line still runs, so the attribute is emitted in
            // any case.
            writer.WriteAttributeString("protocolSpecificName", "x-schema:DTMIdentSchema.xml", this.ident_protocolSpecificName);
            // A RegExpr array produced by ReadXml is never null, so after a round trip this call
            // always receives an array, possibly empty.
            SerializerHelper.WriteXml<BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr>(this.ident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Maps an IdDTMSupportLevel element with string value and protocolSpecificName attributes and
    /// RegExpr children. It is separate from the idDTMSupportLevel attribute of
    /// DeviceIdentification, which is parsed into a typed value; DeviceIdentification.ReadXml has
    /// no case for an IdDTMSupportLevel child and passes one to UnexpectedElement.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class IdDTMSupportLevel : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        private System.String ident_valueField;
        private System.String ident_protocolSpecificNameField;
		private BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr[] ident_RegExprField;

        public IdDTMSupportLevel()
        {
        }

        public System.String ident_value
        {
            get
            {
                return this.ident_valueField;
            }
            set
            {
                this.ident_valueField = value;
            }
        }

        public System.String ident_protocolSpecificName
        {
            get
            {
                return this.ident_protocolSpecificNameField;
            }
            set
            {
                this.ident_protocolSpecificNameField = value;
            }
        }

        public BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr[] ident_RegExpr
        {
            get
            {
                return this.ident_RegExprField;
            }
            set
            {
                this.ident_RegExprField = value;
            }
        }

        public System.Xml.Schema.XmlSchema GetSchema() 
        { 
            return(null); 
        }

        /// <summary>
        /// Same read sequence as IdSoftwareRevision.ReadXml: element check, attribute scan,
        /// required-attribute check, child loop, then storing the collected RegExpr items.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader) 
        {
            // The element must be IdDTMSupportLevel in the DTMDeviceTypeIdentSchema namespace.
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdDTMSupportLevel", "x-schema:DTMDeviceTypeIdentSchema.xml");
            bool empty = reader.IsEmptyElement;
            // handle attributes
            for (int i = reader.AttributeCount; i-- > 0; )
            {
                // An element with no attributes skips this body entirely, because the test 0 > 0
                // fails on the first check.
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case ("ident:value"):
                    this.ident_value = string.Intern(reader.Value);
                    break;
                    case ("ident:protocolSpecificName"):
                    this.ident_protocolSpecificName = string.Intern(reader.Value);
                    break;
                    default:
                    if (reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
                    break;
                }
            }
            // Checked after the whole scan, since attributes can appear in any order.
            SerializerHelper.ExpectAttribute(this.ident_protocolSpecificName == null, "protocolSpecificName");
            // handle element content
            System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr> ident_RegExprArray = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr>();
            // Only an element that is not self-closing has children to read; a self-closing one
            // goes straight to the assignment after the label.
            if (!empty)
                while (reader.Read())
                {
                    switch(reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.EndElement:
                            // Exits both the switch and the while loop at once, which a plain
                            // break inside the switch could not do.
                            goto BreakLoop;
                        case System.Xml.XmlNodeType.Element:
                            switch(reader.LocalName)
                            {
                                case "RegExpr":
                                // The list is local, so a failing ReadNew leaves ident_RegExpr as
                                // it was before this call.
                                SerializerHelper.ReadNew<BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr>(ident_RegExprArray, reader);
                                break;
                                default: SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default: SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            // Converting the list gives the property an array sized to exactly the number of
            // RegExpr elements read, for example 2 for two RegExpr children.
            BreakLoop:
            this.ident_RegExpr = ident_RegExprArray.ToArray();
        }

        /// <summary>
        /// Output order is fixed: the value attribute if set, then protocolSpecificName, then the
        /// RegExpr items.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("IdDTMSupportLevel", "x-schema:DTMDeviceTypeIdentSchema.xml");
            if (this.ident_value != null)
                writer.WriteAttributeString("value", "x-schema:DTMIdentSchema.xml", this.ident_value);

            // The attribute goes in the DTMIdentSchema namespace while the element itself is in
            // DTMDeviceTypeIdentSchema.
            writer.WriteAttributeString("protocolSpecificName", "x-schema:DTMIdentSchema.xml", this.ident_protocolSpecificName);
            SerializerHelper.WriteXml<BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr>(this.ident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Maps one IdValue element: name and protocolSpecificName attributes are required, value is
    /// optional, and RegExpr children may repeat. Instances are collected by IdValues and by
    /// DeviceIdentification through its IdValues wrapper element.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class IdValue : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        /// <summary>
        /// Required on read; WriteXml writes it without a null check.
        /// </summary>
        private System.String ident_nameField;
        private System.String ident_valueField;
        private System.String ident_protocolSpecificNameField;
		private BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr[] ident_RegExprField;

        public IdValue()
        {
        }

        public System.String ident_name
        {
            get
            {
                return this.ident_nameField;
            }
            set
            {
                this.ident_nameField = value;
            }
        }

        public System.String ident_value
        {
            get
            {
                return this.ident_valueField;
            }
            set
            {
                this.ident_valueField = value;
            }
        }

        public System.String ident_protocolSpecificName
        {
            get
            {
                return this.ident_protocolSpecificNameField;
            }
            set
            {
                this.ident_protocolSpecificNameField = value;
            }
        }

        public BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr[] ident_RegExpr
        {
            get
            {
                return this.ident_RegExprField;
            }
            set
            {
                this.ident_RegExprField = value;
            }
        }

        public System.Xml.Schema.XmlSchema GetSchema() 
        { 
            return(null); 
        }

        public void ReadXml(System.Xml.XmlReader reader) 
        {
            // Checks the reader is on an IdValue start tag in the DTMDeviceTypeIdentSchema
            // namespace.
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdValue", "x-schema:DTMDeviceTypeIdentSchema.xml");
            bool empty = reader.IsEmptyElement;
            // handle attributes
            for (int i = reader.AttributeCount; i-- > 0; )
            {
                // With attributes ident:name, ident:value and ident:protocolSpecificName in that
                // order, the countdown visits protocolSpecificName first and name last; the result
                // is the same because each case only sets its own field.
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    // A second occurrence cannot overwrite this, since XML does not allow
                    // duplicate attributes on one element.
                    case ("ident:name"):
                    this.ident_name = string.Intern(reader.Value);
                    break;
                    case ("ident:value"):
                    this.ident_value = string.Intern(reader.Value);
                    break;
                    case ("ident:protocolSpecificName"):
                    this.ident_protocolSpecificName = string.Intern(reader.Value);
                    break;
                    default:
                    if (reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
                    break;
                }
            }
            // The two required attributes are checked in turn, name first, once the scan has
            // finished.
            SerializerHelper.ExpectAttribute(this.ident_name == null, "name");
            // If both are missing, the name check runs first; what the helper does with a true
            // argument decides whether this second check is reached.
            SerializerHelper.ExpectAttribute(this.ident_protocolSpecificName == null, "protocolSpecificName");
            // handle element content
            System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr> ident_RegExprArray = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr>();
            // The collected items start from an empty list on every call, never from the array
            // already in the property.
            if (!empty)
                while (reader.Read())
                {
                    switch(reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.EndElement:
                            goto BreakLoop;
                        case System.Xml.XmlNodeType.Element:
                            switch(reader.LocalName)
                            {
                                case "RegExpr":
                                SerializerHelper.ReadNew<BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr>(ident_RegExprArray, reader);
                                break;
                                default: SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default: SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            // After this assignment, ident_RegExpr reflects only the document just read.
            BreakLoop:
            this.ident_RegExpr = ident_RegExprArray.ToArray();
        }

        /// <summary>
        /// The name attribute is written first, then value when set, then protocolSpecificName,
        /// then RegExpr items.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("IdValue", "x-schema:DTMDeviceTypeIdentSchema.xml");
            // Unlike value, name is written in every case.
            writer.WriteAttributeString("name", "x-schema:DTMIdentSchema.xml", this.ident_name);
            if (this.ident_value != null)
                writer.WriteAttributeString("value", "x-schema:DTMIdentSchema.xml", this.ident_value);

            writer.WriteAttributeString("protocolSpecificName", "x-schema:DTMIdentSchema.xml", this.ident_protocolSpecificName);
            // RegExpr items go directly inside IdValue, with no wrapper element.
            SerializerHelper.WriteXml<BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr>(this.ident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Maps an IdValues element that holds IdValue children and no attributes of its own.
    /// DeviceIdentification reads an element of the same name itself through ReadList into a flat
    /// IdValue array rather than through this class.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class IdValues : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {

        public IdValues()
        {
        }

        /// <summary>
        /// Null on a new instance; ReadXml always assigns an array, empty when no IdValue child was
        /// found.
        /// </summary>
        public IdValue[] IdValue { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() 
        { 
            return(null); 
        }

        /// <summary>
        /// Reads an IdValues element and its IdValue children, leaving the reader on the closing
        /// tag.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader) 
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdValues", "x-schema:DTMDeviceTypeIdentSchema.xml");
            bool empty = reader.IsEmptyElement;
            // handle attributes
            for (int i = reader.AttributeCount; i-- > 0; )
            {
                // Only namespace declarations are accepted here; any other attribute reaches
                // UnexpectedAttribute.
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    default:
                    if (reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
                    break;
                }
            }
            // handle element content
            System.Collections.Generic.List<IdValue> IdValueArray = new System.Collections.Generic.List<IdValue>();
            // Children are matched by local name, so only IdValue elements, comments and
            // whitespace get through without a helper call.
            if (!empty)
                while (reader.Read())
                {
                    switch(reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.EndElement:
                            goto BreakLoop;
                        case System.Xml.XmlNodeType.Element:
                            switch(reader.LocalName)
                            {
                                case "IdValue":
                                // Each IdValue child is read by ReadNew into the list in the order
                                // ReadNew adds them.
                                SerializerHelper.ReadNew<IdValue>(IdValueArray, reader);
                                break;
                                default: SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default: SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            // Replaces any earlier IdValue array with the items just read.
            BreakLoop:
            this.IdValue = IdValueArray.ToArray();
        }

        /// <summary>
        /// Writes the IdValues element with each IdValue item directly inside, and no attributes.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("IdValues", "x-schema:DTMDeviceTypeIdentSchema.xml");
            // The null name and namespace pair means no extra wrapper element is written inside
            // IdValues.
            SerializerHelper.WriteXml<IdValue>(this.IdValue, writer, null, null);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Maps one DeviceIdentification element: a required idDTMSupportLevel attribute, six single
    /// child elements that ReadXml expects, and an optional IdValues wrapper whose IdValue items
    /// are stored flat.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class DeviceIdentification : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        /// <summary>
        /// Set from the attribute through EnumerationHelper on read and turned back into text
        /// through EnumerationHelper.ToString on write.
        /// </summary>
        private BelneVel.Dtms.Common.Xml.DTMIdentSchema.idDTMSupportLevel ident_idDTMSupportLevelField;
        private IdBusProtocol idBusProtocolField;
        private IdBusProtocolVersion idBusProtocolVersionField;
        private IdManufacturer idManufacturerField;
        private IdTypeID idTypeIDField;
        private IdSoftwareRevision idSoftwareRevisionField;
        private IdHardwareRevision idHardwareRevisionField;
		/// <summary>
		/// Holds the IdValue items from inside the IdValues wrapper, not an IdValues object;
		/// ReadXml leaves an empty array when the wrapper is absent.
		/// </summary>
		private IdValue[] idValuesField;

        public DeviceIdentification()
        {
        }

        public BelneVel.Dtms.Common.Xml.DTMIdentSchema.idDTMSupportLevel ident_idDTMSupportLevel
        {
            get
            {
                return this.ident_idDTMSupportLevelField;
            }
            set
            {
                this.ident_idDTMSupportLevelField = value;
            }
        }

        public IdBusProtocol IdBusProtocol
        {
            get
            {
                return this.idBusProtocolField;
            }
            set
            {
                this.idBusProtocolField = value;
            }
        }

        public IdBusProtocolVersion IdBusProtocolVersion
        {
            get
            {
                return this.idBusProtocolVersionField;
            }
            set
            {
                this.idBusProtocolVersionField = value;
            }
        }

        public IdManufacturer IdManufacturer
        {
            get
            {
                return this.idManufacturerField;
            }
            set
            {
                this.idManufacturerField = value;
            }
        }

        public IdTypeID IdTypeID
        {
            get
            {
                return this.idTypeIDField;
            }
            set
            {
                this.idTypeIDField = value;
            }
        }

        public IdSoftwareRevision IdSoftwareRevision
        {
            get
            {
                return this.idSoftwareRevisionField;
            }
            set
            {
                this.idSoftwareRevisionField = value;
            }
        }

        public IdHardwareRevision IdHardwareRevision
        {
            get
            {
                return this.idHardwareRevisionField;
            }
            set
            {
                this.idHardwareRevisionField = value;
            }
        }

        public IdValue[] IdValues
        {
            get
            {
                return this.idValuesField;
            }
            set
            {
                this.idValuesField = value;
            }
        }

        public System.Xml.Schema.XmlSchema GetSchema() 
        { 
            return(null); 
        }

        /// <summary>
        /// Reads the attribute, then the children in any order, then checks that each required
        /// child turned up.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader) 
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DeviceIdentification", "x-schema:DTMDeviceTypeIdentSchema.xml");
            bool empty = reader.IsEmptyElement;
            // Presence of the attribute is tracked by this flag rather than by inspecting the
            // parsed field, so the check below works whatever value the field holds.
            bool idDTMSupportLevelSpecified = false;
            // handle attributes
            for (int i = reader.AttributeCount; i-- > 0; )
            {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case ("ident:idDTMSupportLevel"):
                    // The attribute text is interned and parsed; how unknown text is handled is up
                    // to ParseidDTMSupportLevel.
                    this.ident_idDTMSupportLevel = BelneVel.Dtms.Common.Xml.DTMIdentSchema.EnumerationHelper.ParseidDTMSupportLevel(string.Intern(reader.Value));
                    // Set only after the parse call returns, so an attribute whose parse fails
                    // never counts as present.
                    idDTMSupportLevelSpecified = true;
                    break;
                    default:
                    if (reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
                    break;
                }
            }
            // True here means idDTMSupportLevel was never seen in the scan.
            SerializerHelper.ExpectAttribute(!idDTMSupportLevelSpecified, "idDTMSupportLevel");
            // handle element content
            System.Collections.Generic.List<IdValue> idValuesArray = new System.Collections.Generic.List<IdValue>();
            if (!empty)
                while (reader.Read())
                {
                    switch(reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.EndElement:
                            goto BreakLoop;
                        case System.Xml.XmlNodeType.Element:
                            switch(reader.LocalName)
                            {
                                case "IdBusProtocol":
                                // Each singular child gets a fresh object whose own ReadXml
                                // consumes it up to its end tag; if the same child appears twice,
                                // the later one replaces the earlier.
                                this.IdBusProtocol = new IdBusProtocol();
                                this.IdBusProtocol.ReadXml(reader);
                                break;
                                case "IdBusProtocolVersion":
                                this.IdBusProtocolVersion = new IdBusProtocolVersion();
                                this.IdBusProtocolVersion.ReadXml(reader);
                                break;
                                case "IdManufacturer":
                                this.IdManufacturer = new IdManufacturer();
                                this.IdManufacturer.ReadXml(reader);
                                break;
                                case "IdTypeID":
                                this.IdTypeID = new IdTypeID();
                                this.IdTypeID.ReadXml(reader);
                                break;
                                case "IdSoftwareRevision":
                                this.IdSoftwareRevision = new IdSoftwareRevision();
                                this.IdSoftwareRevision.ReadXml(reader);
                                break;
                                case "IdHardwareRevision":
                                this.IdHardwareRevision = new IdHardwareRevision();
                                this.IdHardwareRevision.ReadXml(reader);
                                break;
                                case "IdValues":
                                // ReadList is called on the IdValues wrapper start tag and adds
                                // its items to the shared list, so two IdValues wrappers would
                                // have their items combined.
                                SerializerHelper.ReadList<IdValue>(idValuesArray,reader);
                                break;
                                default: SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default: SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            BreakLoop:
            SerializerHelper.ExpectElement(this.IdBusProtocol == null, "IdBusProtocol");
            SerializerHelper.ExpectElement(this.IdBusProtocolVersion == null, "IdBusProtocolVersion");
            SerializerHelper.ExpectElement(this.IdManufacturer == null, "IdManufacturer");
            SerializerHelper.ExpectElement(this.IdTypeID == null, "IdTypeID");
            SerializerHelper.ExpectElement(this.IdSoftwareRevision == null, "IdSoftwareRevision");
            SerializerHelper.ExpectElement(this.IdHardwareRevision == null, "IdHardwareRevision");
            // IdValues is optional, so no check is made; an absent wrapper yields a zero-length
            // array.
            this.IdValues = idValuesArray.ToArray();
        }

        /// <summary>
        /// Writes children in a fixed order regardless of the order they were read in.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("DeviceIdentification", "x-schema:DTMDeviceTypeIdentSchema.xml");
            // Always written, since the field always holds some value once converted by
            // EnumerationHelper.ToString.
            writer.WriteAttributeString("idDTMSupportLevel", "x-schema:DTMIdentSchema.xml", BelneVel.Dtms.Common.Xml.DTMIdentSchema.EnumerationHelper.ToString(this.ident_idDTMSupportLevel));
            // A null child is skipped when writing; ReadXml checks for these six after its loop,
            // so an object built in code needs all six set for its output to read back through
            // that check without a missing-element call.
            if (this.IdBusProtocol != null) {
                this.IdBusProtocol.WriteXml(writer);
            }
            if (this.IdBusProtocolVersion != null) {
                this.IdBusProtocolVersion.WriteXml(writer);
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
            if (this.IdHardwareRevision != null) {
                this.IdHardwareRevision.WriteXml(writer);
            }
            // The IdValue items are written inside an IdValues wrapper element in this namespace,
            // which is the element ReadXml passes to ReadList.
            SerializerHelper.WriteXml<IdValue>(this.IdValues, writer, "IdValues", "x-schema:DTMDeviceTypeIdentSchema.xml");
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Maps a DeviceIdentifications element that holds DeviceIdentification children;
    /// DTMDeviceTypeIdentRoot handles its element of the same name through ReadList and stores the
    /// items flat instead.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class DeviceIdentifications : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {

        public DeviceIdentifications()
        {
        }

        /// <summary>
        /// Null until assigned or read; ReadXml always sets an array.
        /// </summary>
        public DeviceIdentification[] DeviceIdentification { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() 
        { 
            return(null); 
        }

        /// <summary>
        /// Accepts only namespace-declaration attributes, then collects DeviceIdentification
        /// children until the closing tag.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader) 
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DeviceIdentifications", "x-schema:DTMDeviceTypeIdentSchema.xml");
            bool empty = reader.IsEmptyElement;
            // handle attributes
            for (int i = reader.AttributeCount; i-- > 0; )
            {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    default:
                    if (reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
                    break;
                }
            }
            // handle element content
            System.Collections.Generic.List<DeviceIdentification> DeviceIdentificationArray = new System.Collections.Generic.List<DeviceIdentification>();
            if (!empty)
                while (reader.Read())
                {
                    switch(reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.EndElement:
                            goto BreakLoop;
                        case System.Xml.XmlNodeType.Element:
                            switch(reader.LocalName)
                            {
                                case "DeviceIdentification":
                                // Each DeviceIdentification child is read through ReadNew, which
                                // reaches DeviceIdentification.ReadXml and its required-attribute
                                // and required-element checks.
                                SerializerHelper.ReadNew<DeviceIdentification>(DeviceIdentificationArray, reader);
                                break;
                                default: SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default: SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            // The array length equals the number of DeviceIdentification children read, or zero
            // for an empty element.
            BreakLoop:
            this.DeviceIdentification = DeviceIdentificationArray.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // Items are written straight inside this element, with no further wrapper.
            writer.WriteStartElement("DeviceIdentifications", "x-schema:DTMDeviceTypeIdentSchema.xml");
            SerializerHelper.WriteXml<DeviceIdentification>(this.DeviceIdentification, writer, null, null);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Root of the document, with the element name "FDT". Parse, Load, Save and ToString delegate
    /// to SerializerHelper, which in turn drives the ReadXml and WriteXml methods here.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class DTMDeviceTypeIdentRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {

        public DTMDeviceTypeIdentRoot()
        {
        }

        /// <summary>
        /// Holds the DeviceIdentification items from inside the DeviceIdentifications wrapper
        /// element, not a DeviceIdentifications object.
        /// </summary>
        public DeviceIdentification[] DeviceIdentifications { get; set; }

        /// <summary>
        /// Builds a root object from XML text through SerializerHelper.Parse.
        /// </summary>
        public static DTMDeviceTypeIdentRoot Parse(string value)
        {
            return SerializerHelper.Parse<DTMDeviceTypeIdentRoot>(value);
        }

        /// <summary>
        /// Reads a root object from the named file through SerializerHelper.
        /// </summary>
        public static DTMDeviceTypeIdentRoot Load(string filename)
        {
            return SerializerHelper.LoadFromFile<DTMDeviceTypeIdentRoot>(filename);
        }

        /// <summary>
        /// Writes this object to the named file through SerializerHelper.
        /// </summary>
        public void Save(string filename)
        {
            SerializerHelper.WriteToFile(this, filename);
        }

        /// <summary>
        /// Returns the XML text that SerializerHelper produces for this object.
        /// </summary>
        public override string ToString()
        {
            return SerializerHelper.ToString(this);
        }

        public System.Xml.Schema.XmlSchema GetSchema() 
        { 
            return(null); 
        }

        public void ReadXml(System.Xml.XmlReader reader) 
        {
            // The root element is named "FDT" in the DTMDeviceTypeIdentSchema namespace.
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:DTMDeviceTypeIdentSchema.xml");
            bool empty = reader.IsEmptyElement;
            // handle attributes
            for (int i = reader.AttributeCount; i-- > 0; )
            {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    default:
                    if (reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
                    break;
                }
            }
            // handle element content
            System.Collections.Generic.List<DeviceIdentification> DeviceIdentificationsArray = new System.Collections.Generic.List<DeviceIdentification>();
            if (!empty)
                while (reader.Read())
                {
                    switch(reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.EndElement:
                            goto BreakLoop;
                        case System.Xml.XmlNodeType.Element:
                            switch(reader.LocalName)
                            {
                                case "DeviceIdentifications":
                                // Called while the reader is on the DeviceIdentifications wrapper;
                                // its items are added to the list, and a second wrapper would add
                                // more to the same list.
                                SerializerHelper.ReadList<DeviceIdentification>(DeviceIdentificationsArray,reader);
                                break;
                                default: SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default: SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            // An FDT element with no DeviceIdentifications wrapper gives an empty array, not null.
            BreakLoop:
            this.DeviceIdentifications = DeviceIdentificationsArray.ToArray();
        }

        /// <summary>
        /// Declares the prefixes before anything below is written, so descendant attributes get the
        /// "ident" and "fdt" prefixes that the ReadXml methods match.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("FDT", "x-schema:DTMDeviceTypeIdentSchema.xml");
            // Writing an attribute whose prefix is "xmlns" declares a namespace; here "dt" is
            // bound to the Microsoft datatypes URN.
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            // This binding is what makes the DTMIdentSchema attributes of every Id* child come out
            // as "ident:..." names, the literal form their ReadXml methods compare against.
            writer.WriteAttributeString("xmlns", "ident", null, "x-schema:DTMIdentSchema.xml");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            // Items go inside a DeviceIdentifications wrapper, mirroring the ReadList call in
            // ReadXml.
            SerializerHelper.WriteXml<DeviceIdentification>(this.DeviceIdentifications, writer, "DeviceIdentifications", "x-schema:DTMDeviceTypeIdentSchema.xml");
            writer.WriteEndElement();
        }
    }

    #pragma warning restore 1591
}
