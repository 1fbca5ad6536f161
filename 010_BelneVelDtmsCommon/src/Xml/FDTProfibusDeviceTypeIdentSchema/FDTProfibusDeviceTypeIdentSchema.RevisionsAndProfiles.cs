/*
 * Maps nine small XML elements of a device-type identification document to objects and back. Each
 * class holds one optional identity attribute and a list of RegExpr child elements. ReadXml first
 * checks that the reader sits on the class's own element, then fills the attribute property from a
 * prefixed attribute name, then collects RegExpr children in a list and stores them as an array.
 * WriteXml emits the same element, writes the attribute only when it counts as present, then
 * writes the children. String-valued classes treat null as absent, while the ushort and float
 * classes pair their value with a Specified flag that ReadXml sets and WriteXml checks. The
 * classes share no state, and each ReadXml call expects the reader on that class's start tag.
 */
namespace BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema
{
    
    
    /// <summary>
    /// Represents the Order_id element: an optional order id attribute plus any number of RegExpr
    /// children. WriteXml writes the same element name, attribute and child list that ReadXml
    /// accepts.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class Order_id : global::System.Xml.Serialization.IXmlSerializable, global::BelneVel.Dtms.Common.IXmlWritable, global::BelneVel.Dtms.Common.IXmlReadable
    {
        /// <summary>
        /// Order id text as read. Null means the attribute is absent, and WriteXml then omits it.
        /// ReadXml assigns it only when the attribute is found, so on a reused instance a missing
        /// attribute leaves the earlier value in place.
        /// </summary>
        public string profibusident_order_id { get; set; }
        
        /// <summary>
        /// After ReadXml this is never null. It always receives a fresh array, of length zero when
        /// the element has no RegExpr children, and that array replaces any earlier one.
        /// </summary>
        public BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr[] profibusident_RegExpr { get; set; }
        
        /// <summary>
        /// No schema is supplied; returns null.
        /// </summary>
        public global::System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        /// <summary>
        /// Precondition: the reader is positioned on the Order_id start tag in the device-type
        /// schema namespace, and Expect checks this before anything is read. Attributes are handled
        /// first and child nodes second, because the attribute loop moves the reader off the start
        /// tag.
        /// </summary>
        public void ReadXml(global::System.Xml.XmlReader reader)
        {
            global::BelneVel.Dtms.Common.SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "Order_id", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            // Captured before the attribute loop, because IsEmptyElement reports false once the
            // reader stands on an attribute. Without it, a self-closing <Order_id/> would be read
            // as if it had content, and nodes past its end would be consumed.
            var isEmpty = reader.IsEmptyElement;
            int __backup;
            // Attribute profibusident_order_id
            for (__backup = reader.AttributeCount - 1 ; __backup >= 0; __backup--)
            {
                // Attributes are visited by index from last to first. Each is matched by its full
                // prefixed name, so the order id is recognized only when its prefix is literally
                // "profibusident". The same attribute under any other prefix falls through to
                // UnexpectedAttribute.
                reader.MoveToAttribute(__backup);
                switch (string.Intern(reader.Name))
                {
                    case "profibusident:order_id":
                        // Stored as an interned string, so equal order ids read from many elements
                        // share one string instance. An empty attribute gives an empty string, not
                        // null.
                        profibusident_order_id = string.Intern(reader.Value);
                        continue;
                    // A default namespace declaration (xmlns="...") is skipped rather than stored.
                    case "xmlns":
                        continue;
                }
                // Prefixed namespace declarations such as xmlns:profibusident are skipped too. Any
                // other attribute name is handed to UnexpectedAttribute.
                if (reader.Prefix == "xmlns")
                    continue;
                else
                    global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedAttribute(reader);
            }
            // Children are gathered here in the order they are read and turned into an array only
            // after the content loop.
            var __items = new global::System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr>();
            // For a self-closing element no content is read. The reader is left where the
            // attribute loop put it, on the first attribute if there were any, otherwise on the
            // start tag.
            if (!isEmpty)
            {
                // The first Read moves from the attribute or start tag to the element's first
                // child node. The loop also stops if Read returns false at end of input.
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case global::System.Xml.XmlNodeType.Element:
                            // Only the local name is compared, so a RegExpr child is accepted
                            // whatever its prefix or namespace. ReadNew is given the list and the
                            // reader for that child.
                            if (reader.LocalName == "RegExpr")
                            {
                                global::BelneVel.Dtms.Common.SerializerHelper.ReadNew(__items, reader);
                                break;
                            }
                            // Any other child element is passed to UnexpectedElement, and the loop
                            // then reads on.
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedElement(reader);
                            break;
                        // The end tag is taken as the close of Order_id. The goto leaves both the
                        // switch and the while, and the reader stays on that end tag; it is not
                        // advanced past it.
                        case global::System.Xml.XmlNodeType.EndElement:
                            goto consumed;
                        // Comments and insignificant whitespace between children are ignored.
                        case global::System.Xml.XmlNodeType.Comment:
                            break;
                        case global::System.Xml.XmlNodeType.Whitespace:
                            break;
                        // Text, CDATA, processing instructions and every other node kind go to
                        // UnexpectedNodeType. SignificantWhitespace also lands here, since only
                        // Whitespace is listed above.
                        default:
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            // Reached by the goto, or when Read runs out of input. In both cases the children
            // collected so far are stored below.
            consumed:;
            }
            //DomGenerator:OutVariable profibusident_RegExpr
            profibusident_RegExpr = __items.ToArray();
            //DomGenerator:OutVariable profibusident_order_id
        }
        
        /// <summary>
        /// Writes one Order_id element in the device-type namespace. The attribute belongs to the
        /// ident-schema namespace, and XmlWriter picks or reuses a prefix for it. ReadXml
        /// recognizes the attribute only under the prefix "profibusident", so reading the output
        /// back depends on that prefix being in scope.
        /// </summary>
        public void WriteXml(global::System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("Order_id", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            // The attribute has to be written right after the start tag and before any child, as
            // XmlWriter requires. An empty string still passes this check and is written as an
            // empty attribute.
            if (profibusident_order_id != null)
            {
                writer.WriteAttributeString("order_id", "x-schema:FDTProfibusIdentSchema.xml", profibusident_order_id);
            }
            // The children are written only after the attribute, so the attribute-before-content
            // order holds.
            global::BelneVel.Dtms.Common.SerializerHelper.WriteXml(profibusident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }
    
    /// <summary>
    /// Same shape as Order_id, for the IdHardwareRevision element and its hardwareRevision
    /// attribute.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class IdHardwareRevision : global::System.Xml.Serialization.IXmlSerializable, global::BelneVel.Dtms.Common.IXmlWritable, global::BelneVel.Dtms.Common.IXmlReadable
    {
        /// <summary>
        /// Revision text kept exactly as read, never parsed, so "1.02" and "1.2" stay distinct
        /// values. Null means the attribute is absent.
        /// </summary>
        public string profibusident_hardwareRevision { get; set; }
        
        public BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr[] profibusident_RegExpr { get; set; }
        
        public global::System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        /// <summary>
        /// Expect rejects a reader that is not on an IdHardwareRevision start tag in the
        /// device-type namespace, before any attribute or child is touched.
        /// </summary>
        public void ReadXml(global::System.Xml.XmlReader reader)
        {
            global::BelneVel.Dtms.Common.SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "IdHardwareRevision", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            // Must be read while the reader is still on the start tag; the loop below moves it
            // onto attributes.
            var isEmpty = reader.IsEmptyElement;
            int __backup;
            // Attribute profibusident_hardwareRevision
            for (__backup = reader.AttributeCount - 1 ; __backup >= 0; __backup--)
            {
                reader.MoveToAttribute(__backup);
                switch (string.Intern(reader.Name))
                {
                    // Only the exact text "profibusident:hardwareRevision" matches. A differing
                    // prefix or letter case sends the attribute to UnexpectedAttribute instead.
                    case "profibusident:hardwareRevision":
                        profibusident_hardwareRevision = string.Intern(reader.Value);
                        continue;
                    case "xmlns":
                        continue;
                }
                // The xmlns prefix test lets declarations such as xmlns:profibusident pass without
                // being stored.
                if (reader.Prefix == "xmlns")
                    continue;
                else
                    global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedAttribute(reader);
            }
            // Filled only from RegExpr children; an element with none ends with an empty array.
            var __items = new global::System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr>();
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case global::System.Xml.XmlNodeType.Element:
                            // Matched by local name only, as in Order_id.
                            if (reader.LocalName == "RegExpr")
                            {
                                global::BelneVel.Dtms.Common.SerializerHelper.ReadNew(__items, reader);
                                break;
                            }
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedElement(reader);
                            break;
                        case global::System.Xml.XmlNodeType.EndElement:
                            // Ends reading with the reader on this element's end tag, so the
                            // caller is the one that advances past it.
                            goto consumed;
                        case global::System.Xml.XmlNodeType.Comment:
                            break;
                        case global::System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            // The assignment below always runs, also for a self-closing element, so the previous
            // array is always replaced.
            consumed:;
            }
            //DomGenerator:OutVariable profibusident_RegExpr
            profibusident_RegExpr = __items.ToArray();
            //DomGenerator:OutVariable profibusident_hardwareRevision
        }
        
        /// <summary>
        /// Attribute first, then RegExpr children, then the end tag, the order XmlWriter needs.
        /// </summary>
        public void WriteXml(global::System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("IdHardwareRevision", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            // Null is the only value treated as absent. An empty string is written and reads back
            // as an empty string.
            if (profibusident_hardwareRevision != null)
            {
                writer.WriteAttributeString("hardwareRevision", "x-schema:FDTProfibusIdentSchema.xml", profibusident_hardwareRevision);
            }
            global::BelneVel.Dtms.Common.SerializerHelper.WriteXml(profibusident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }
    
    /// <summary>
    /// Same shape again, for IdSoftwareRevision and its softwareRevision attribute.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class IdSoftwareRevision : global::System.Xml.Serialization.IXmlSerializable, global::BelneVel.Dtms.Common.IXmlWritable, global::BelneVel.Dtms.Common.IXmlReadable
    {
        /// <summary>
        /// Software revision text, unparsed; null means absent and is left untouched by ReadXml
        /// when the attribute is missing.
        /// </summary>
        public string profibusident_softwareRevision { get; set; }
        
        public BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr[] profibusident_RegExpr { get; set; }
        
        public global::System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(global::System.Xml.XmlReader reader)
        {
            // Element name and namespace must both match what Expect is given here.
            global::BelneVel.Dtms.Common.SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "IdSoftwareRevision", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            // Taken before the attribute loop for the same reason as in Order_id.
            var isEmpty = reader.IsEmptyElement;
            int __backup;
            // Attribute profibusident_softwareRevision
            for (__backup = reader.AttributeCount - 1 ; __backup >= 0; __backup--)
            {
                reader.MoveToAttribute(__backup);
                switch (string.Intern(reader.Name))
                {
                    // The attribute value is interned and kept as text; no format is checked.
                    case "profibusident:softwareRevision":
                        profibusident_softwareRevision = string.Intern(reader.Value);
                        continue;
                    case "xmlns":
                        continue;
                }
                if (reader.Prefix == "xmlns")
                    continue;
                else
                    global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedAttribute(reader);
            }
            var __items = new global::System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr>();
            // A self-closing IdSoftwareRevision skips the content loop, leaving the RegExpr array
            // empty.
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case global::System.Xml.XmlNodeType.Element:
                            // Each RegExpr child found here is passed with the list to ReadNew;
                            // other element names go to UnexpectedElement.
                            if (reader.LocalName == "RegExpr")
                            {
                                global::BelneVel.Dtms.Common.SerializerHelper.ReadNew(__items, reader);
                                break;
                            }
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedElement(reader);
                            break;
                        case global::System.Xml.XmlNodeType.EndElement:
                            // The first end tag seen at this level stops the loop.
                            goto consumed;
                        case global::System.Xml.XmlNodeType.Comment:
                            break;
                        case global::System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            consumed:;
            }
            //DomGenerator:OutVariable profibusident_RegExpr
            profibusident_RegExpr = __items.ToArray();
            //DomGenerator:OutVariable profibusident_softwareRevision
        }
        
        /// <summary>
        /// Mirrors ReadXml: the element in the device-type namespace, then the optional attribute
        /// in the ident-schema namespace.
        /// </summary>
        public void WriteXml(global::System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("IdSoftwareRevision", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            if (profibusident_softwareRevision != null)
            {
                writer.WriteAttributeString("softwareRevision", "x-schema:FDTProfibusIdentSchema.xml", profibusident_softwareRevision);
            }
            // The RegExpr array is handed to SerializerHelper.WriteXml, after the attribute.
            global::BelneVel.Dtms.Common.SerializerHelper.WriteXml(profibusident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }
    
    /// <summary>
    /// ProfileID element whose attribute is numeric: the value is parsed on read and formatted on
    /// write, with a Specified flag marking whether it was present.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class ProfileID : global::System.Xml.Serialization.IXmlSerializable, global::BelneVel.Dtms.Common.IXmlWritable, global::BelneVel.Dtms.Common.IXmlReadable
    {
        /// <summary>
        /// Unsigned 16-bit profile id, 0 to 65535. Because 0 is also the default, the value is
        /// meaningful only when the Specified flag is true.
        /// </summary>
        public ushort profibusident_profileID { get; set; }
        
        /// <summary>
        /// Set true by ReadXml when the attribute is present and never set back to false by it. So
        /// on a reused instance, a missing attribute keeps the earlier value and flag. WriteXml
        /// emits the attribute only when this is true.
        /// </summary>
        public bool profibusident_profileIDSpecified { get; set; }
        
        public BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr[] profibusident_RegExpr { get; set; }
        
        public global::System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(global::System.Xml.XmlReader reader)
        {
            global::BelneVel.Dtms.Common.SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "ProfileID", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            // Kept from the start tag so that an empty ProfileID is not read past its own end.
            var isEmpty = reader.IsEmptyElement;
            int __backup;
            // Attribute profibusident_profileID
            for (__backup = reader.AttributeCount - 1 ; __backup >= 0; __backup--)
            {
                reader.MoveToAttribute(__backup);
                switch (string.Intern(reader.Name))
                {
                    case "profibusident:profileID":
                        // Parsed with the invariant culture. "3" gives 3. "-1" or "70000" throws
                        // OverflowException and "abc" throws FormatException, which leaves the
                        // method before the flag is set and before any child is read.
                        profibusident_profileID = ushort.Parse(string.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                        // Set only after a successful parse, so a failed parse never marks a stale
                        // value as present.
                        profibusident_profileIDSpecified = true;
                        continue;
                    case "xmlns":
                        continue;
                }
                if (reader.Prefix == "xmlns")
                    continue;
                else
                    global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedAttribute(reader);
            }
            // RegExpr children are collected the same way as in the string-valued classes.
            var __items = new global::System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr>();
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case global::System.Xml.XmlNodeType.Element:
                            if (reader.LocalName == "RegExpr")
                            {
                                global::BelneVel.Dtms.Common.SerializerHelper.ReadNew(__items, reader);
                                break;
                            }
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedElement(reader);
                            break;
                        case global::System.Xml.XmlNodeType.EndElement:
                            // Stops on this element's end tag, leaving the reader positioned on
                            // it.
                            goto consumed;
                        case global::System.Xml.XmlNodeType.Comment:
                            break;
                        case global::System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            consumed:;
            }
            //DomGenerator:OutVariable profibusident_RegExpr
            profibusident_RegExpr = __items.ToArray();
            //DomGenerator:OutVariable profibusident_profileID
        }
        
        public void WriteXml(global::System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("ProfileID", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            // A value of 0 with the flag false is omitted, while 0 with the flag true is written
            // as "0".
            if (profibusident_profileIDSpecified)
            {
                // Formatted with the invariant culture as plain decimal digits, so 3 is written
                // "3" under any current culture, matching what ReadXml parses.
                writer.WriteAttributeString("profileID", "x-schema:FDTProfibusIdentSchema.xml", profibusident_profileID.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            }
            global::BelneVel.Dtms.Common.SerializerHelper.WriteXml(profibusident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }
    
    /// <summary>
    /// ProfileSpecificType element with a numeric attribute, handled exactly like ProfileID.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class ProfileSpecificType : global::System.Xml.Serialization.IXmlSerializable, global::BelneVel.Dtms.Common.IXmlWritable, global::BelneVel.Dtms.Common.IXmlReadable
    {
        /// <summary>
        /// Unsigned 16-bit value, 0 to 65535, valid only when its Specified flag is true.
        /// </summary>
        public ushort profibusident_profileSpecificType { get; set; }
        
        /// <summary>
        /// Marks whether the attribute was present. ReadXml sets it but never clears it, and
        /// WriteXml checks it before writing.
        /// </summary>
        public bool profibusident_profileSpecificTypeSpecified { get; set; }
        
        public BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr[] profibusident_RegExpr { get; set; }
        
        public global::System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(global::System.Xml.XmlReader reader)
        {
            global::BelneVel.Dtms.Common.SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "ProfileSpecificType", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            var isEmpty = reader.IsEmptyElement;
            int __backup;
            // Attribute profibusident_profileSpecificType
            for (__backup = reader.AttributeCount - 1 ; __backup >= 0; __backup--)
            {
                reader.MoveToAttribute(__backup);
                switch (string.Intern(reader.Name))
                {
                    case "profibusident:profileSpecificType":
                        // Invariant-culture parse: "12" gives 12, while "65536" overflows and
                        // "0x0C" fails the format check. Either exception ends ReadXml before the
                        // flag is set.
                        profibusident_profileSpecificType = ushort.Parse(string.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                        profibusident_profileSpecificTypeSpecified = true;
                        continue;
                    case "xmlns":
                        continue;
                }
                if (reader.Prefix == "xmlns")
                    continue;
                else
                    global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedAttribute(reader);
            }
            var __items = new global::System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr>();
            // A self-closing element skips this block, so the array ends empty.
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case global::System.Xml.XmlNodeType.Element:
                            if (reader.LocalName == "RegExpr")
                            {
                                global::BelneVel.Dtms.Common.SerializerHelper.ReadNew(__items, reader);
                                break;
                            }
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedElement(reader);
                            break;
                        case global::System.Xml.XmlNodeType.EndElement:
                            // The end tag closes this element and the loop.
                            goto consumed;
                        case global::System.Xml.XmlNodeType.Comment:
                            break;
                        case global::System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            consumed:;
            }
            //DomGenerator:OutVariable profibusident_RegExpr
            profibusident_RegExpr = __items.ToArray();
            //DomGenerator:OutVariable profibusident_profileSpecificType
        }
        
        public void WriteXml(global::System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("ProfileSpecificType", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            // Without the flag set, even a nonzero value is not written.
            if (profibusident_profileSpecificTypeSpecified)
            {
                // Written in invariant decimal form, the same form the parse accepts.
                writer.WriteAttributeString("profileSpecificType", "x-schema:FDTProfibusIdentSchema.xml", profibusident_profileSpecificType.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            }
            global::BelneVel.Dtms.Common.SerializerHelper.WriteXml(profibusident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }
    
    /// <summary>
    /// ImVersion element whose attribute is a single-precision number, with a Specified flag for
    /// presence.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class ImVersion : global::System.Xml.Serialization.IXmlSerializable, global::BelneVel.Dtms.Common.IXmlWritable, global::BelneVel.Dtms.Common.IXmlReadable
    {
        /// <summary>
        /// Stored as a float, so a decimal like 1.1 is held only approximately. The flag below
        /// tells whether it was read or set.
        /// </summary>
        public float profibusident_imVersion { get; set; }
        
        /// <summary>
        /// Set by ReadXml when the attribute is present and never cleared by it. WriteXml writes
        /// the attribute only when this is true.
        /// </summary>
        public bool profibusident_imVersionSpecified { get; set; }
        
        public BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr[] profibusident_RegExpr { get; set; }
        
        public global::System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(global::System.Xml.XmlReader reader)
        {
            global::BelneVel.Dtms.Common.SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "ImVersion", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            // Recorded before the reader moves onto attributes, as in the other classes.
            var isEmpty = reader.IsEmptyElement;
            int __backup;
            // Attribute profibusident_imVersion
            for (__backup = reader.AttributeCount - 1 ; __backup >= 0; __backup--)
            {
                reader.MoveToAttribute(__backup);
                switch (string.Intern(reader.Name))
                {
                    case "profibusident:imVersion":
                        // The invariant culture fixes '.' as the decimal separator, so "1.1" reads
                        // as 1.1f on any machine. Empty or non-numeric text throws FormatException
                        // before the flag is set.
                        profibusident_imVersion = float.Parse(string.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                        profibusident_imVersionSpecified = true;
                        continue;
                    case "xmlns":
                        continue;
                }
                if (reader.Prefix == "xmlns")
                    continue;
                else
                    global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedAttribute(reader);
            }
            var __items = new global::System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr>();
            // Children are read only when the element has content.
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case global::System.Xml.XmlNodeType.Element:
                            if (reader.LocalName == "RegExpr")
                            {
                                global::BelneVel.Dtms.Common.SerializerHelper.ReadNew(__items, reader);
                                break;
                            }
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedElement(reader);
                            break;
                        case global::System.Xml.XmlNodeType.EndElement:
                            // The end tag closes ImVersion and leaves the reader on it.
                            goto consumed;
                        case global::System.Xml.XmlNodeType.Comment:
                            break;
                        case global::System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            consumed:;
            }
            //DomGenerator:OutVariable profibusident_RegExpr
            profibusident_RegExpr = __items.ToArray();
            //DomGenerator:OutVariable profibusident_imVersion
        }
        
        public void WriteXml(global::System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("ImVersion", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            if (profibusident_imVersionSpecified)
            {
                // Formatted with the invariant culture, so 1.1f is written back as "1.1", never
                // with a comma.
                writer.WriteAttributeString("imVersion", "x-schema:FDTProfibusIdentSchema.xml", profibusident_imVersion.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            }
            global::BelneVel.Dtms.Common.SerializerHelper.WriteXml(profibusident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }
    
    /// <summary>
    /// ImSupported element with an unsigned 16-bit attribute and a Specified flag, handled like
    /// ProfileID.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class ImSupported : global::System.Xml.Serialization.IXmlSerializable, global::BelneVel.Dtms.Common.IXmlWritable, global::BelneVel.Dtms.Common.IXmlReadable
    {
        /// <summary>
        /// Parsed value in the range 0 to 65535. It is meaningful only when the flag below is true.
        /// </summary>
        public ushort profibusident_imSupported { get; set; }
        
        /// <summary>
        /// True only after a successful parse during ReadXml; WriteXml relies on it to decide
        /// whether to write the attribute.
        /// </summary>
        public bool profibusident_imSupportedSpecified { get; set; }
        
        public BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr[] profibusident_RegExpr { get; set; }
        
        public global::System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(global::System.Xml.XmlReader reader)
        {
            global::BelneVel.Dtms.Common.SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "ImSupported", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            var isEmpty = reader.IsEmptyElement;
            int __backup;
            // Attribute profibusident_imSupported
            for (__backup = reader.AttributeCount - 1 ; __backup >= 0; __backup--)
            {
                reader.MoveToAttribute(__backup);
                switch (string.Intern(reader.Name))
                {
                    case "profibusident:imSupported":
                        // Invariant-culture parse: "1" gives 1. Text out of range or not numeric
                        // throws, and the exception leaves the value and flag as they were.
                        profibusident_imSupported = ushort.Parse(string.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                        profibusident_imSupportedSpecified = true;
                        continue;
                    case "xmlns":
                        continue;
                }
                if (reader.Prefix == "xmlns")
                    continue;
                else
                    global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedAttribute(reader);
            }
            var __items = new global::System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr>();
            // Skipped for a self-closing ImSupported, which then gets an empty RegExpr array.
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case global::System.Xml.XmlNodeType.Element:
                            if (reader.LocalName == "RegExpr")
                            {
                                global::BelneVel.Dtms.Common.SerializerHelper.ReadNew(__items, reader);
                                break;
                            }
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedElement(reader);
                            break;
                        case global::System.Xml.XmlNodeType.EndElement:
                            // Reading stops on the end tag, which is not consumed.
                            goto consumed;
                        case global::System.Xml.XmlNodeType.Comment:
                            break;
                        case global::System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            consumed:;
            }
            //DomGenerator:OutVariable profibusident_RegExpr
            profibusident_RegExpr = __items.ToArray();
            //DomGenerator:OutVariable profibusident_imSupported
        }
        
        public void WriteXml(global::System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("ImSupported", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            // The attribute is written only when the flag is set.
            if (profibusident_imSupportedSpecified)
            {
                // Written as invariant decimal text, the form ReadXml parses back.
                writer.WriteAttributeString("imSupported", "x-schema:FDTProfibusIdentSchema.xml", profibusident_imSupported.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            }
            global::BelneVel.Dtms.Common.SerializerHelper.WriteXml(profibusident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }
    
    /// <summary>
    /// IdSoftwareRevisionPA element: a string attribute and RegExpr children, handled like
    /// IdSoftwareRevision.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class IdSoftwareRevisionPA : global::System.Xml.Serialization.IXmlSerializable, global::BelneVel.Dtms.Common.IXmlWritable, global::BelneVel.Dtms.Common.IXmlReadable
    {
        /// <summary>
        /// Text kept as read. Null means absent; an empty attribute reads as an empty string.
        /// </summary>
        public string profibusident_softwareRevisionPA { get; set; }
        
        public BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr[] profibusident_RegExpr { get; set; }
        
        public global::System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(global::System.Xml.XmlReader reader)
        {
            global::BelneVel.Dtms.Common.SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "IdSoftwareRevisionPA", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            // Captured before any attribute move, so a self-closing element is not read past its
            // end.
            var isEmpty = reader.IsEmptyElement;
            int __backup;
            // Attribute profibusident_softwareRevisionPA
            for (__backup = reader.AttributeCount - 1 ; __backup >= 0; __backup--)
            {
                reader.MoveToAttribute(__backup);
                switch (string.Intern(reader.Name))
                {
                    // Matches only the exact prefixed name "profibusident:softwareRevisionPA".
                    case "profibusident:softwareRevisionPA":
                        profibusident_softwareRevisionPA = string.Intern(reader.Value);
                        continue;
                    case "xmlns":
                        continue;
                }
                if (reader.Prefix == "xmlns")
                    continue;
                else
                    global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedAttribute(reader);
            }
            var __items = new global::System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr>();
            // The content loop runs only for an element with content; each RegExpr child goes
            // through ReadNew.
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case global::System.Xml.XmlNodeType.Element:
                            if (reader.LocalName == "RegExpr")
                            {
                                global::BelneVel.Dtms.Common.SerializerHelper.ReadNew(__items, reader);
                                break;
                            }
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedElement(reader);
                            break;
                        case global::System.Xml.XmlNodeType.EndElement:
                            // The end tag ends the loop and leaves the reader on it.
                            goto consumed;
                        case global::System.Xml.XmlNodeType.Comment:
                            break;
                        case global::System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            consumed:;
            }
            //DomGenerator:OutVariable profibusident_RegExpr
            profibusident_RegExpr = __items.ToArray();
            //DomGenerator:OutVariable profibusident_softwareRevisionPA
        }
        
        public void WriteXml(global::System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("IdSoftwareRevisionPA", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            // Only null suppresses the attribute; any other string, empty included, is written.
            if (profibusident_softwareRevisionPA != null)
            {
                writer.WriteAttributeString("softwareRevisionPA", "x-schema:FDTProfibusIdentSchema.xml", profibusident_softwareRevisionPA);
            }
            // Children are written after the attribute, as XmlWriter requires.
            global::BelneVel.Dtms.Common.SerializerHelper.WriteXml(profibusident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }
    
    /// <summary>
    /// IdHardwareRevisionPA element: a string attribute and RegExpr children, with the same read
    /// and write steps as IdHardwareRevision.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [global::System.SerializableAttribute()]
    public class IdHardwareRevisionPA : global::System.Xml.Serialization.IXmlSerializable, global::BelneVel.Dtms.Common.IXmlWritable, global::BelneVel.Dtms.Common.IXmlReadable
    {
        /// <summary>
        /// Revision text as read; null means absent, and a missing attribute leaves an earlier
        /// value in place.
        /// </summary>
        public string profibusident_hardwareRevisionPA { get; set; }
        
        public BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr[] profibusident_RegExpr { get; set; }
        
        public global::System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(global::System.Xml.XmlReader reader)
        {
            global::BelneVel.Dtms.Common.SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "IdHardwareRevisionPA", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            // Taken from the start tag before the reader moves to its attributes.
            var isEmpty = reader.IsEmptyElement;
            int __backup;
            // Attribute profibusident_hardwareRevisionPA
            for (__backup = reader.AttributeCount - 1 ; __backup >= 0; __backup--)
            {
                reader.MoveToAttribute(__backup);
                switch (string.Intern(reader.Name))
                {
                    // Recognized only when written with the "profibusident" prefix; otherwise the
                    // attribute goes to UnexpectedAttribute.
                    case "profibusident:hardwareRevisionPA":
                        profibusident_hardwareRevisionPA = string.Intern(reader.Value);
                        continue;
                    case "xmlns":
                        continue;
                }
                if (reader.Prefix == "xmlns")
                    continue;
                else
                    global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedAttribute(reader);
            }
            var __items = new global::System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr>();
            // A self-closing element leaves the RegExpr array empty.
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case global::System.Xml.XmlNodeType.Element:
                            if (reader.LocalName == "RegExpr")
                            {
                                global::BelneVel.Dtms.Common.SerializerHelper.ReadNew(__items, reader);
                                break;
                            }
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedElement(reader);
                            break;
                        case global::System.Xml.XmlNodeType.EndElement:
                            // The end tag ends the loop, and the reader stays on it for the
                            // caller.
                            goto consumed;
                        case global::System.Xml.XmlNodeType.Comment:
                            break;
                        case global::System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            consumed:;
            }
            //DomGenerator:OutVariable profibusident_RegExpr
            profibusident_RegExpr = __items.ToArray();
            //DomGenerator:OutVariable profibusident_hardwareRevisionPA
        }
        
        public void WriteXml(global::System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("IdHardwareRevisionPA", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            // A null revision omits the attribute entirely.
            if (profibusident_hardwareRevisionPA != null)
            {
                writer.WriteAttributeString("hardwareRevisionPA", "x-schema:FDTProfibusIdentSchema.xml", profibusident_hardwareRevisionPA);
            }
            // RegExpr children follow the attribute, and then the element is closed.
            global::BelneVel.Dtms.Common.SerializerHelper.WriteXml(profibusident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }
}
