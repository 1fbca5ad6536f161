/*
 * Turns XML into plain objects that can only be read: a safetyParameterList with GSDMLInfo,
 * labelCRC32 and safetyParameterGroup children, and a DeviceIdentityObject whose eight named
 * children each hold const and edit lists. Every ReadXml starts on its own start tag and copies
 * the attributes into string properties. It then walks the child nodes, handing each known child
 * element to a fresh object's ReadXml and carrying on from where that call leaves the reader.
 * Repeated children collect in lists that become arrays at the end. Unknown attributes, elements
 * and node types go to SerializerHelper, and every WriteXml throws NotSupportedException.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
namespace BelneVel.Dtms.Common.Xml.Fdcml {
    /// <summary>
    /// Holds one labelCRC32 element: its CRC and xml:lang attributes, both as raw strings. The
    /// element may contain only comments and whitespace. ComVisible(false) hides the type from COM,
    /// and CLSCompliant(false) marks it as outside the CLS rules.
    /// </summary>
    [CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    
    public class LabelCRC32 : System.Xml.Serialization.IXmlSerializable, IXmlReadable, IXmlWritable {
        /// <summary>
        /// Set from the xml:lang attribute. It stays null when that attribute is absent, since
        /// ReadXml never clears it.
        /// </summary>
        public string XmlLanguage {get; set;
        }
        /// <summary>
        /// Set from the CRC attribute as text. Nothing parses or checks it, so whatever the
        /// attribute holds is stored unchanged.
        /// </summary>
        public string CRC {get; set;}
        /// <summary>
        /// Returns null, as IXmlSerializable allows, so no schema is offered for this type.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }
        /// <summary>
        /// Precondition: the reader is on the labelCRC32 start tag, which is passed to
        /// SerializerHelper.Expect. On return the reader is on the first EndElement met inside the
        /// element. For an empty element it is still inside the start tag, on an attribute if there
        /// was one. Either way the caller's next Read moves on to the following node.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "labelCRC32");
            // Captured before the attribute loop. Once MoveToAttribute puts the reader on an
            // attribute, IsEmptyElement reports false. Reading it later would treat <labelCRC32
            // CRC="..."/> as having content, and the Read loop would run on into the nodes after
            // the element.
            bool isEmptyElement = reader.IsEmptyElement;

            // reading attributes
            for (int id = reader.AttributeCount - 1; id >= 0; id--)
            {
                // Attributes are visited from the last index down to 0; with three attributes the
                // ids run 2, 1, 0. Each known name sets a different property, so the order does
                // not change the result. Afterwards the reader sits on attribute 0 whenever there
                // is at least one.
                reader.MoveToAttribute(id);
                // Matches on the qualified Name, so a default namespace declaration is skipped.
                // String equality compares values, so interning does not change any match. A
                // prefixed name such as p:CRC would not hit the CRC branch.
                if (string.Intern(reader.Name) == "xmlns")
                {
                    continue;
                }
                else if (string.Intern(reader.Name) == "xml:lang")
                {
                    // xml:lang is matched with its prefix because Name includes the prefix. On an
                    // attribute node, ReadContentAsString returns that attribute's value.
                    XmlLanguage = reader.ReadContentAsString();
                    continue;
                }
                else if (string.Intern(reader.Name) == "CRC")
                {
                    CRC = reader.ReadContentAsString();
                    continue;
                }
                else
                {
                    // Namespace declarations with a prefix, such as xmlns:p, have Prefix xmlns and
                    // are skipped. Any other attribute goes to
                    // SerializerHelper.UnexpectedAttribute, and the loop then continues with the
                    // next lower index.
                    if (reader.Prefix != "xmlns")
                    {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                }
            }

            // reading elements
            if (!isEmptyElement)
            {
                // The first Read moves the reader from the attribute it was left on to the
                // element's first child node. The loop ends at the first EndElement it meets, or
                // when Read returns false at the end of input.
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            // No child element name is accepted here, so every element found under
                            // labelCRC32 takes the default branch.
                            switch (reader.LocalName)
                            {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        // Comments are skipped wherever they appear among the children.
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        // Only plain Whitespace is skipped. SignificantWhitespace, Text, CDATA and
                        // processing instructions are other node types and reach the default
                        // branch, so a labelCRC32 with text content is reported.
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Writing is not supported: any call, from XmlSerializer or elsewhere, ends in
        /// NotSupportedException. Instances are filled only by ReadXml or by setting their
        /// properties.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer) {
            throw new NotSupportedException();
        }
    }
    
    /// <summary>
    /// Holds the three attributes of a GSDMLInfo element as strings. Like labelCRC32, it accepts no
    /// child elements, only comments and whitespace.
    /// </summary>
    [CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    
    public class GSDMLInfo : System.Xml.Serialization.IXmlSerializable, IXmlReadable, IXmlWritable {
        public string GSDMLFParamDescCRC {get; set;}
        /// <summary>
        /// Filled from the attribute spelled GSDMLPrivateCheckProgID. Names are compared exactly,
        /// so an attribute written with "Id" would go to SerializerHelper.UnexpectedAttribute
        /// instead.
        /// </summary>
        public string GSDMLPrivateCheckProgId {get; set;}
        public string GSDMLPrivateCheckKey {get; set;}
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }
        /// <summary>
        /// Uses the same reading scheme as LabelCRC32.ReadXml, starting on the GSDMLInfo start tag;
        /// the element name passed to Expect keeps its upper-case letters.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "GSDMLInfo");
            // Taken before any MoveToAttribute call, because on an attribute node IsEmptyElement
            // is false.
            bool isEmptyElement = reader.IsEmptyElement;

            // reading attributes
            for (int id = reader.AttributeCount - 1; id >= 0; id--)
            {
                // Three known attributes, visited from the highest index down. A missing one
                // leaves its property unchanged, which is null on a fresh object.
                reader.MoveToAttribute(id);
                if (string.Intern(reader.Name) == "xmlns")
                {
                    continue;
                }
                else if (string.Intern(reader.Name) == "GSDMLFParamDescCRC")
                {
                    GSDMLFParamDescCRC = reader.ReadContentAsString();
                    continue;
                }
                else if (string.Intern(reader.Name) == "GSDMLPrivateCheckProgID")
                {
                    GSDMLPrivateCheckProgId = reader.ReadContentAsString();
                    continue;
                }
                else if (string.Intern(reader.Name) == "GSDMLPrivateCheckKey")
                {
                    GSDMLPrivateCheckKey = reader.ReadContentAsString();
                    continue;
                }
                else
                {
                    // Prefixed namespace declarations pass silently; every other unknown attribute
                    // is reported.
                    if (reader.Prefix != "xmlns")
                    {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                }
            }

            // reading elements
            if (!isEmptyElement)
            {
                // The element loop mirrors LabelCRC32: comments and whitespace pass, and any child
                // element or text node is handed to SerializerHelper.
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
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
        }
        /// <summary>
        /// Always throws, so GSDMLInfo can be filled from XML but never written back by this
        /// method.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer) {
            throw new NotSupportedException();
        }
    }
    
    /// <summary>
    /// Reads a safetyParameterList element: six attributes kept as strings, an optional GSDMLInfo
    /// child, and any number of labelCRC32 and safetyParameterGroup children. It is the only class
    /// here that reads both single and repeated child elements.
    /// </summary>
    [CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    
    public class SafetyParameterList : System.Xml.Serialization.IXmlSerializable, IXmlReadable, IXmlWritable {
        public string ParamCRC32 {get; set;}
        public string ParamDefaultCRC32 {get; set;}
        /// <summary>
        /// Kept as the attribute text. Nothing here converts it to a number or checks it against
        /// the parameters read.
        /// </summary>
        public string ByteLength {get; set;}
        public string SafetyParameterListType {get; set;}
        /// <summary>
        /// CRCStart and CRCEnd are stored as given, and no relation between them is checked in this
        /// class.
        /// </summary>
        public string CRCStart {get; set;}
        public string CRCEnd {get; set;}
        /// <summary>
        /// Never null after ReadXml, because it is assigned from a list at the end; with no
        /// labelCRC32 children it is an empty array. Entries keep document order.
        /// </summary>
        public LabelCRC32[] LabelCRC32s {get; set;}
        /// <summary>
        /// Null when no GSDMLInfo child is present. If several appear, each replaces the previous
        /// one and only the last is kept.
        /// </summary>
        public GSDMLInfo GSDMLInfo {get; set;}
        /// <summary>
        /// Like LabelCRC32s, it is always assigned by ReadXml and is empty when there are no
        /// safetyParameterGroup children.
        /// </summary>
        public SafetyParameterGroup[] SafetyParameterGroups {get; set;}
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }
        public void ReadXml(System.Xml.XmlReader reader)
        {
            // Repeated children are gathered in lists and copied to the array properties only
            // after the whole element is read. If ReadXml leaves by an exception, the array
            // properties keep their earlier values.
            List<LabelCRC32> labelCRC32s = new List<LabelCRC32>();
            List<SafetyParameterGroup> safetyParameterGroups = new List<SafetyParameterGroup>();
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "safetyParameterList");
            // Read here, before the attributes, because after MoveToAttribute it would be false
            // even for <safetyParameterList .../>.
            bool isEmptyElement = reader.IsEmptyElement;

            // reading attributes
            for (int id = reader.AttributeCount - 1; id >= 0; id--)
            {
                // Example: with paramCRC32 at index 0 and byteLength at index 1, the loop sets
                // ByteLength first and then ParamCRC32.
                reader.MoveToAttribute(id);
                if (string.Intern(reader.Name) == "xmlns")
                {
                    continue;
                }
                else if (string.Intern(reader.Name) == "paramCRC32")
                {
                    ParamCRC32 = reader.ReadContentAsString();
                    continue;
                }
                else if (string.Intern(reader.Name) == "paramDefaultCRC32")
                {
                    ParamDefaultCRC32 = reader.ReadContentAsString();
                    continue;
                }
                else if (string.Intern(reader.Name) == "byteLength")
                {
                    ByteLength = reader.ReadContentAsString();
                    continue;
                }
                else if (string.Intern(reader.Name) == "safetyParameterListType")
                {
                    SafetyParameterListType = reader.ReadContentAsString();
                    continue;
                }
                else if (string.Intern(reader.Name) == "CRCStart")
                {
                    CRCStart = reader.ReadContentAsString();
                    continue;
                }
                else if (string.Intern(reader.Name) == "CRCEnd")
                {
                    CRCEnd = reader.ReadContentAsString();
                    continue;
                }
                else
                {
                    if (reader.Prefix != "xmlns")
                    {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                }
            }

            // reading elements
            if (!isEmptyElement)
            {
                // Each pass handles one child node. GSDMLInfo and LabelCRC32 leave the reader on
                // the child's end tag, or inside an empty child's start tag. The next Read here
                // therefore lands on the following sibling instead of stopping at the child's end
                // tag.
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                // Child elements are matched by LocalName, so unlike attributes
                                // their prefix is ignored; p:GSDMLInfo is accepted as well.
                                case "GSDMLInfo":
                                    GSDMLInfo = new GSDMLInfo();
                                    // The reader is still on the GSDMLInfo start tag, as that
                                    // ReadXml requires.
                                    GSDMLInfo.ReadXml(reader);
                                    break;
                                case "labelCRC32":
                                    // A new object is made for each labelCRC32 element; two such
                                    // children give a LabelCRC32s array of length 2, in the order
                                    // they appear.
                                    LabelCRC32 labelCRC = new LabelCRC32();
                                    labelCRC.ReadXml(reader);
                                    labelCRC32s.Add(labelCRC);
                                    break;
                                case "safetyParameterGroup":
                                    // Each safetyParameterGroup gets its own object, which is
                                    // added to the list only after its ReadXml returns.
                                    SafetyParameterGroup parameterGroup = new SafetyParameterGroup();
                                    parameterGroup.ReadXml(reader);
                                    safetyParameterGroups.Add(parameterGroup);
                                    break;
                                default:
                                    // Any other child element name goes to
                                    // SerializerHelper.UnexpectedElement.
                                    SerializerHelper.UnexpectedElement(reader);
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
            // This also runs for an empty element, so both arrays are set, empty, even when the
            // loop was skipped.
            LabelCRC32s = labelCRC32s.ToArray();
            SafetyParameterGroups = safetyParameterGroups.ToArray();
        }
        /// <summary>
        /// Always throws NotSupportedException; reading is the only direction this class handles.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer) {
            throw new NotSupportedException();
        }
    }
    
    /// <summary>
    /// Reads a DeviceIdentityObject element. It takes no attributes except namespace declarations
    /// and holds up to eight named child elements, each read into its own object.
    /// </summary>
    [CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    
    public class DeviceIdentityObject : System.Xml.Serialization.IXmlSerializable, IXmlReadable, IXmlWritable {
        /// <summary>
        /// Each of the eight properties stays null until its element is read. ReadXml never resets
        /// them, so reading twice into one object keeps any value whose element is missing the
        /// second time.
        /// </summary>
        public Vendor Vendor {get; set;}
        public VendorText VendorText {get; set;}
        public Family Family {get; set;}
        public DeviceType DeviceType {get; set;}
        public Designation Designation {get; set;}
        public DeviceText DeviceText {get; set;}
        public OrderNumber OrderNumber {get; set;}
        /// <summary>
        /// Inside this namespace the name Version resolves to the Version class below, not
        /// System.Version. Types in the enclosing namespace are found before types imported by
        /// using directives.
        /// </summary>
        public Version Version {get; set;}
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }
        public void ReadXml(System.Xml.XmlReader reader)
        {
            // Called with the reader on the DeviceIdentityObject start tag.
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DeviceIdentityObject");
            bool isEmptyElement = reader.IsEmptyElement;

            // reading attributes
            for (int id = reader.AttributeCount - 1; id >= 0; id--)
            {
                // No attribute maps to a property here: default and prefixed namespace
                // declarations are skipped, and everything else is reported.
                reader.MoveToAttribute(id);
                if (string.Intern(reader.Name) == "xmlns")
                {
                    continue;
                }
                else
                {
                    if (reader.Prefix != "xmlns")
                    {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                }
            }

            // reading elements
            if (!isEmptyElement)
            {
                // Children may come in any order. Each known name creates a fresh object, and a
                // repeated element replaces the earlier one; two version elements leave only the
                // second in Version.
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "vendor":
                                    // The new Vendor is assigned before its ReadXml runs, so if
                                    // that call throws, the property already holds the partly
                                    // filled object. The same holds for the seven cases below.
                                    Vendor = new Vendor();
                                    Vendor.ReadXml(reader);
                                    break;
                                case "vendorText":
                                    VendorText = new VendorText();
                                    VendorText.ReadXml(reader);
                                    break;
                                case "family":
                                    Family = new Family();
                                    Family.ReadXml(reader);
                                    break;
                                case "deviceType":
                                    DeviceType = new DeviceType();
                                    DeviceType.ReadXml(reader);
                                    break;
                                case "designation":
                                    Designation = new Designation();
                                    Designation.ReadXml(reader);
                                    break;
                                case "deviceText":
                                    DeviceText = new DeviceText();
                                    DeviceText.ReadXml(reader);
                                    break;
                                case "orderNumber":
                                    OrderNumber = new OrderNumber();
                                    OrderNumber.ReadXml(reader);
                                    break;
                                case "version":
                                    Version = new Version();
                                    Version.ReadXml(reader);
                                    break;
                                default:
                                    // Names are case-sensitive, so Vendor or Version written with
                                    // a capital letter falls into this branch.
                                    SerializerHelper.UnexpectedElement(reader);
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
        }
        /// <summary>
        /// Always throws; this class is only read from XML.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer) {
            throw new NotSupportedException();
        }
    }
    
    /// <summary>
    /// Reads a vendor element: an optional vendorID attribute plus any mix of const and edit
    /// children, each kind kept in its own array in document order.
    /// </summary>
    [CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    
    public class Vendor : System.Xml.Serialization.IXmlSerializable, IXmlReadable, IXmlWritable {
        /// <summary>
        /// Comes from the attribute spelled vendorID, and the case must match exactly.
        /// </summary>
        public string VendorId {get; set;}
        /// <summary>
        /// Set to a new array on every ReadXml; it is empty when the element has no const children.
        /// </summary>
        public Const[] Conts {get; set;}
        public Edit[] Edits {get; set;}
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }
        public void ReadXml(System.Xml.XmlReader reader)
        {
            // The lists start empty on each call, so results never mix with those of an earlier
            // read into the same object.
            List<Const> conts = new List<Const>();
            List<Edit> edits = new List<Edit>();
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "vendor");
            bool isEmptyElement = reader.IsEmptyElement;

            // reading attributes
            string name;
            // The local name holds the interned attribute name here and later the element's
            // LocalName, so each branch compares one local instead of reading reader.Name again.
            for (int id = reader.AttributeCount - 1; id >= 0; id--)
            {
                reader.MoveToAttribute(id);
                name = string.Intern(reader.Name);
                if (name == "xmlns")
                {
                    continue;
                }
                else if (name == "vendorID")
                {
                    VendorId = reader.ReadContentAsString();
                    continue;
                }
                else
                {
                    // Prefixed namespace declarations are let through; any other attribute besides
                    // vendorID is reported.
                    if (reader.Prefix != "xmlns")
                    {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                }
            }

            // reading elements
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            // LocalName is not interned, which does not matter, since switch on a
                            // string compares by value.
                            name = reader.LocalName;
                            switch (name)
                            {
                                case "const":
                                    Const constElement = new Const();
                                    constElement.ReadXml(reader);
                                    conts.Add(constElement);
                                    break;
                                case "edit":
                                    Edit editElement = new Edit();
                                    editElement.ReadXml(reader);
                                    edits.Add(editElement);
                                    break;
                                default:
                                    // Any child other than const or edit goes to
                                    // SerializerHelper.UnexpectedElement.
                                    SerializerHelper.UnexpectedElement(reader);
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
            // Both arrays are built even for an empty <vendor/>, giving zero-length arrays.
            Conts = conts.ToArray();
            Edits = edits.ToArray();
        }
        /// <summary>
        /// Always throws NotSupportedException.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer) {
            throw new NotSupportedException();
        }
    }
    
    /// <summary>
    /// Does the same const and edit reading as Vendor, but the vendorText element accepts no
    /// attributes other than namespace declarations.
    /// </summary>
    [CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    
    public class VendorText : System.Xml.Serialization.IXmlSerializable, IXmlReadable, IXmlWritable {
        public Const[] Conts {get; set;}
        public Edit[] Edits {get; set;}
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }
        public void ReadXml(System.Xml.XmlReader reader)
        {
            // Fresh lists on each call, so nothing carries over from a previous read.
            List<Const> conts = new List<Const>();
            List<Edit> edits = new List<Edit>();
            // The reader must be on a vendorText start tag when this is called.
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "vendorText");
            bool isEmptyElement = reader.IsEmptyElement;

            // reading attributes
            for (int id = reader.AttributeCount - 1; id >= 0; id--)
            {
                reader.MoveToAttribute(id);
                if (string.Intern(reader.Name) == "xmlns")
                {
                    continue;
                }
                else
                {
                    if (reader.Prefix != "xmlns")
                    {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                }
            }

            // reading elements
            if (!isEmptyElement)
            {
                // Runs until the first EndElement or the end of input; comments and whitespace
                // among the children are skipped.
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "const":
                                    Const constElement = new Const();
                                    constElement.ReadXml(reader);
                                    conts.Add(constElement);
                                    break;
                                case "edit":
                                    Edit editElement = new Edit();
                                    editElement.ReadXml(reader);
                                    edits.Add(editElement);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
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
            // Assigned after the loop, so an empty <vendorText/> still yields two empty arrays.
            Conts = conts.ToArray();
            Edits = edits.ToArray();
        }
        public void WriteXml(System.Xml.XmlWriter writer) {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Family, DeviceType, DeviceText, OrderNumber and Version below read their elements exactly as
    /// VendorText does; only the element name passed to Expect differs.
    /// </summary>
    [CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    
    public class Family : System.Xml.Serialization.IXmlSerializable, IXmlReadable, IXmlWritable {
        
        /// <summary>
        /// Const children in document order; after any ReadXml this is an empty array, not null.
        /// </summary>
        public Const[] Conts {get; set;}
        
        /// <summary>
        /// Edit children in document order, filled the same way as Conts.
        /// </summary>
        public Edit[] Edits {get; set;}
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }
        public void ReadXml(System.Xml.XmlReader reader)
        {
            List<Const> conts = new List<Const>();
            List<Edit> edits = new List<Edit>();
            // The start tag must be family in lower case.
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "family");
            bool isEmptyElement = reader.IsEmptyElement;

            // reading attributes
            for (int id = reader.AttributeCount - 1; id >= 0; id--)
            {
                reader.MoveToAttribute(id);
                if (string.Intern(reader.Name) == "xmlns")
                {
                    continue;
                }
                else
                {
                    if (reader.Prefix != "xmlns")
                    {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                }
            }

            // reading elements
            if (!isEmptyElement)
            {
                // Read moves off the attributes; the loop runs until the first EndElement it meets
                // or the end of input.
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "const":
                                    Const constElement = new Const();
                                    constElement.ReadXml(reader);
                                    conts.Add(constElement);
                                    break;
                                case "edit":
                                    Edit editElement = new Edit();
                                    editElement.ReadXml(reader);
                                    edits.Add(editElement);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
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
            // Set even when the loop never ran because family was empty.
            Conts = conts.ToArray();
            Edits = edits.ToArray();
        }
        /// <summary>
        /// Always throws.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer) {
            throw new NotSupportedException();
        }
    }
    
    /// <summary>
    /// Reads deviceType with const and edit children and no attributes besides namespace
    /// declarations.
    /// </summary>
    [CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    
    public class DeviceType : System.Xml.Serialization.IXmlSerializable, IXmlReadable, IXmlWritable {
        
        public Const[] Conts {get; set;}
        
        public Edit[] Edits {get; set;}
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }
        public void ReadXml(System.Xml.XmlReader reader)
        {
            List<Const> conts = new List<Const>();
            List<Edit> edits = new List<Edit>();
            // Expects the reader on a deviceType start tag.
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "deviceType");
            bool isEmptyElement = reader.IsEmptyElement;

            // reading attributes
            for (int id = reader.AttributeCount - 1; id >= 0; id--)
            {
                reader.MoveToAttribute(id);
                if (string.Intern(reader.Name) == "xmlns")
                {
                    continue;
                }
                else
                {
                    if (reader.Prefix != "xmlns")
                    {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                }
            }

            // reading elements
            if (!isEmptyElement)
            {
                // Same child loop as Family: const and edit are collected, comments and whitespace
                // are skipped, and anything else is reported.
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "const":
                                    Const constElement = new Const();
                                    constElement.ReadXml(reader);
                                    conts.Add(constElement);
                                    break;
                                case "edit":
                                    Edit editElement = new Edit();
                                    editElement.ReadXml(reader);
                                    edits.Add(editElement);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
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
            // The arrays replace any earlier contents of Conts and Edits on each call.
            Conts = conts.ToArray();
            Edits = edits.ToArray();
        }
        /// <summary>
        /// Always throws NotSupportedException.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer) {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Same as Vendor, except that its optional attribute is deviceID, stored in DeviceId.
    /// </summary>
    [CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    
    public class Designation : System.Xml.Serialization.IXmlSerializable, IXmlReadable, IXmlWritable {
        
        /// <summary>
        /// Filled only from an attribute named exactly deviceID; otherwise it stays as it was, null
        /// on a new object.
        /// </summary>
        public string DeviceId {get; set;}
        
        public Const[] Conts {get; set;}
        
        public Edit[] Edits {get; set;}
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }
        public void ReadXml(System.Xml.XmlReader reader)
        {
            List<Const> conts = new List<Const>();
            List<Edit> edits = new List<Edit>();
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "designation");
            bool isEmptyElement = reader.IsEmptyElement;

            // reading attributes
            string name;
            // Attributes are scanned from the last index to the first, as in Vendor.
            for (int id = reader.AttributeCount - 1; id >= 0; id--)
            {
                reader.MoveToAttribute(id);
                name = string.Intern(reader.Name);
                if (name == "xmlns")
                {
                    continue;
                }
                else if (name == "deviceID")
                {
                    DeviceId = reader.ReadContentAsString();
                    continue;
                }
                else
                {
                    if (reader.Prefix != "xmlns")
                    {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                }
            }

            // reading elements
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            // Element matching uses LocalName, so a prefixed p:const is accepted
                            // like const.
                            name = reader.LocalName;
                            switch (name)
                            {
                                case "const":
                                    Const constElement = new Const();
                                    constElement.ReadXml(reader);
                                    conts.Add(constElement);
                                    break;
                                case "edit":
                                    Edit editElement = new Edit();
                                    editElement.ReadXml(reader);
                                    edits.Add(editElement);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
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
            // Both arrays are always assigned, empty when no matching children were found.
            Conts = conts.ToArray();
            Edits = edits.ToArray();
        }
        public void WriteXml(System.Xml.XmlWriter writer) {
            throw new NotSupportedException();
        }
    }
    
    /// <summary>
    /// Reads a deviceText element into const and edit arrays and accepts no attributes besides
    /// namespace declarations.
    /// </summary>
    [CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    
    public class DeviceText : System.Xml.Serialization.IXmlSerializable, IXmlReadable, IXmlWritable {
        public Const[] Conts {get; set;}
        public Edit[] Edits {get; set;}
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }
        public void ReadXml(System.Xml.XmlReader reader)
        {
            List<Const> conts = new List<Const>();
            List<Edit> edits = new List<Edit>();
            // Expects the reader on a deviceText start tag.
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "deviceText");
            bool isEmptyElement = reader.IsEmptyElement;

            // reading attributes
            for (int id = reader.AttributeCount - 1; id >= 0; id--)
            {
                reader.MoveToAttribute(id);
                if (string.Intern(reader.Name) == "xmlns")
                {
                    continue;
                }
                else
                {
                    if (reader.Prefix != "xmlns")
                    {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                }
            }

            // reading elements
            if (!isEmptyElement)
            {
                // Each child const or edit is handed to its own object's ReadXml while the reader
                // is on that child's start tag.
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "const":
                                    Const constElement = new Const();
                                    constElement.ReadXml(reader);
                                    conts.Add(constElement);
                                    break;
                                case "edit":
                                    Edit editElement = new Edit();
                                    editElement.ReadXml(reader);
                                    edits.Add(editElement);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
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
            // Assigned after the loop, so an empty deviceText still yields two empty arrays.
            Conts = conts.ToArray();
            Edits = edits.ToArray();
        }
        public void WriteXml(System.Xml.XmlWriter writer) {
            throw new NotSupportedException();
        }
    }
    
    /// <summary>
    /// Reads an orderNumber element into const and edit arrays, with no attributes besides
    /// namespace declarations.
    /// </summary>
    [CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    
    public class OrderNumber : System.Xml.Serialization.IXmlSerializable, IXmlReadable, IXmlWritable {
        public Const[] Conts {get; set;}
        public Edit[] Edits {get; set;}
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }
        public void ReadXml(System.Xml.XmlReader reader)
        {
            List<Const> conts = new List<Const>();
            List<Edit> edits = new List<Edit>();
            // Expects the reader on an orderNumber start tag.
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "orderNumber");
            bool isEmptyElement = reader.IsEmptyElement;

            // reading attributes
            for (int id = reader.AttributeCount - 1; id >= 0; id--)
            {
                reader.MoveToAttribute(id);
                if (string.Intern(reader.Name) == "xmlns")
                {
                    continue;
                }
                else
                {
                    if (reader.Prefix != "xmlns")
                    {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                }
            }

            // reading elements
            if (!isEmptyElement)
            {
                // Runs until the first EndElement; text directly inside orderNumber is a Text node
                // and goes to SerializerHelper.UnexpectedNodeType.
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "const":
                                    Const constElement = new Const();
                                    constElement.ReadXml(reader);
                                    conts.Add(constElement);
                                    break;
                                case "edit":
                                    Edit editElement = new Edit();
                                    editElement.ReadXml(reader);
                                    edits.Add(editElement);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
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
            // New arrays replace the previous ones on each call.
            Conts = conts.ToArray();
            Edits = edits.ToArray();
        }
        public void WriteXml(System.Xml.XmlWriter writer) {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Shares its name with System.Version but is a separate class. Inside this namespace Version
    /// means this class, while System.Version needs its full name.
    /// </summary>
    [CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    
    public class Version : System.Xml.Serialization.IXmlSerializable, IXmlReadable, IXmlWritable {
        /// <summary>
        /// Const children of the version element, in document order; empty when there are none.
        /// </summary>
        public Const[] Conts {get; set;}
        public Edit[] Edits {get; set;}
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }
        public void ReadXml(System.Xml.XmlReader reader)
        {
            List<Const> conts = new List<Const>();
            List<Edit> edits = new List<Edit>();
            // Expects the reader on a version start tag.
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "version");
            bool isEmptyElement = reader.IsEmptyElement;

            // reading attributes
            for (int id = reader.AttributeCount - 1; id >= 0; id--)
            {
                reader.MoveToAttribute(id);
                if (string.Intern(reader.Name) == "xmlns")
                {
                    continue;
                }
                else
                {
                    if (reader.Prefix != "xmlns")
                    {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                }
            }

            // reading elements
            if (!isEmptyElement)
            {
                // Same child loop as the other const and edit holders above.
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "const":
                                    Const constElement = new Const();
                                    constElement.ReadXml(reader);
                                    conts.Add(constElement);
                                    break;
                                case "edit":
                                    Edit editElement = new Edit();
                                    editElement.ReadXml(reader);
                                    edits.Add(editElement);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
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
            // Built even for an empty <version/>, giving zero-length arrays.
            Conts = conts.ToArray();
            Edits = edits.ToArray();
        }
        /// <summary>
        /// Always throws NotSupportedException.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer) {
            throw new NotSupportedException();
        }
    }
}
