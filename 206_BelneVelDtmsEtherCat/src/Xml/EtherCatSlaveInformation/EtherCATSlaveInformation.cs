/*
 * Reads and writes parts of an EtherCAT slave information document through hand-written XML
 * handlers: module PDO groups, slots with their module classes and identifiers, alternative types,
 * sync units, ESC register values, and a vendor-specific block that nests identity, state machine,
 * mailbox and connector data. Each ReadXml expects the reader on its element's start tag. It
 * records whether the element is empty, walks the attributes, then reads child nodes until it
 * reaches the first end tag. Optional values are paired with Specified flags that ReadXml sets and
 * WriteXml checks, so absent items stay absent when written back. Slot, VendorSpecific and
 * Landalia read their nested classes through SerializerHelper, and write them back either through
 * SerializerHelper or by calling their WriteXml. Number parsing is delegated to SerializerHelper
 * and EtherCatSerializerHelper.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    using System.Collections.Generic;
    using BelneVel.Dtms.Common;
    using System.Xml;

    /// <summary>
    /// Holds three optional 16-bit attributes of a ModulePdoGroup element. Each has a Specified
    /// flag that ReadXml sets when the attribute is present and WriteXml checks before emitting it,
    /// so an absent attribute round-trips as absent rather than as 0.
    /// </summary>
    internal class ModulePdoGroup : IXmlReadable, IXmlWritable
    {
        public ushort Alignment { get; set; }

        public bool AlignmentSpecified { get; set; }

        public ushort RxPdo { get; set; }

        public bool RxPdoSpecified { get; set; }

        public ushort TxPdo { get; set; }

        public bool TxPdoSpecified { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ModulePdoGroup");
            // Attributes are written only when their flag is set; a value of 0 with its flag false
            // produces no attribute at all.
            if (this.AlignmentSpecified)
                SerializerHelper.WriteAttribute(writer, "Alignment", this.Alignment);
            if (this.RxPdoSpecified)
                SerializerHelper.WriteAttribute(writer, "RxPdo", this.RxPdo);
            if (this.TxPdoSpecified)
                SerializerHelper.WriteAttribute(writer, "TxPdo", this.TxPdo);
            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            // IsEmptyElement must be captured before MoveToAttribute, because a reader sitting on
            // an attribute node reports false. A self-closing element would then send the child
            // loop reading past it into its parent's content.
            bool isEmpty = reader.IsEmptyElement;
            // Attributes are visited from last to first by index; XML forbids duplicate attribute
            // names, so the order does not change the result.
            for (int index = reader.AttributeCount - 1; index >= 0; --index)
            {
                reader.MoveToAttribute(index);
                switch (reader.Name)
                {
                    // A bare xmlns default-namespace declaration carries no data and is skipped.
                    case "xmlns": continue;
                    case "Alignment":
                        // Alignment is parsed with the general ushort reader, while RxPdo and
                        // TxPdo use the EtherCAT-specific one, so the three attributes go through
                        // different helpers.
                        Alignment = SerializerHelper.ReadContentAsUShort(reader);
                        AlignmentSpecified = true;
                        continue;
                    case "RxPdo":
                        RxPdo = EtherCatSerializerHelper.ReadContentAsEtherCatUShort(reader);
                        RxPdoSpecified = true;
                        continue;
                    case "TxPdo":
                        TxPdo = EtherCatSerializerHelper.ReadContentAsEtherCatUShort(reader);
                        TxPdoSpecified = true;
                        continue;
                }
                // Prefixed namespace declarations such as xmlns:xsi match no case above and are
                // skipped here; any other unknown attribute is passed to UnexpectedAttribute.
                if (reader.Prefix == "xmlns")
                    continue;
                else SerializerHelper.UnexpectedAttribute(reader);
            }
            // The child loop runs only for a non-empty element and stops at the first EndElement
            // it reaches, leaving the reader on that end tag.
            if (!isEmpty)
            {
                // Read is called first, which also moves the reader off the attribute it was left
                // on and onto the first child node.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        // This break leaves only the switch, so reading continues with the next
                        // node after UnexpectedElement returns.
                        case XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        // Comments and whitespace between tags are ignored; text, CDATA and any
                        // other node type go to UnexpectedNodeType.
                        case XmlNodeType.Comment:
                            continue;
                        case XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Describes a Slot element. It has byte-valued attributes, of which only MinInstances and
    /// MaxInstances are required on read and always written. Its child elements hold a name, any
    /// number of module classes, three image forms and an optional ModuleIdent.
    /// </summary>
    internal class Slot : IXmlReadable, IXmlWritable
    {
        public byte SlotGroup { get; set; }

        public bool SlotGroupSpecified { get; set; }

        public byte MinInstances { get; set; }

        public byte MaxInstances { get; set; }

        public byte SlotPdoIncrement { get; set; }

        public bool SlotPdoIncrementSpecified { get; set; }

        public byte SlotIndexIncrement { get; set; }

        public bool SlotIndexIncrementSpecified { get; set; }

        public string Name { get; set; }

        public ModuleClass[] ModuleClasses { get; set; }

        public string Image { get; set; }

        public byte[] ImageData { get; set; }

        public string ImageFile { get; set; }

        public ModuleIdent ModuleIdent { get; set; }

        public TreeViewType TreeView { get; set; }

        public bool TreeViewSpecified { get; set; }

        public void ReadXml(XmlReader reader)
        {
            var isEmpty = reader.IsEmptyElement;
            // Local flags track the two required attributes, since unlike the optional ones they
            // have no Specified property.
            bool isMinInstances = false;
            bool isMaxInstances = false;
            for (int index = reader.AttributeCount - 1; index >= 0; --index)
            {
                reader.MoveToAttribute(index);
                switch (reader.Name)
                {
                    case "xmlns":
                        continue;
                    case "SlotGroup":
                        SlotGroup = SerializerHelper.ReadContentAsByte(reader);
                        SlotGroupSpecified = true;
                        continue;
                    case "MinInstances":
                        MinInstances = SerializerHelper.ReadContentAsByte(reader);
                        isMinInstances = true;
                        continue;
                    case "MaxInstances":
                        MaxInstances =  SerializerHelper.ReadContentAsByte(reader);
                        isMaxInstances = true;
                        continue;
                    case "SlotPdoIncrement":
                        SlotPdoIncrement = SerializerHelper.ReadContentAsByte(reader);
                        SlotPdoIncrementSpecified = true;
                        continue;
                    case "SlotIndexIncrement":
                        SlotIndexIncrement = SerializerHelper.ReadContentAsByte(reader);
                        SlotIndexIncrementSpecified = true;
                        continue;
                    case "TreeView":
                        // TreeView is read as raw text and mapped by EnumHelper.ParseTreeViewType;
                        // WriteXml maps it back with EnumHelper.ToXmlString.
                        TreeView = EnumHelper.ParseTreeViewType(reader.ReadContentAsString());
                        TreeViewSpecified = true;
                        continue;
                }
                if (reader.Prefix == "xmlns")
                    continue;
                else SerializerHelper.UnexpectedAttribute(reader);
            }
            // The required-attribute check runs after the whole attribute loop, so MinInstances
            // and MaxInstances may sit anywhere among the attributes. An element carrying only
            // MaxInstances reaches ExpectAttribute with "MinInstances".
            if (!isMinInstances)
                SerializerHelper.ExpectAttribute("MinInstances");
            if (!isMaxInstances)
                SerializerHelper.ExpectAttribute("MaxInstances");
            // Child-element values are cleared before the child loop, so a reused instance does
            // not keep them from an earlier read. The Specified flags of the attributes are not
            // reset here.
            Name = null;
            Image = null;
            ImageData = null;
            ImageFile = null;
            ModuleIdent = null;
            // ModuleClass children are gathered in a list and turned into an array once the loop
            // ends.
            var arrayList1 = new List<ModuleClass>();
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            // Children are matched by LocalName, so a namespace prefix on a child
                            // does not affect which case is taken.
                            switch (reader.LocalName)
                            {
                                case "Name":
                                    // A repeated Name, image or ModuleIdent child overwrites the
                                    // earlier one; only ModuleClass children accumulate.
                                    Name = reader.ReadString();
                                    continue;
                                case "ModuleClass":
                                    // The same list is passed to ReadNewEx for every ModuleClass
                                    // child, so entries from several ModuleClass elements end up
                                    // together in ModuleClasses.
                                    SerializerHelper.ReadNewEx(arrayList1, reader);
                                    continue;
                                // Image16x14 and ImageFile16x14 are kept as raw strings, while
                                // ImageData16x14 is decoded as BinHex into bytes.
                                case "Image16x14":
                                    Image = reader.ReadString();
                                    continue;
                                case "ImageData16x14":
                                    ImageData = SerializerHelper.ReadElementContentAsBinHex(reader);
                                    continue;
                                case "ImageFile16x14":
                                    ImageFile = reader.ReadString();
                                    continue;
                                case "ModuleIdent":
                                    ModuleIdent = SerializerHelper.Read<ModuleIdent>(reader);
                                    continue;
                                // Every inner-switch branch uses continue, which targets the
                                // enclosing while loop, so control never drops through to the
                                // Comment case below.
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }
                        case XmlNodeType.Comment:
                            continue;
                        case XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
            // ModuleClasses is always replaced by a new array here, empty when no ModuleClass
            // child appeared, so after ReadXml it is never null.
            ModuleClasses = arrayList1.ToArray();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Slot");
            if (this.SlotGroupSpecified)
                SerializerHelper.WriteAttribute(writer, "SlotGroup", this.SlotGroup);
            // MinInstances and MaxInstances are written with no flag check, which matches their
            // being required on read.
            SerializerHelper.WriteAttribute(writer, "MinInstances", this.MinInstances);
            SerializerHelper.WriteAttribute(writer, "MaxInstances", this.MaxInstances);
            if (this.SlotPdoIncrementSpecified)
                SerializerHelper.WriteAttribute(writer, "SlotPdoIncrement", this.SlotPdoIncrement);
            if (this.SlotIndexIncrementSpecified)
                SerializerHelper.WriteAttribute(writer, "SlotIndexIncrement", this.SlotIndexIncrement);
            if (this.TreeViewSpecified)
                SerializerHelper.WriteAttribute(writer, "TreeView", EnumHelper.ToXmlString(this.TreeView));
            // Child elements are written in a fixed order: Name, the module classes, the three
            // image forms, then ModuleIdent, which is skipped when null.
            SerializerHelper.WriteElement(writer, "Name", this.Name);
            // WriteArray receives ModuleClasses without a wrapper element name, unlike the
            // Connectors call in Landalia, which passes one.
            SerializerHelper.WriteArray(writer, this.ModuleClasses);
            SerializerHelper.WriteElement(writer, "Image16x14", this.Image);
            SerializerHelper.WriteElementBinHex(writer, "ImageData16x14", this.ImageData);
            SerializerHelper.WriteElement(writer, "ImageFile16x14", this.ImageFile);
            if(this.ModuleIdent != null)
                this.ModuleIdent.WriteXml(writer);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Holds a ModuleIdent element: an optional Default attribute and a text value that ReadXml
    /// requires. Slot calls its WriteXml directly, even though the class declares only
    /// IXmlReadable.
    /// </summary>
    internal class ModuleIdent : IXmlReadable
    {
        public uint Default { get; set; }

        public string Value { get; set; }

        public bool DefaultSpecified { get; set; }

        public void ReadXml(XmlReader reader)
        {
            var isEmpty = reader.IsEmptyElement;
            for (int index = reader.AttributeCount - 1; index >= 0; --index)
            {
                reader.MoveToAttribute(index);
                switch (reader.Name)
                {
                    case "xmlns":
                        continue;
                    case "Default":
                        // Default is parsed with the EtherCAT-specific uint reader, the same one
                        // AlternativeType uses for its two attributes.
                        Default = EtherCatSerializerHelper.ReadContentAsEtherCatUInt(reader);
                        DefaultSpecified = true;
                        continue;
                }
                if (reader.Prefix == "xmlns")
                    continue;
                else SerializerHelper.UnexpectedAttribute(reader);
            }
            // Value is reset so that the check after the loop can tell whether text was found
            // during this read.
            Value = null;
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case XmlNodeType.Text:
                            // When text is split by a comment, each Text node replaces Value, so
                            // only the last piece is kept. For example, content A<!--x-->B leaves
                            // Value as B.
                            Value = reader.Value;
                            break;
                        case XmlNodeType.Comment:
                            continue;
                        case XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
            // An empty element, or one holding only whitespace or comments, leaves Value null and
            // reaches ExpectText.
            if (Value == null)
                SerializerHelper.ExpectText();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ModuleIdent");
            if (this.DefaultSpecified)
                SerializerHelper.WriteAttribute(writer, "Default", this.Default);
            // Value is written with WriteString, so the writer escapes it as text content.
            writer.WriteString(this.Value);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Reads and writes a ModuleClass element whose data lives entirely in child elements. It
    /// accepts no attributes other than namespace declarations.
    /// </summary>
    internal class ModuleClass : IXmlReadable, IImageProvider, IXmlWritable
    {
        public string Class { get; set; }

        public uint VendorId { get; set; }

        public bool VendorIdSpecified { get; set; }

        public Localized[] Name { get; set; }

        public string Image { get; set; }

        public byte[] ImageData { get; set; }

        public string ImageFile { get; set; }

        public void ReadXml(XmlReader reader)
        {
            var isEmpty = reader.IsEmptyElement;
            for (int index = reader.AttributeCount - 1; index >= 0; --index)
            {
                reader.MoveToAttribute(index);
                // The default xmlns and prefixed declarations are skipped in one test; every other
                // attribute is passed to UnexpectedAttribute.
                if ((reader.Name == "xmlns") || (reader.Prefix == "xmlns")) continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            // Every member except VendorId is reset before the children are read. Clearing
            // VendorIdSpecified keeps a stale VendorId from an earlier read from being written
            // back.
            Class = null;
            Name = null;
            VendorIdSpecified = false;
            Image = null;
            ImageData = null;
            ImageFile = null;
            var arrayList1 = new List<Localized>();
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "Class":
                                    Class = reader.ReadString();
                                    continue;
                                case "Name":
                                    // Each Name child is collected as a Localized entry, so
                                    // several Name elements produce several entries in document
                                    // order.
                                    SerializerHelper.ReadNewEx(arrayList1, reader);
                                    continue;
                                case "VendorId":
                                    VendorId = EtherCatSerializerHelper.ReadElementContentAsEtherCatUInt(reader);
                                    VendorIdSpecified = true;
                                    continue;
                                case "Image16x14":
                                    Image = reader.ReadString();
                                    continue;
                                case "ImageData16x14":
                                    // ImageData16x14 is decoded here by ParseHexBinary from its
                                    // string content, whereas Slot reads the same element name
                                    // with ReadElementContentAsBinHex.
                                    ImageData = SerializerHelper.ParseHexBinary(reader.ReadString());
                                    continue;
                                case "ImageFile16x14":
                                    ImageFile = reader.ReadString();
                                    continue;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }
                        case XmlNodeType.Comment:
                            continue;
                        case XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
            // Name ends as a non-null array, empty when no Name child was present.
            Name = arrayList1.ToArray();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ModuleClass");
            SerializerHelper.WriteElement(writer, "Class", this.Class);
            // Name must not be null here, since foreach over null throws. An instance filled by
            // ReadXml always meets this, but one built by hand must set Name first.
            foreach (var temp in Name)
                temp.WriteXml("Name", writer);
            if(this.VendorIdSpecified)
                SerializerHelper.WriteElement(writer, "VendorId", this.VendorId);
            SerializerHelper.WriteElement(writer, "Image16x14", this.Image);
            SerializerHelper.WriteElementBinHex(writer, "ImageData16x14", this.ImageData);
            SerializerHelper.WriteElement(writer, "ImageFile16x14", this.ImageFile);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Reads and writes an AlternativeType element with two optional uint attributes; the XML
    /// attribute RevisionNo fills the RevisionNumber property.
    /// </summary>
    internal class AlternativeType : IXmlReadable
    {
        public uint RevisionNumber { get; set; }

        public bool RevisionNumberSpecified { get; set; }

        public uint ProductCode { get; set; }

        public bool ProductCodeSpecified { get; set; }

        public void ReadXml(XmlReader reader)
        {
            var isEmpty = reader.IsEmptyElement;
            for (int index = reader.AttributeCount - 1; index >= 0; --index)
            {
                reader.MoveToAttribute(index);
                switch (reader.Name)
                {
                    case "xmlns":
                        continue;
                    case "RevisionNo":
                        RevisionNumber = EtherCatSerializerHelper.ReadContentAsEtherCatUInt(reader);
                        RevisionNumberSpecified = true;
                        continue;
                    case "ProductCode":
                        ProductCode = EtherCatSerializerHelper.ReadContentAsEtherCatUInt(reader);
                        ProductCodeSpecified = true;
                        continue;
                }
                if (reader.Prefix == "xmlns")
                    continue;
                else SerializerHelper.UnexpectedAttribute(reader);
            }
            // No child content is accepted: the loop only walks to the end tag, skipping comments
            // and whitespace.
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case XmlNodeType.Comment:
                            continue;
                        case XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("AlternativeType");
            if (this.RevisionNumberSpecified)
                SerializerHelper.WriteAttribute(writer, "RevisionNo", this.RevisionNumber);
            if(this.ProductCodeSpecified)
                SerializerHelper.WriteAttribute(writer, "ProductCode", this.ProductCode);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Maps the Su element: three optional boolean attributes and optional text content held in
    /// Name.
    /// </summary>
    internal class SyncUnit : IXmlReadable, IXmlWritable
    {
        public bool SeparateFrame { get; set; }

        public bool SeparateFrameSpecified { get; set; }

        public bool SeparateSyncUnit { get; set; }

        public bool SeparateSyncUnitSpecified { get; set; }

        public bool FrameRepeatSupport { get; set; }

        public bool FrameRepeatSupportSpecified { get; set; }

        public string Name { get; set; }

        public void ReadXml(XmlReader reader)
        {
            var isEmpty = reader.IsEmptyElement;
            // Flags and Name are reset before the attribute loop rather than after it, because the
            // loop sets them; clearing them afterwards would drop every attribute just read.
            this.SeparateFrameSpecified = false;
            this.SeparateSyncUnitSpecified = false;
            this.FrameRepeatSupportSpecified = false;
            Name = null;
            for (int index = reader.AttributeCount - 1; index >= 0; --index)
            {
                reader.MoveToAttribute(index);
                switch (reader.Name)
                {
                    case "xmlns":
                        continue;
                    case "SeparateFrame":
                        // XmlConvert.ToBoolean accepts true, false, 1 and 0, so SeparateFrame="1"
                        // gives true; any other text makes it throw FormatException.
                        SeparateFrame = XmlConvert.ToBoolean(reader.Value);
                        SeparateFrameSpecified = true;
                        continue;
                    // The XML attribute SeparateSu fills the SeparateSyncUnit property and is
                    // written back under the same short name.
                    case "SeparateSu":
                        SeparateSyncUnit = XmlConvert.ToBoolean(reader.Value);
                        SeparateSyncUnitSpecified = true;
                        continue;
                    case "FrameRepeatSupport":
                        FrameRepeatSupport = XmlConvert.ToBoolean(reader.Value);
                        FrameRepeatSupportSpecified = true;
                        continue;
                }
                if (reader.Prefix == "xmlns")
                    continue;
                else SerializerHelper.UnexpectedAttribute(reader);
            }
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case XmlNodeType.Text:
                            // Unlike in ModuleIdent, text here is optional: an empty element
                            // leaves Name null and no check follows. With several Text nodes, the
                            // last one wins.
                            Name = reader.Value;
                            break;
                        case XmlNodeType.Comment:
                            continue;
                        case XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // The element is always written under the name Su, whatever name it was read from.
            writer.WriteStartElement("Su");
            if (this.SeparateFrameSpecified)
                SerializerHelper.WriteAttribute(writer, "SeparateFrame", this.SeparateFrame);
            if (this.SeparateSyncUnitSpecified)
                SerializerHelper.WriteAttribute(writer, "SeparateSu", this.SeparateSyncUnit);
            if (this.FrameRepeatSupportSpecified)
                SerializerHelper.WriteAttribute(writer, "FrameRepeatSupport", this.FrameRepeatSupport);
            // Text is written only when Name is non-null, so a null Name round-trips as an element
            // with no content.
            if(this.Name != null)
                writer.WriteString(this.Name);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Holds four optional 16-bit register values that appear as child elements of an ESC element,
    /// not as attributes, each paired with a Specified flag.
    /// </summary>
    internal class Esc : IXmlReadable
    {
        public ushort Reg0108 { get; set; }

        public bool Reg0108Specified { get; set; }

        public ushort Reg0400 { get; set; }

        public bool Reg0400Specified { get; set; }

        public ushort Reg0410 { get; set; }

        public bool Reg0410Specified { get; set; }

        public ushort Reg0420 { get; set; }

        public bool Reg0420Specified { get; set; }

        public void ReadXml(XmlReader reader)
        {
            var isEmpty = reader.IsEmptyElement;
            for (int index = reader.AttributeCount - 1; index >= 0; --index)
            {
                reader.MoveToAttribute(index);
                if ((reader.Name == "xmlns") || (reader.Prefix == "xmlns")) continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            // Flags are cleared before the child loop so only registers present in this element
            // are marked. The values themselves are not reset, but WriteXml ignores any value
            // whose flag is false.
            Reg0108Specified = false;
            Reg0400Specified = false;
            Reg0410Specified = false;
            Reg0420Specified = false;
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "Reg0108":
                                    // Each register is parsed from element content with the
                                    // EtherCAT-specific ushort reader; a register that appears
                                    // twice keeps its last value.
                                    Reg0108 = EtherCatSerializerHelper.ReadElementContentAsEtherCatUShort(reader);
                                    Reg0108Specified = true;
                                    continue;
                                case "Reg0400":
                                    Reg0400 = EtherCatSerializerHelper.ReadElementContentAsEtherCatUShort(reader);
                                    Reg0400Specified = true;
                                    continue;
                                case "Reg0410":
                                    Reg0410 = EtherCatSerializerHelper.ReadElementContentAsEtherCatUShort(reader);
                                    Reg0410Specified = true;
                                    continue;
                                case "Reg0420":
                                    Reg0420 = EtherCatSerializerHelper.ReadElementContentAsEtherCatUShort(reader);
                                    Reg0420Specified = true;
                                    continue;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }
                        case XmlNodeType.Comment:
                            continue;
                        case XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // Registers are written as child elements in the fixed order 0108, 0400, 0410, 0420,
            // regardless of the order they were read in.
            writer.WriteStartElement("ESC");
            if (this.Reg0108Specified)
                SerializerHelper.WriteElement(writer, "Reg0108", this.Reg0108);
            if (this.Reg0400Specified)
                SerializerHelper.WriteElement(writer, "Reg0400", this.Reg0400);
            if (this.Reg0410Specified)
                SerializerHelper.WriteElement(writer, "Reg0410", this.Reg0410);
            if (this.Reg0420Specified)
                SerializerHelper.WriteElement(writer, "Reg0420", this.Reg0420);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Wraps the VendorSpecific element and keeps only its BelneVel child, parsed into a Landalia.
    /// </summary>
    internal class VendorSpecific : IXmlReadable
    {
        public Landalia BelneVel { get; set; }

        /// <summary>
        /// Reads the VendorSpecific block. Only the child named "BelneVel" is parsed. Other child
        /// elements are skipped rather than reported, so vendor blocks from other sources pass
        /// through without error.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            var isEmpty = reader.IsEmptyElement;
            for (int index = reader.AttributeCount - 1; index >= 0; --index)
            {
                reader.MoveToAttribute(index);
                if ((reader.Name == "xmlns") || (reader.Prefix == "xmlns")) continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            if (reader.LocalName == "BelneVel")
                            {
                                // The result of TryRead replaces any earlier value, so a second
                                // BelneVel child overrides the first.
                                this.BelneVel = SerializerHelper.TryRead<Landalia>(reader);
                                break;
                            }
                            else
                                SerializerHelper.MoveToEndElement(reader);
                            break;

                        case XmlNodeType.Comment:
                            continue;
                        case XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
        }

        /// <summary>
        /// Only the BelneVel block is written back. Any skipped vendor elements are lost on a round
        /// trip.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("VendorSpecific");
            // When BelneVel is null, an empty VendorSpecific element is written.
            if(this.BelneVel != null)
                this.BelneVel.WriteXml(writer);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Holds the contents of the BelneVel vendor block: identity, state machine, mailbox and an
    /// array of connectors.
    /// </summary>
    internal class Landalia : IXmlReadable
    {
        public StateMachine StateMachine { get; set; }

        public Mailbox Mailbox { get; set; }

        public Connector[] Connectors { get; set; }

        public Identity Identity { get; set; }

        /// <summary>
        /// Reads the BelneVel block. Identity, StateMachine, Mailbox and Connectors may appear in
        /// any order, and each is optional.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            var isEmpty = reader.IsEmptyElement;
            for (int index = reader.AttributeCount - 1; index >= 0; --index)
            {
                reader.MoveToAttribute(index);
                // reader.Name is the qualified name, so the schema-location attribute is skipped
                // only when its prefix is literally xsi. The same attribute under another prefix
                // goes to UnexpectedAttribute.
                string localName = reader.Name;
                if ((localName == "xmlns") || (localName == "xsi:noNamespaceSchemaLocation") || 
                    (reader.Prefix == "xmlns")) continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            // All four members are cleared first, so any block missing from this element ends up
            // null.
            StateMachine = null;
            Connectors = null;
            this.Mailbox = null;
            Identity = null;
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "Identity":
                                    // A repeated Identity, StateMachine or Mailbox child replaces
                                    // the earlier one.
                                    this.Identity = SerializerHelper.TryRead<Identity>(reader);
                                    continue;
                                case "StateMachine":
                                    this.StateMachine = SerializerHelper.TryRead<StateMachine>(reader);
                                    continue;
                                case "Connectors":
                                    // Connectors is read as a wrapper element whose items are
                                    // named Connector. A second Connectors element replaces the
                                    // first array rather than adding to it.
                                    Connectors = SerializerHelper.ReadArray<Connector>(reader, "Connector", null);
                                    continue;
                                case "Mailbox":
                                    this.Mailbox = SerializerHelper.TryRead<Mailbox>(reader);
                                    continue;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }
                        case XmlNodeType.Comment:
                            continue;
                        case XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // Blocks are written in the order Identity, StateMachine, Mailbox, Connectors. ReadXml
            // accepts any order, so a file with a different order is reordered on a round trip.
            writer.WriteStartElement("BelneVel");
            if(this.Identity != null)
                this.Identity.WriteXml(writer);
            if(this.StateMachine != null)
                this.StateMachine.WriteXml(writer);
            if(this.Mailbox != null)
                this.Mailbox.WriteXml(writer);
            // Connectors goes to WriteArray with the wrapper name Connectors, the same element
            // name ReadXml looks for.
            SerializerHelper.WriteArray(writer, "Connectors", this.Connectors);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Holds the revision and order numbers of the BelneVel block as plain strings taken from
    /// lowercase attributes, with no numeric parsing.
    /// </summary>
    internal class Identity : IXmlReadable
    {
        public string RevisionNumber { get; set; }

        public string OrderNumber { get; set; }

        public void ReadXml(XmlReader reader)
        {
            var isEmpty = reader.IsEmptyElement;
            // Both values are cleared before the attribute loop, so a missing attribute leaves its
            // property null.
            RevisionNumber = null;
            OrderNumber = null;
            for (int index = reader.AttributeCount - 1; index >= 0; --index)
            {
                reader.MoveToAttribute(index);
                switch (reader.Name)
                {
                    case "xmlns":
                        continue;
                    case "revisionNumber":
                        // The attribute text is kept as a string and not converted to a number.
                        RevisionNumber = reader.ReadContentAsString();
                        continue;
                    case "orderNumber":
                        OrderNumber = reader.ReadContentAsString();
                        continue;
                }
                if (reader.Prefix == "xmlns")
                    continue;
                else SerializerHelper.UnexpectedAttribute(reader);
            }
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case XmlNodeType.Comment:
                            continue;
                        case XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Identity");
            // Both attributes are passed to WriteAttribute with no flag check, so a null property
            // reaches WriteAttribute as null.
            SerializerHelper.WriteAttribute(writer, "revisionNumber", this.RevisionNumber);
            SerializerHelper.WriteAttribute(writer, "orderNumber", this.OrderNumber);
            writer.WriteEndElement();
        }
    }
}
