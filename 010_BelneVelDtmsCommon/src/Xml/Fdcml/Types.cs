/*
 * Reads a tree of device-description XML elements into plain objects. Each class parses its own
 * element by hand through an XmlReader. A parent's ReadXml hands its expected tag to
 * SerializerHelper.Expect, walks its attributes, then loops over child nodes. For each recognised
 * child name it creates the matching object and calls that object's ReadXml on the same reader, so
 * all classes share one reader position and must leave it where the parent expects. Repeated
 * children are gathered in local lists and copied into array properties after the loop ends;
 * single children are stored as soon as they are met. Writing is not supported: every WriteXml
 * throws NotSupportedException, and every GetSchema returns null.
 */
namespace BelneVel.Dtms.Common.Xml.Fdcml {

    using System;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Collections.Generic;

    /// <summary>
    /// BitLength below is a uint, a type outside the CLS. ComVisible(false) keeps this class, like
    /// every class here, out of COM.
    /// </summary>
    [System.CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Udt : ADataType {
        
        /// <summary>
        /// Taken from the name attribute as text; stays null when the attribute is missing.
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// The only attribute in this class converted to a number, via
        /// SerializerHelper.ReadContentAsUInt. It stays 0 when bitLength is absent.
        /// </summary>
        public uint BitLength { get; set; }
        
        /// <summary>
        /// Converted from the interpretation attribute by EnumHelper.ParseInterpretation. It keeps
        /// the enum's default value when the attribute is absent.
        /// </summary>
        public Interpretation Interpretation { get; set; }
        
        public string IEC61131 { get; set; }
        
        public string WinVT { get; set; }
        
        /// <summary>
        /// Holds the element's text content, read after every attribute has been handled.
        /// </summary>
        public string Value { get; set; }
        
        /// <summary>
        /// Returning null is the usual answer for IXmlSerializable.GetSchema; no schema is supplied
        /// for this type.
        /// </summary>
        public override System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        /// <summary>
        /// Reads one udt element and expects the reader on its start tag. Unlike the other readers
        /// in this namespace, it keeps no IsEmptyElement flag and has no child-node loop. All
        /// content is taken by one ReadString call at the end.
        /// </summary>
        public override void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "udt");

            //read attributes
            for (int i = reader.AttributeCount-1; i >= 0; --i)
            {
                // Counting down from AttributeCount-1 to 0 visits each attribute once. The reader
                // ends on attribute 0, or stays on the element if it has no attributes.
                reader.MoveToAttribute(i);

                // Attributes are matched on the full Name, prefix included. A prefixed attribute
                // such as p:name therefore misses the name case and falls to the default branch.
                switch (string.Intern(reader.Name))
                {
                // A default namespace declaration carries no data and is passed over.
                case "xmlns": break;
                case "name":
                    {
                        Name = reader.ReadContentAsString();
                        break;
                    }
                case "bitLength":
                    {
                        BitLength = SerializerHelper.ReadContentAsUInt(reader);
                        break;
                    }
                case "interpretation":
                    {
                        Interpretation = EnumHelper.ParseInterpretation(reader.ReadContentAsString());
                        break;
                    }
                case "IEC61131":
                    {
                        IEC61131 = reader.ReadContentAsString();
                        break;
                    }
                case "WinVT":
                    {
                        WinVT = reader.ReadContentAsString();
                        break;
                    }
                default:
                    {
                        // Prefixed namespace declarations such as xmlns:x land here because their
                        // Name includes the prefix, and they are let through. Every other unknown
                        // attribute is passed to SerializerHelper.UnexpectedAttribute.
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                    }
                }
            }

            // The reader may still sit on an attribute here. ReadString treats that position like
            // the parent start tag, so the element's text is what comes back. An element without
            // text gives an empty string, not null.
            this.Value = reader.ReadString();
        }

        public override void WriteXml(XmlWriter writer) {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Top-level object of this tree. It keeps one reference each to the physical connection point,
    /// picture, local data item and tool lists, plus arrays for any number of communication
    /// entities and additional item lists.
    /// </summary>
    [System.CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DeviceManagerObject : IXmlSerializable, IXmlReadable, IXmlWritable {
        
        /// <summary>
        /// Null unless a physicalConnectionPointList child was read. The same holds for the next
        /// three list properties.
        /// </summary>
        public PhysicalConnectionPointList PhysicalConnectionPointList { get; set; }
        
        public PictureList PictureList { get; set; }
        
        public LocalDataItemList LocalDataItemList { get; set; }

        public ToolList ToolList { get; set; }

        /// <summary>
        /// Filled from every communicationEntity child in document order. It becomes an empty
        /// array, not null, when there are none.
        /// </summary>
        public CommunicationEntity[] CommunicationEntities { get; set; }

        public AdditionalItemList[] AdditionalItemLists { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        /// <summary>
        /// Reads a DeviceManagerObject element, starting on its start tag. It returns on the
        /// closing end tag, or on the start tag or an attribute when the element is empty; a
        /// caller's next Read continues from there.
        /// </summary>
        public void ReadXml(XmlReader reader) {
            // Repeated children collect in these lists and reach the array properties only after
            // the child loop ends.
            List<CommunicationEntity> communicationEntities = new List<CommunicationEntity>();
            List<AdditionalItemList> additionalItemLists = new List<AdditionalItemList>();

            //EXPECT own tag
            SerializerHelper.Expect(reader, XmlNodeType.Element, "DeviceManagerObject");
            // Captured before the attribute loop on purpose. Once MoveToAttribute moves the reader
            // off the element, IsEmptyElement reports false, so for an empty element the child
            // loop would run on into the parent's content.
            bool isEmptyElement = reader.IsEmptyElement;

            //read attributes
            for (int i = reader.AttributeCount-1; i >= 0; --i)
            {
                // This element accepts no attributes of its own. Only default and prefixed
                // namespace declarations pass without a report.
                reader.MoveToAttribute(i);

                if (string.Intern(reader.Name) == "xmlns")
                    continue;
                else if (reader.Prefix == "xmlns")
                    continue;

                SerializerHelper.UnexpectedAttribute(reader);
            }

            if (!isEmptyElement)
            {
                // Read from an attribute position moves to the element's first child node. The
                // loop therefore starts on the content whether or not any attributes were visited.
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;

                    // This relies on each nested ReadXml leaving the reader on its child's last
                    // node. That makes the first EndElement seen here the one closing
                    // DeviceManagerObject, and the reader is left on it for the caller.
                    if (nodeType == XmlNodeType.EndElement)
                        break;

                    switch (nodeType)
                    {
                    case XmlNodeType.Element:
                        // Child elements are matched by LocalName, unlike attributes. A prefixed
                        // child is therefore recognised the same as an unprefixed one.
                        switch (reader.LocalName)
                        {
                        case "physicalConnectionPointList":
                            {
                                PhysicalConnectionPointList = new PhysicalConnectionPointList();
                                PhysicalConnectionPointList.ReadXml(reader);
                                break;
                            }
                        case "pictureList":
                            {
                                // Single-valued children are replaced, not merged: if pictureList
                                // appears twice, only the second one read is kept, and no error is
                                // raised here.
                                PictureList = new PictureList();
                                PictureList.ReadXml(reader);
                                break;
                            }
                        case "localDataItemList":
                            {
                                LocalDataItemList = new LocalDataItemList();
                                LocalDataItemList.ReadXml(reader);
                                break;
                            }
                        case "toolList":
                            {
                                ToolList = new ToolList();
                                ToolList.ReadXml(reader);
                                break;
                            }
                        case "communicationEntity":
                            {
                                // Each entry gets a fresh object. Two communicationEntity children
                                // yield an array of length 2, in the order they appear.
                                CommunicationEntity communicationEntity = new CommunicationEntity();
                                communicationEntity.ReadXml(reader);
                                communicationEntities.Add(communicationEntity);
                                break;
                            }
                        case "additionalItemList":
                            {
                                AdditionalItemList additionalItemList = new AdditionalItemList();
                                additionalItemList.ReadXml(reader);
                                additionalItemLists.Add(additionalItemList);
                                break;
                            }
                        default:
                            {
                                // Any other child name is passed to UnexpectedElement. If that
                                // call returns, the loop carries on with the next Read.
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                        }
                        break;
                    // Whitespace and XML comments between children are skipped. Text, CDATA,
                    // processing instructions and any other node kind go to UnexpectedNodeType.
                    case XmlNodeType.Whitespace:
                    case XmlNodeType.Comment:
                        break;
                    default:
                        SerializerHelper.UnexpectedNodeType(reader);
                        break;
                    }
                }
            }

            // Assigned even for an empty element, so both arrays are non-null after a finished
            // read. If a nested read throws first, these properties keep their earlier values.
            CommunicationEntities = communicationEntities.ToArray();
            AdditionalItemLists = additionalItemLists.ToArray();
        }
        
        public void WriteXml(XmlWriter writer) {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Container read from a localDataItemList element. It sorts label, help and localDataItem
    /// children into three arrays and keeps document order within each kind.
    /// </summary>
    [System.CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class LocalDataItemList : IXmlSerializable, IXmlReadable, IXmlWritable {
        
        public Label[] Labels { get; set; }
        
        public Help[] Helps { get; set; }
        
        public LocalDataItem[] LocalDataItems { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        /// <summary>
        /// Follows the same reading loop as DeviceManagerObject.ReadXml, but all three child kinds
        /// are repeatable, so nothing is overwritten.
        /// </summary>
        public void ReadXml(XmlReader reader) {
            List<Label> labels = new List<Label>();
            List<Help> helps = new List<Help>();
            List<LocalDataItem> localDataItems = new List<LocalDataItem>();

            //EXPECT own tag
            SerializerHelper.Expect(reader, XmlNodeType.Element, "localDataItemList");
            // Taken while still on the start tag. For an empty localDataItemList the child loop is
            // skipped and all three arrays end up empty.
            bool isEmptyElement = reader.IsEmptyElement;

            //read attributes
            for (int i = reader.AttributeCount-1; i >= 0; --i)
            {
                // Only xmlns and xmlns-prefixed attributes are tolerated here. For example, an
                // attribute id="1" would go to UnexpectedAttribute.
                reader.MoveToAttribute(i);

                if (string.Intern(reader.Name) == "xmlns")
                    continue;
                else if (reader.Prefix == "xmlns")
                    continue;

                SerializerHelper.UnexpectedAttribute(reader);
            }

            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;

                    if (nodeType == XmlNodeType.EndElement)
                        break;

                    switch (nodeType)
                    {
                    case XmlNodeType.Element:
                        // The three kinds may interleave in any order. For example, label,
                        // localDataItem, label yields Labels of length 2, Helps of length 0 and
                        // LocalDataItems of length 1.
                        switch (reader.LocalName)
                        {
                        case "label":
                            {
                                Label label = new Label();
                                label.ReadXml(reader);
                                labels.Add(label);
                                break;
                            }
                        case "help":
                            {
                                Help help = new Help();
                                help.ReadXml(reader);
                                helps.Add(help);
                                break;
                            }
                        case "localDataItem":
                            {
                                LocalDataItem localDataItem = new LocalDataItem();
                                localDataItem.ReadXml(reader);
                                localDataItems.Add(localDataItem);
                                break;
                            }
                        default:
                            {
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                        }
                        break;
                    case XmlNodeType.Whitespace:
                    case XmlNodeType.Comment:
                        break;
                    default:
                        SerializerHelper.UnexpectedNodeType(reader);
                        break;
                    }
                }
            }

            // The arrays are built only after the end tag is reached, so the properties change
            // once, with the full result.
            Labels = labels.ToArray();
            Helps = helps.ToArray();
            LocalDataItems = localDataItems.ToArray();
            
        }
        
        public void WriteXml(XmlWriter writer) {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Reads a toolList element, whose only accepted child is tool, into the Tools array.
    /// </summary>
    [System.CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ToolList : IXmlSerializable, IXmlReadable, IXmlWritable {

        public Tool[] Tools { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        /// <summary>
        /// Uses the same position rules as the other container readers: it starts on the start tag
        /// and stops on the end tag, or stays on the start tag when the element is empty.
        /// </summary>
        public void ReadXml(XmlReader reader) {
            List<Tool> tools = new List<Tool>();

            //EXPECT own tag
            SerializerHelper.Expect(reader, XmlNodeType.Element, "toolList");
            bool isEmptyElement = reader.IsEmptyElement;

            //read attributes
            for (int i = reader.AttributeCount - 1; i >= 0; --i)
            {
                reader.MoveToAttribute(i);

                if (string.Intern(reader.Name) == "xmlns")
                    continue;
                else if (reader.Prefix == "xmlns")
                    continue;

                SerializerHelper.UnexpectedAttribute(reader);
            }

            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;

                    if (nodeType == XmlNodeType.EndElement)
                        break;

                    switch (nodeType)
                    {
                        case XmlNodeType.Element:
                            // With only one child kind, an if takes the place of the switch used
                            // elsewhere. Every other element name is reported.
                            if (reader.LocalName == "tool")
                            {
                                Tool tool = new Tool();
                                tool.ReadXml(reader);
                                tools.Add(tool);
                            }
                            else
                            {
                                SerializerHelper.UnexpectedElement(reader);
                            }
                            break;
                        case XmlNodeType.Whitespace:
                        case XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }

            // Empty, not null, when toolList has no tool children or is self-closing.
            Tools = tools.ToArray();

        }

        public void WriteXml(XmlWriter writer) {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Leaf element tool, described only by its two attributes. Nothing inside it is stored.
    /// </summary>
    [System.CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Tool : IXmlSerializable, IXmlReadable, IXmlWritable {

        public string ToolClassification { get; set; }

        /// <summary>
        /// Filled from the attribute spelled toolID. The switch is case-sensitive, so an attribute
        /// named toolId would be reported as unexpected.
        /// </summary>
        public string ToolId { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "tool");
            // Recorded before any MoveToAttribute call for the same reason as in the container
            // readers: it must reflect the element, not an attribute.
            bool isEmptyElement = reader.IsEmptyElement;

            //read attributes
            for (int i = reader.AttributeCount - 1; i >= 0; --i)
            {
                reader.MoveToAttribute(i);

                switch (string.Intern(reader.Name))
                {
                    case "xmlns": break;
                    case "toolClassification":
                        {
                            ToolClassification = reader.ReadContentAsString();
                            break;
                        }
                    case "toolID":
                        {
                            ToolId = reader.ReadContentAsString();
                            break;
                        }
                    default:
                        {
                            if(reader.Prefix != "xmlns")
                                SerializerHelper.UnexpectedAttribute(reader);
                            break;
                        }
                }
            }

            // This loop only moves the reader to the tool end tag, skipping whitespace and
            // comments. For a self-closing tool it is skipped, and the reader stays on attribute
            // 0, the last one visited.
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;

                    if (nodeType == XmlNodeType.EndElement)
                        break;

                    switch (nodeType)
                    {
                        case XmlNodeType.Element:
                            // Any nested element is reported; a tool keeps no child content.
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case XmlNodeType.Whitespace:
                        case XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer) {
            throw new System.NotSupportedException();
        }
    }


    /// <summary>
    /// Group read from a safetyParameterGroup element. It has uniqueID and enabled attributes plus
    /// repeatable label and safetyParameter children.
    /// </summary>
    [System.CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SafetyParameterGroup : IXmlSerializable, IXmlReadable, IXmlWritable {

        public string UniqueId { get; set; }

        /// <summary>
        /// Converted from the enabled attribute by EnumHelper.ParseYesNo. It keeps the YesNo
        /// default when the attribute is absent.
        /// </summary>
        public YesNo Enabled { get; set; }

        public Label[] Labels { get; set; }

        public SafetyParameter[] SafetyParameters { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        /// <summary>
        /// The two lists gather children in document order and become arrays only after the group's
        /// end tag.
        /// </summary>
        public void ReadXml(XmlReader reader) {
            List<Label> labels = new List<Label>();
            List<SafetyParameter> safetyParameters = new List<SafetyParameter>();

            //EXPECT own tag
            SerializerHelper.Expect(reader, XmlNodeType.Element, "safetyParameterGroup");
            // Must be read before the attribute loop, while the reader is still on the element.
            bool isEmptyElement = reader.IsEmptyElement;

            //read attributes
            for (int i = reader.AttributeCount-1; i >= 0; --i)
            {
                reader.MoveToAttribute(i);

                switch (string.Intern(reader.Name))
                {
                case "xmlns": break;
                case "uniqueID":
                    {
                        UniqueId = reader.ReadContentAsString();
                        break;
                    }
                case "enabled":
                    {
                        Enabled = EnumHelper.ParseYesNo(reader.ReadContentAsString());
                        break;
                    }
                default:
                    {
                        if(reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                    }
                }
            }
            

            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;

                    if (nodeType == XmlNodeType.EndElement)
                        break;

                    switch (nodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                            case "label":
                            {
                                Label label = new Label();
                                label.ReadXml(reader);
                                labels.Add(label);
                                break;
                            }
                            case "safetyParameter":
                                {
                                    // SafetyParameter.ReadXml runs on the same reader and handles
                                    // its own nested elements. It must finish on the parameter's
                                    // end tag for this loop to continue with the next sibling.
                                    SafetyParameter safetyParameter = new SafetyParameter();
                                    safetyParameter.ReadXml(reader);
                                    safetyParameters.Add(safetyParameter);
                                    break;
                                }
                                default:
                                {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        case XmlNodeType.Whitespace:
                        case XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            // Both arrays are always assigned once the loop ends, so a group without children
            // yields two empty arrays.
            Labels = labels.ToArray();
            SafetyParameters = safetyParameters.ToArray();
        }

        public void WriteXml(XmlWriter writer) {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Parameter read from a safetyParameter element. It has five attributes kept mostly as raw
    /// strings, repeatable label and bitEnum children, and one slot each for bitString,
    /// metaBitStreamCRC, metaBitStreamSimple and range.
    /// </summary>
    [System.CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SafetyParameter : IXmlSerializable, IXmlReadable, IXmlWritable {

        public string UniqueId { get; set; }

        public YesNo Enabled { get; set; }

        /// <summary>
        /// Holds the bitLength attribute as unparsed text, unlike Udt.BitLength, which is converted
        /// to uint. Callers that need a number must convert it themselves.
        /// </summary>
        public string BitLenth { get; set; }

        public string Address { get; set; }

        public Label[] Labels { get; set; }

        public BitString BitString { get; set; }

        public MetaBitStreamCRC MetaBitStreamCRC { get; set; }

        public BitEnum[] BitEnums { get; set; }

        public MetaBitStreamSimple MetaBitStreamSimple { get; set; }

        /// <summary>
        /// Raw text of the endianess attribute; it is not checked against any set of values here.
        /// </summary>
        public string Endianess { get; set; }

        public Range Range { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        /// <summary>
        /// Reads the element with the same position contract as the other readers. Repeatable
        /// children go to local lists, and the four single children are assigned straight to their
        /// properties.
        /// </summary>
        public void ReadXml(XmlReader reader) {
            List<Label> labels = new List<Label>();
            List<BitEnum> bitEnums = new List<BitEnum>();

            //EXPECT own tag
            SerializerHelper.Expect(reader, XmlNodeType.Element, "safetyParameter");
            // Recorded while on the start tag, because the following MoveToAttribute calls change
            // what IsEmptyElement reports.
            bool isEmptyElement = reader.IsEmptyElement;

            //read attributes
            for (int i = reader.AttributeCount-1; i >= 0; --i)
            {
                reader.MoveToAttribute(i);

                switch (string.Intern(reader.Name))
                {
                case "xmlns": break;
                case "uniqueID":
                    {
                        UniqueId = reader.ReadContentAsString();
                        break;
                    }
                case "enabled":
                    {
                        Enabled = EnumHelper.ParseYesNo(reader.ReadContentAsString());
                        break;
                    }
                case "bitLength":
                    {
                        // Kept as the attribute's string content; no numeric range is enforced
                        // here.
                        BitLenth = reader.ReadContentAsString();
                        break;
                    }
                case "address":
                    {
                        Address = reader.ReadContentAsString();
                        break;
                    }
                case "endianess":
                    {
                        Endianess = reader.ReadContentAsString();
                        break;
                    }
                default:
                    {
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                    }
                }
            }

            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;

                    if (nodeType == XmlNodeType.EndElement)
                        break;

                    switch (nodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "label":
                                    {
                                        Label label = new Label();
                                        label.ReadXml(reader);
                                        labels.Add(label);
                                        break;
                                    }
                                case "bitEnum":
                                    {
                                        BitEnum bitEnum = new BitEnum();
                                        bitEnum.ReadXml(reader);
                                        bitEnums.Add(bitEnum);
                                        break;
                                    }
                                // bitString, metaBitStreamCRC, metaBitStreamSimple and range are
                                // single-valued. Each later occurrence replaces the object read
                                // earlier, so the last one in the document wins.
                                case "bitString":
                                    {
                                        BitString = new BitString();
                                        BitString.ReadXml(reader);
                                        break;
                                    }
                                case "metaBitStreamCRC":
                                    {
                                        MetaBitStreamCRC = new MetaBitStreamCRC();
                                        MetaBitStreamCRC.ReadXml(reader);
                                        break;
                                    }
                                case "metaBitStreamSimple":
                                    {
                                        MetaBitStreamSimple = new MetaBitStreamSimple();
                                        MetaBitStreamSimple.ReadXml(reader);
                                        break;
                                    }
                                case "range":
                                    {
                                        Range = new Range();
                                        Range.ReadXml(reader);
                                        break;
                                    }
                                default:
                                    {
                                        SerializerHelper.UnexpectedElement(reader);
                                        break;
                                    }
                            }
                            break;
                        case XmlNodeType.Whitespace:
                        case XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            // Labels and BitEnums end up empty arrays when no such children exist. The four single
            // properties stay null when their child was absent.
            Labels = labels.ToArray();
            BitEnums = bitEnums.ToArray();
        }

        public void WriteXml(XmlWriter writer) {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Attribute-only element metaBitStreamSimple. Its type, check bounds, default and endianess
    /// are all stored as strings without conversion.
    /// </summary>
    [System.CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class MetaBitStreamSimple : IXmlSerializable, IXmlReadable, IXmlWritable {

        public string Type { get; set; }

        /// <summary>
        /// checkMin, checkMax and checkDefault are kept as text, so no comparison between them,
        /// such as min not exceeding max, happens while reading.
        /// </summary>
        public string CheckMin { get; set; }

        public string CheckMax { get; set; }

        public string CheckDefault { get; set; }

        public string Endianess { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        /// <summary>
        /// Reads the attributes, then only walks to the end tag. Any child element or text inside
        /// metaBitStreamSimple is reported, not stored.
        /// </summary>
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "metaBitStreamSimple");
            // Taken before the attribute loop so that a self-closing element skips the child loop
            // correctly.
            bool isEmptyElement = reader.IsEmptyElement;

            //read attributes

            for (int i = reader.AttributeCount-1; i >= 0; --i)
            {
                reader.MoveToAttribute(i);

                switch (string.Intern(reader.Name))
                {
                case "xmlns": break;
                case "type":
                    {
                        Type = reader.ReadContentAsString();
                        break;
                    }
                case "checkMin":
                    {
                        CheckMin = reader.ReadContentAsString();
                        break;
                    }
                case "checkMax":
                    {
                        CheckMax = reader.ReadContentAsString();
                        break;
                    }
                case "checkDefault":
                    {
                        CheckDefault = reader.ReadContentAsString();
                        break;
                    }
                case "endianess":
                    {
                        Endianess = reader.ReadContentAsString();
                        break;
                    }
                default:
                    {
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                    }
                }
            }

            // The loop exists only to consume whitespace and comments up to the element's end tag,
            // leaving the reader there for the caller.
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;

                    if (nodeType == XmlNodeType.EndElement)
                        break;

                    switch (nodeType)
                    {
                        case XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case XmlNodeType.Whitespace:
                        case XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer) {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// CRC settings read from the attributes of a metaBitStreamCRC element. Two are converted to
    /// enums and the rest stay as strings.
    /// </summary>
    [System.CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class MetaBitStreamCRC : IXmlSerializable, IXmlReadable, IXmlWritable {

        public string CRCStart { get; set; }

        /// <summary>
        /// Converted from CRCVisible by EnumHelper.ParseYesNo.
        /// </summary>
        public YesNo CRCVisible { get; set; }

        public string CRCEnd { get; set; }

        public string CRCStartValue { get; set; }

        public string CRCSequenceControl { get; set; }

        public string CRCType { get; set; }

        /// <summary>
        /// Converted from CRCZeroRepresentation by EnumHelper.ParseCRCZeroRepresentation. It keeps
        /// the enum default when the attribute is missing.
        /// </summary>
        public CRCZeroRepresentation CRCZeroRepresentation { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        /// <summary>
        /// Expects the reader on the metaBitStreamCRC start tag. It returns on its end tag, or on
        /// the start tag or an attribute when the element is self-closing.
        /// </summary>
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "metaBitStreamCRC");
            bool isEmptyElement = reader.IsEmptyElement;

            //read attributes
            for (int i = reader.AttributeCount-1; i >= 0; --i)
            {
                reader.MoveToAttribute(i);

                // These attribute names keep their upper-case CRC prefix exactly. For example,
                // crcStart would not match CRCStart and would be reported as unexpected.
                switch (string.Intern(reader.Name))
                {
                case "xmlns": break;
                case "CRCStart":
                    {
                        CRCStart = reader.ReadContentAsString();
                        break;
                    }
                case "CRCVisible":
                    {
                        CRCVisible = EnumHelper.ParseYesNo(reader.ReadContentAsString());
                        break;
                    }
                case "CRCEnd":
                    {
                        CRCEnd = reader.ReadContentAsString();
                        break;
                    }
                case "CRCStartValue":
                    {
                        CRCStartValue = reader.ReadContentAsString();
                        break;
                    }
                case "CRCSequenceControl":
                    {
                        CRCSequenceControl = reader.ReadContentAsString();
                        break;
                    }
                case "CRCType":
                    {
                        CRCType = reader.ReadContentAsString();
                        break;
                    }
                case "CRCZeroRepresentation":
                    {
                        CRCZeroRepresentation = EnumHelper.ParseCRCZeroRepresentation(reader.ReadContentAsString());
                        break;
                    }
                default:
                    {
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                    }
                }
            }

            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;

                    if (nodeType == XmlNodeType.EndElement)
                        break;

                    switch (nodeType)
                    {
                        case XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case XmlNodeType.Whitespace:
                        case XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer) {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// One enumerated choice inside a safety parameter: value and default attributes plus
    /// repeatable label children.
    /// </summary>
    [System.CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class BitEnum : IXmlSerializable, IXmlReadable, IXmlWritable {

        /// <summary>
        /// Raw text of the value attribute; it is not converted to a number.
        /// </summary>
        public string Value { get; set; }

        public YesNo Default { get; set; }

        public Label[] Labels { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        /// <summary>
        /// Gathers label children into a list while the loop runs, then publishes them as an array.
        /// </summary>
        public void ReadXml(XmlReader reader) {
            List<Label> labels = new List<Label>();

            //EXPECT own tag
            SerializerHelper.Expect(reader, XmlNodeType.Element, "bitEnum");
            bool isEmptyElement = reader.IsEmptyElement;

            //read attributes

            for (int i = reader.AttributeCount-1; i >= 0; --i)
            {
                reader.MoveToAttribute(i);

                switch (string.Intern(reader.Name))
                {
                case "xmlns": break;
                case "value":
                    {
                        Value = reader.ReadContentAsString();
                        break;
                    }
                case "default":
                    {
                        // Converted from the default attribute by EnumHelper.ParseYesNo. When the
                        // attribute is missing, the YesNo default is kept.
                        Default = EnumHelper.ParseYesNo(reader.ReadContentAsString());
                        break;
                    }
                default:
                    {
                        if(reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                    }
                }
            }

            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;

                    if (nodeType == XmlNodeType.EndElement)
                        break;

                    switch (nodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "label":
                                {
                                    Label label = new Label();
                                    label.ReadXml(reader);
                                    labels.Add(label);
                                    break;
                                }
                                default:
                                {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        case XmlNodeType.Whitespace:
                        case XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }

            // Assigned after the loop, so a bitEnum without labels has an empty Labels array.
            Labels = labels.ToArray();
            
        }

        public void WriteXml(XmlWriter writer) {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Leaf element bitString with value and href attributes; any child element is reported.
    /// </summary>
    [System.CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class BitString : IXmlSerializable, IXmlReadable, IXmlWritable {

        public string Value { get; set; }

        /// <summary>
        /// Raw href attribute text; nothing here resolves or follows it.
        /// </summary>
        public string Href { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        /// <summary>
        /// Expects the reader on the bitString start tag and leaves it on the end tag, or on the
        /// tag or an attribute when it is self-closing.
        /// </summary>
        public void ReadXml(XmlReader reader) {
            //EXPECT own tag
            SerializerHelper.Expect(reader, XmlNodeType.Element, "bitString");
            // Read before the attribute loop moves the reader off the element.
            bool isEmptyElement = reader.IsEmptyElement;

            //read attributes

            for (int i = reader.AttributeCount-1; i >= 0; --i)
            {
                reader.MoveToAttribute(i);

                switch (string.Intern(reader.Name))
                {
                case "xmlns": break;
                case "value":
                    {
                        Value = reader.ReadContentAsString();
                        break;
                    }
                case "href":
                    {
                        Href = reader.ReadContentAsString();
                        break;
                    }
                default:
                    {
                        if(reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                    }
                }
            }

            // Only whitespace and comments may appear inside bitString; anything else is handed to
            // SerializerHelper.
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;

                    if (nodeType == XmlNodeType.EndElement)
                        break;

                    switch (nodeType)
                    {
                        case XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case XmlNodeType.Whitespace:
                        case XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer) {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// List read from an additionalItemList element. It has three attributes and four repeatable
    /// child kinds, each collected into its own array.
    /// </summary>
    [System.CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class AdditionalItemList : IXmlSerializable, IXmlReadable, IXmlWritable {

        public string UniqueId { get; set; }

        /// <summary>
        /// Raw text of additionalItemsType; it is not converted to an enum, unlike enabled.
        /// </summary>
        public string AdditionalItemsType { get; set; }

        public YesNo Enabled { get; set; }

        public Label[] Labels { get; set; }

        public Help[] Helps { get; set; }

        public AdditionalItem[] AdditionalItems { get; set; }

        public AdditionalItemCategory[] AdditionalItemCategories { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        /// <summary>
        /// The four lists gather children in document order, whatever order the kinds interleave
        /// in.
        /// </summary>
        public void ReadXml(XmlReader reader) {
            List<Label> labels = new List<Label>();
            List<Help> helps = new List<Help>();
            List<AdditionalItem> additionalItems = new List<AdditionalItem>();
            List<AdditionalItemCategory> additionalItemCategories = new List<AdditionalItemCategory>();

            //EXPECT own tag
            SerializerHelper.Expect(reader, XmlNodeType.Element, "additionalItemList");
            // Captured on the start tag so a self-closing additionalItemList skips the child loop
            // and yields four empty arrays.
            bool isEmptyElement = reader.IsEmptyElement;

            //read attributes
            for (int i = reader.AttributeCount-1; i >= 0; --i)
            {
                reader.MoveToAttribute(i);

                // Matched on the full attribute name. uniqueID, additionalItemsType and enabled
                // are accepted, along with namespace declarations.
                switch (string.Intern(reader.Name))
                {
                case "xmlns": break;
                case "uniqueID":
                    {
                        UniqueId = reader.ReadContentAsString();
                        break;
                    }
                case "additionalItemsType":
                    {
                        AdditionalItemsType = reader.ReadContentAsString();
                        break;
                    }
                case "enabled":
                    {
                        Enabled = EnumHelper.ParseYesNo(reader.ReadContentAsString());
                        break;
                    }
                default:
                    {
                        if(reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                    }
                }
            }

            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;

                    if (nodeType == XmlNodeType.EndElement)
                        break;

                    switch (nodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "label":
                                    {
                                        Label label = new Label();
                                        label.ReadXml(reader);
                                        labels.Add(label);
                                        break;
                                    }
                                case "help":
                                    {
                                        Help help = new Help();
                                        help.ReadXml(reader);
                                        helps.Add(help);
                                        break;
                                    }
                                // Items and categories are read by their own classes on the shared
                                // reader. Each must return on its own end tag so this loop resumes
                                // at the next sibling.
                                case "additionalItem":
                                    {
                                        AdditionalItem additionalItem = new AdditionalItem();
                                        additionalItem.ReadXml(reader);
                                        additionalItems.Add(additionalItem);
                                        break;
                                    }
                                case "additionalItemCategory":
                                    {
                                        AdditionalItemCategory additionalItemCategory = new AdditionalItemCategory();
                                        additionalItemCategory.ReadXml(reader);
                                        additionalItemCategories.Add(additionalItemCategory);
                                        break;
                                    }
                                default:
                                    {
                                        SerializerHelper.UnexpectedElement(reader);
                                        break;
                                    }
                            }
                            break;
                        case XmlNodeType.Whitespace:
                        case XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }

            // All four arrays are assigned once the end tag is reached, so none is null after a
            // finished read.
            Labels = labels.ToArray();
            Helps = helps.ToArray();
            AdditionalItems = additionalItems.ToArray();
            AdditionalItemCategories = additionalItemCategories.ToArray();
        }

        public void WriteXml(XmlWriter writer) {
            throw new System.NotSupportedException();
        }
    }

}
