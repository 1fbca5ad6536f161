/*
 * Maps the elements of an EtherCAT slave-description XML document onto plain objects and writes
 * them back, with a hand-written reader and writer per element type. Each ReadXml expects the
 * reader on the element's start tag. It notes whether the element is empty, walks the attributes,
 * then reads child nodes until the first end tag. Nested elements are handed to SerializerHelper,
 * and unknown attributes, elements or node kinds go to its reporting methods. Repeatable children
 * are gathered in lists and stored as arrays once reading ends. Each WriteXml emits its element's
 * parts in a fixed order, whatever order they had in the input.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    using System;
    using System.Xml;
    using System.Linq;
    using System.Collections.Generic;
    using BelneVel.Dtms.Common;
    /// <remarks/>
    internal class ModuleType : IXmlReadable
    {

        /// <remarks/>
        public uint ModuleIdentNumber { get; set; }

        /// <remarks/>
        public string ModuleClass { get; set; }

        /// <remarks/>
        public byte ModulePdoGroup { get; set; }

        /// <remarks/>
        public bool ModulePdoGroupSpecified { get; set; }

        /// <remarks/>
        public string Name { get; set; }
        
        /// <summary>
        /// Reads a Type element whose text is the module name. ModuleIdent is the one required
        /// attribute, and text content is required too. ModuleClass, the group flag and Name are
        /// cleared first, so a reused object does not keep values from an earlier element.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // Taken before the attribute loop because, once MoveToAttribute leaves the reader on
            // an attribute, IsEmptyElement no longer describes the element and would report false
            // even for <Type ... />.
            var isEmpty = reader.IsEmptyElement;
            // Records only whether this element carried ModuleIdent; ModuleIdentNumber itself is
            // not reset, so its value cannot show that.
            var hasModuleIdent = false;
            this.ModuleClass = default;
            this.ModulePdoGroupSpecified = false;

            // Attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                // Attributes are visited from last to first; each case sets its own property, so
                // the visiting order does not change the result.
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    case "ModuleIdent":
                        // ModuleIdent is parsed by EtherCatSerializerHelper, not by the generic
                        // SerializerHelper used for the byte attribute below.
                        this.ModuleIdentNumber = EtherCatSerializerHelper.ReadContentAsEtherCatUInt(reader);
                        hasModuleIdent = true;
                        break;
                    case "ModuleClass":
                        this.ModuleClass = reader.ReadContentAsString();
                        break;
                    case "ModulePdoGroup":
                        this.ModulePdoGroup = SerializerHelper.ReadContentAsByte(reader);
                        // WriteXml tests this flag, so an attribute that was present with value 0
                        // is written back, while an absent one is left out.
                        this.ModulePdoGroupSpecified = true;
                        break;
                    default:

                        // Prefixed namespace declarations such as xmlns:x are passed over; any
                        // other unknown attribute is reported through SerializerHelper.
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);

                        break;
                }
            }

            // Checked after the loop because ModuleIdent may appear at any position among the
            // attributes.
            if (!hasModuleIdent)
            {
                SerializerHelper.ExpectAttribute("ModuleIdent");
            }

            // Content
            Name = default;
            // An empty element has no content nodes, so the loop is skipped and Name stays null,
            // which the check at the end reports.
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    // Stops at the first end tag and leaves the reader on it; child elements are
                    // reported rather than read into, so no nested content is consumed here.
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;

                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            var _ = reader.LocalName;
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case XmlNodeType.Text:
                            // Each Text node overwrites Name, so for <Type>a<!--c-->b</Type> the
                            // comment splits the text and Name ends as "b".
                            this.Name = reader.Value;
                            break;
                        case XmlNodeType.Comment:
                        // Comments and whitespace-only nodes are skipped. Other node kinds,
                        // including CDATA, which Localized does accept, go to UnexpectedNodeType.
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }

            // Name is still null when the element was empty or held only comments and whitespace.
            if (this.Name == null)
            {
                SerializerHelper.ExpectText();
            }
        }

        /// <summary>
        /// Writes the element as &lt;Type&gt;. ModuleIdent and ModuleClass are always passed to
        /// WriteAttribute, ModulePdoGroup only when its Specified flag is set, and the name becomes
        /// the element's text.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Type");

            SerializerHelper.WriteAttribute(writer, "ModuleIdent", this.ModuleIdentNumber);
            SerializerHelper.WriteAttribute(writer, "ModuleClass", this.ModuleClass);
            if (this.ModulePdoGroupSpecified)
            {
                // The byte is widened to int before it is handed to WriteAttribute, as Slots also
                // does with its byte attributes.
                SerializerHelper.WriteAttribute(writer, "ModulePdoGroup", (int)ModulePdoGroup);
            }

            // Name is written as escaped text.
            writer.WriteString(Name);
            // WriteString escapes markup characters, so a name containing < or & is written as
            // &lt; or &amp; and reads back as the same string.
            writer.WriteEndElement();
        }
    }

    /// <remarks/>
    internal class Group : IImageProvider, IXmlReadable, IXmlWritable
    {
        /// <remarks/>
        public int SortOrder { get; set; }

        /// <remarks/>
        public bool SortOrderSpecified { get; set; }

        /// <remarks/>
        public string Type { get; set; }

        /// <remarks/>
        public Localized[] Name { get; set; }

        /// <remarks/>
        public string Image { get; set; }

        /// <remarks/>
        public byte[] ImageData { get; set; }

        /// <remarks/>
        public string ImageFile { get; set; }

        /// <remarks/>
        public void ReadXml(XmlReader reader)
        {
            // Captured before the attribute loop moves the reader off the element, as in
            // ModuleType.
            var isEmpty = reader.IsEmptyElement;

            // Attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);

                switch (reader.Name)
                {
                    // A default namespace declaration is named exactly xmlns and has an empty
                    // Prefix, so it needs this case; the prefix test in the default branch would
                    // not catch it.
                    case "xmlns": break;
                    case "SortOrder":
                        // SortOrder uses the reader's own int conversion, so a value that is not a
                        // valid xs:int makes ReadContentAsInt throw.
                        this.SortOrder = reader.ReadContentAsInt();
                        SortOrderSpecified = true;
                        break;
                    default:

                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);

                        break;
                }
            }

            // Name may occur several times, so the entries are collected here and turned into an
            // array after the loop, empty when no Name was present.
            var name = new List<Localized>();

            // Content
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;

                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            // Children are matched by LocalName only and may appear in any order.
                            switch (reader.LocalName)
                            {
                                // Type, Image16x14 and ImageFile16x14 keep their text as plain
                                // strings; a repeated element overwrites the earlier value.
                                case "Type": Type = reader.ReadString(); break;
                                case "Name": SerializerHelper.ReadNewEx(name, reader); break;
                                case "Image16x14": Image = reader.ReadString(); break;
                                // The image bytes are read as a string and then converted by
                                // ParseHexBinary, while Device reads the same element with
                                // ReadElementContentAsBinHex.
                                case "ImageData16x14": ImageData = SerializerHelper.ParseHexBinary(reader.ReadString()); break;
                                case "ImageFile16x14": ImageFile = reader.ReadString(); break;
                                default: SerializerHelper.UnexpectedElement(reader); break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }

            // Assignments
            Name = name.ToArray();
        }

        /// <remarks/>
        public void WriteXml(XmlWriter writer)
        {
            // Output order is fixed: the SortOrder attribute if flagged, then Type, each Name, and
            // the three image elements. Name is iterated directly, so it must be non-null here.
            // ReadXml always leaves an array, and an empty one writes no Name element.
            writer.WriteStartElement("Group");
            if (SortOrderSpecified)
                SerializerHelper.WriteAttribute(writer, "SortOrder", SortOrder);
            SerializerHelper.WriteElement(writer, "Type", Type);
            foreach (var name in Name)
                name.WriteXml("Name", writer);
            SerializerHelper.WriteElement(writer, "Image16x14", Image);
            SerializerHelper.WriteElementBinHex(writer, "ImageData16x14", ImageData);
            SerializerHelper.WriteElement(writer, "ImageFile16x14", ImageFile);
            writer.WriteEndElement();
        }
    }

    /// <remarks/>
    internal class Localized : IXmlReadable
    {
        /// <remarks/>
        public int LcId { get; set; }

        /// <remarks/>
        public bool LcIdSpecified { get; set; }

        /// <remarks/>
        public string Value { get; set; }

        /// <remarks/>
        public void ReadXml(XmlReader reader)
        {
            // Localized serves as the Name, URL and Comment elements of Group and Device. The
            // element name is not checked here, and the caller supplies it to WriteXml.
            var isEmpty = reader.IsEmptyElement;

            // Attributes
            LcIdSpecified = false;
            // LcIdSpecified is cleared just before this loop, so LcId counts as present only when
            // this element carries it.
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);

                switch (reader.Name)
                {
                    case "xmlns": break;
                    case "LcId":
                        // XmlConvert.ToInt32 accepts an xs:int such as "7" and throws
                        // FormatException or OverflowException for anything else, including hex
                        // forms.
                        this.LcId = XmlConvert.ToInt32(reader.Value);
                        LcIdSpecified = true;
                        break;
                    default:

                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);

                        break;
                }
            }

            // Content
            if (!isEmpty)
            {
                // An empty element skips this loop, and Value is not assigned by this read.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;

                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            var _ = reader.LocalName;
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        // Text and CDATA both supply the value and each overwrites it, so
                        // <Name>a<![CDATA[b]]></Name> leaves Value as "b".
                        case XmlNodeType.CDATA:
                        case XmlNodeType.Text:
                            Value = reader.Value;
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The element name is a parameter because the same type is written as Name, URL and
        /// Comment.
        /// </summary>
        public void WriteXml(string localName, XmlWriter writer)
        {
            writer.WriteStartElement(localName);
            if (this.LcIdSpecified)
                SerializerHelper.WriteAttribute(writer, "LcId", LcId);
            // The value is always emitted as a CDATA section, even when it was read from plain
            // text; a null or empty Value gives an empty CDATA section.
            writer.WriteCData(Value);
            writer.WriteEndElement();
        }
    }

    /// <remarks/>
    internal class Device : IXmlReadable, IXmlWritable, IImageProvider
    {
        /// <remarks/>
        public bool Invisible { get; set; }

        /// <remarks/>
        public bool InvisibleSpecified { get; set; }

        /// <remarks/>
        public string Physics { get; set; }

        /// <remarks/>
        public DeviceType Type { get; set; }

        /// <remarks/>
        public AlternativeType AlternativeType { get; set; }

        /// <remarks/>
        public string GroupType { get; set; }

        /// <remarks/>
        public HideType[] HideType { get; set; }

        public Localized[] Name { get; set; }

        public Localized[] Url { get; set; }

        /// <remarks/>
        public Info Info { get; set; }

        /// <remarks/>
        public Profile Profile { get; set; }

        /// <remarks/>
        public Fmmu[] Fmmu { get; set; }

        /// <remarks/>
        public SyncManager[] SyncManagers { get; set; }

        /// <remarks/>
        public SyncUnit[] SyncUnits { get; set; }

        /// <remarks/>
        public PdoDescription[] RxPdo { get; set; }

        /// <remarks/>
        public PdoDescription[] TxPdo { get; set; }

        /// <remarks/>
        public MailboxDescription Mailbox { get; set; }

        /// <remarks/>
        public DistributedClockDescription DistributedClock { get; set; }

        /// <remarks/>
        public EepromDescription Eeprom { get; set; }

        /// <remarks/>
        public string Image { get; set; }

        /// <remarks/>
        public byte[] ImageData { get; set; }

        /// <remarks/>
        public string ImageFile { get; set; }

        /// <remarks/>
        public Esc Esc { get; set; }

        /// <remarks/>
        public Slots Slots { get; set; }

        /// <remarks/>
        public VendorSpecific VendorSpecific { get; set; }

        /// <remarks/>
        public Localized[] Comment { get; set; }

        /// <remarks/>
        public SubDevice[] SubDevices { get; set; }

        /// <remarks/>
        public void ReadXml(XmlReader reader)
        {
            // Attributes
            this.InvisibleSpecified = false;
            // Entered on the Device start tag. Physics and InvisibleSpecified are cleared and
            // isEmpty is captured before the attribute loop moves the reader off the element.
            Physics = null;
            var isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);

                switch (reader.Name)
                {
                    case "xmlns": break;
                    case "Invisible":
                        // Parsed through SerializerHelper.ReadContentAsBool. The Specified flag
                        // lets WriteXml write the attribute back even when its value is false.
                        Invisible = SerializerHelper.ReadContentAsBool(reader);
                        InvisibleSpecified = true;
                        break;
                    case "Physics":
                        // Physics keeps the raw attribute text with no conversion; it is null when
                        // the attribute is absent.
                        Physics = reader.Value;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                            break;
                        }
                        break;
                }
            }

            // Elements
            var hideType = new List<HideType>();
            // Each repeatable child kind gets its own list. After the loop every array property is
            // non-null, and empty when that child never occurred.
            var name = new List<Localized>();
            var url = new List<Localized>();
            var fmmu = new List<Fmmu>();
            var syncManagers = new List<SyncManager>();
            var syncUnits = new List<SyncUnit>();
            var rxPdo = new List<PdoDescription>();
            var txPdo = new List<PdoDescription>();
            var subDevices = new List<SubDevice>();

            // Assignments, reset
            this.AlternativeType = default;
            // Single-valued children are reset to null so a reused Device does not keep an element
            // missing from this input. Type being null afterwards is what the required-element
            // check after the loop tests.
            this.Esc = default;
            Type = default;
            this.Info = default;
            GroupType = default;
            this.Profile = default;
            this.Mailbox = default;
            DistributedClock = null;
            Eeprom = null;
            Image = null;
            ImageData = null;
            ImageFile = null;
            this.VendorSpecific = null;
            this.Slots = null;
            var comment = new List<Localized>();

            // Content
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;

                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            // Children may come in any order. Each case either stores a single
                            // value, replacing any earlier one, or appends to its list through
                            // ReadNewEx.
                            switch (reader.LocalName)
                            {
                                // Single children are built by SerializerHelper.Read<T>, and the
                                // returned object is assigned directly.
                                case "Type": Type = SerializerHelper.Read<DeviceType>(reader); break;
                                case "HideType": SerializerHelper.ReadNewEx(hideType, reader); break;
                                case "SubDevice": SerializerHelper.ReadNewEx(subDevices, reader); break;
                                case "AlternativeType": AlternativeType = SerializerHelper.Read<AlternativeType>(reader); break;
                                // Name, URL and Comment are all read as Localized and differ only
                                // in the list they are added to.
                                case "Name": SerializerHelper.ReadNewEx(name, reader); break;
                                case "URL": SerializerHelper.ReadNewEx(url, reader); break;
                                case "Info": Info = SerializerHelper.Read<Info>(reader); break;
                                case "GroupType": GroupType = reader.ReadString(); break;
                                case "Profile": Profile = SerializerHelper.Read<Profile>(reader); break;
                                case "Fmmu": SerializerHelper.ReadNewEx(fmmu, reader); break;
                                case "Sm": SerializerHelper.ReadNewEx(syncManagers, reader); break;
                                case "Su": SerializerHelper.ReadNewEx(syncUnits, reader); break;
                                // RxPdo and TxPdo share PdoDescription; only the element name
                                // decides which list receives the entry.
                                case "RxPdo": SerializerHelper.ReadNewEx(rxPdo, reader); break;
                                case "TxPdo": SerializerHelper.ReadNewEx(txPdo, reader); break;
                                case "Mailbox": Mailbox = SerializerHelper.Read<MailboxDescription>(reader); break;
                                case "Dc": DistributedClock = SerializerHelper.Read<DistributedClockDescription>(reader); break;
                                case "Eeprom": Eeprom = SerializerHelper.Read<EepromDescription>(reader); break;
                                case "Image16x14": Image = reader.ReadString(); break;
                                // The image bytes come from the BinHex element reader here, not
                                // from a string parsed as in Group.
                                case "ImageData16x14": ImageData = SerializerHelper.ReadElementContentAsBinHex(reader); break;
                                case "ImageFile16x14": ImageFile = reader.ReadString(); break;
                                // VendorSpecific is the one child read through TryRead rather than
                                // Read.
                                case "VendorSpecific": VendorSpecific = SerializerHelper.TryRead<VendorSpecific>(reader); break;
                                case "ESC": Esc = SerializerHelper.Read<Esc>(reader); break;
                                case "Slots": Slots = SerializerHelper.Read<Slots>(reader); break;
                                case "Comment": SerializerHelper.ReadNewEx(comment, reader); break;
                                default: SerializerHelper.UnexpectedElement(reader); break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }

            // Assertions
            if (Type == null)
                SerializerHelper.ExpectElement("Type");

            // Assignments
            this.HideType = hideType.ToArray();
            this.Name = name.ToArray();
            this.Url = url.ToArray();
            this.Fmmu = fmmu.ToArray();
            this.SyncManagers = syncManagers.ToArray();
            this.SyncUnits = syncUnits.ToArray();
            this.RxPdo = rxPdo.ToArray();
            this.TxPdo = txPdo.ToArray();
            this.SubDevices = subDevices.ToArray();
            this.Comment = comment.ToArray();
        }

        /// <summary>
        /// Output order is fixed: Type, HideType, AlternativeType, SubDevices, Name, Url, Comment,
        /// Info, GroupType, Profile, Fmmu, SyncManagers, SyncUnits, RxPdo, TxPdo, Mailbox,
        /// DistributedClock, Eeprom, Slots, Esc, the three image values, then VendorSpecific. Null
        /// single children are skipped. SubDevices, Name, Url, Comment, RxPdo and TxPdo are
        /// iterated directly and must be non-null, as ReadXml leaves them.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Device");

            if (this.InvisibleSpecified)
                SerializerHelper.WriteAttribute(writer, "Invisible", this.Invisible);

            // Physics has no Specified flag and is passed to WriteAttribute in every case,
            // including null when it was absent on reading.
            SerializerHelper.WriteAttribute(writer, "Physics", this.Physics);
            this.Type?.WriteXml(writer);
            SerializerHelper.WriteArray(writer, this.HideType);
            this.AlternativeType?.WriteXml(writer);

            foreach (var subDevice in SubDevices)
                subDevice.WriteXml(writer);

            foreach (var name in Name)
                name.WriteXml("Name", writer);

            foreach (var url in Url)
                url.WriteXml("URL", writer);

            foreach (var comment in Comment)
                comment.WriteXml("Comment", writer);

            this.Info?.WriteXml(writer);
            SerializerHelper.WriteElement(writer, "GroupType", this.GroupType);
            this.Profile?.WriteXml(writer);
            SerializerHelper.WriteArray(writer, Fmmu);
            SerializerHelper.WriteArray(writer, SyncManagers);
            SerializerHelper.WriteArray(writer, SyncUnits);

            // PdoDescription.WriteXml takes the element name, so the same type is emitted as RxPdo
            // here and as TxPdo below.
            foreach (var pdoDescription in RxPdo)
                pdoDescription.WriteXml("RxPdo", writer);

            foreach (var pdoDescription in TxPdo)
                pdoDescription.WriteXml("TxPdo", writer);

            this.Mailbox?.WriteXml(writer);

            if (DistributedClock != null)
                DistributedClock.WriteXml(writer);

            if (Eeprom != null)
                Eeprom.WriteXml(writer);

            this.Slots?.WriteXml(writer);
            this.Esc?.WriteXml(writer);
            SerializerHelper.WriteElement(writer, "Image16x14", Image);
            SerializerHelper.WriteElementBinHex(writer, "ImageData16x14", ImageData);
            SerializerHelper.WriteElement(writer, "ImageFile16x14", ImageFile);
            this.VendorSpecific?.WriteXml(writer);

            writer.WriteEndElement();
        }
    }

    /// <remarks/>
    internal class SubDevice : IXmlReadable, IXmlWritable
    {
        /// <remarks/>
        public uint RevisionNumber { get; set; }

        /// <remarks/>
        public bool RevisionNumberSpecified { get; set; }

        /// <remarks/>
        public uint ProductCode { get; set; }

        /// <remarks/>
        public bool ProductCodeSpecified { get; set; }

        /// <remarks/>
        public void ReadXml(XmlReader reader)
        {
            // Entered on a SubDevice start tag. The element carries only the RevisionNo and
            // ProductCode attributes, and no content beyond comments and whitespace.
            var isEmpty = reader.IsEmptyElement;

            // Attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);

                switch (reader.Name)
                {
                    case "xmlns": break;
                    case "RevisionNo":
                        // Both identifiers go through the EtherCAT unsigned parser and set their
                        // Specified flag, which decides whether WriteXml writes them.
                        this.RevisionNumber = EtherCatSerializerHelper.ReadContentAsEtherCatUInt(reader);
                        this.RevisionNumberSpecified = true;
                        break;
                    case "ProductCode":
                        this.ProductCode = EtherCatSerializerHelper.ReadContentAsEtherCatUInt(reader);
                        this.ProductCodeSpecified = true;
                        break;
                    default:

                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);

                        break;
                }
            }

            // Content
            if (!isEmpty)
            {
                // Text inside SubDevice is not accepted: a Text node falls to the default case and
                // is reported by UnexpectedNodeType.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;

                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            var _ = reader.LocalName;
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes an empty &lt;SubDevice&gt; element with only the attributes whose Specified flag
        /// is set; with neither flag set, the element has no attributes.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("SubDevice");
            if (RevisionNumberSpecified)
                SerializerHelper.WriteAttribute(writer, "RevisionNo", RevisionNumber);
            if (ProductCodeSpecified)
                SerializerHelper.WriteAttribute(writer, "ProductCode", ProductCode);
            writer.WriteEndElement();
        }
    }

    /// <remarks/>
    internal class Slots : IXmlReadable
    {
        /// <remarks/>
        public IdentifyModuleBy IdentifyModuleBy { get; set; }

        /// <remarks/>
        public bool IdentifyModuleBySpecified { get; set; }

        /// <remarks/>
        public byte MaxSlotCount { get; set; }

        /// <remarks/>
        public bool MaxSlotCountSpecified { get; set; }

        /// <remarks/>
        public byte MaxSlotGroupCount { get; set; }

        /// <remarks/>
        public bool MaxSlotGroupCountSpecified { get; set; }

        /// <remarks/>
        public byte SlotPdoIncrement { get; set; }

        /// <remarks/>
        public bool SlotPdoIncrementSpecified { get; set; }

        /// <remarks/>
        public byte SlotGroupPdoIncrement { get; set; }

        /// <remarks/>
        public bool SlotGroupPdoIncrementSpecified { get; set; }

        /// <remarks/>
        public byte SlotIndexIncrement { get; set; }

        /// <remarks/>
        public bool SlotIndexIncrementSpecified { get; set; }

        /// <remarks/>
        public byte SlotGroupIndexIncrement { get; set; }

        /// <remarks/>
        public bool SlotGroupIndexIncrementSpecified { get; set; }

        /// <remarks/>
        public bool DownloadModuleIdentList { get; set; }

        /// <remarks/>
        public bool DownloadModuleIdentListSpecified { get; set; }

        /// <remarks/>
        public Slot[] Slot { get; set; }

        /// <remarks/>
        public ModulePdoGroup[] ModulePdoGroups { get; set; }

        /// <remarks/>
        public void ReadXml(XmlReader reader)
        {
            // Entered on the Slots start tag. Seven of the Specified flags are cleared before the
            // attributes are read.
            var isEmpty = reader.IsEmptyElement;

            // Attributes
            this.IdentifyModuleBySpecified = false;
            this.MaxSlotGroupCountSpecified = false;
            this.SlotGroupIndexIncrementSpecified = false;
            this.SlotIndexIncrementSpecified = false;
            this.SlotGroupPdoIncrementSpecified = false;
            this.MaxSlotCountSpecified = false;
            this.SlotPdoIncrementSpecified = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);

                switch (reader.Name)
                {
                    case "xmlns": break;
                    case "IdentifyModuleBy":
                        // The attribute text is mapped to the enum by
                        // EnumHelper.ParseIdentifyModuleBy, and WriteXml maps it back with
                        // EnumHelper.ToXmlString.
                        this.IdentifyModuleBy = EnumHelper.ParseIdentifyModuleBy(reader.ReadContentAsString());
                        this.IdentifyModuleBySpecified = true;
                        break;
                    case "MaxSlotCount":
                        // Each count and increment attribute is parsed as a byte, so its value
                        // lies in 0 to 255; WriteXml widens it to int for output.
                        this.MaxSlotCount = SerializerHelper.ReadContentAsByte(reader);
                        this.MaxSlotCountSpecified = true;
                        break;
                    case "MaxSlotGroupCount":
                        this.MaxSlotGroupCount = SerializerHelper.ReadContentAsByte(reader);
                        this.MaxSlotGroupCountSpecified = true;
                        break;
                    case "SlotPdoIncrement":
                        this.SlotPdoIncrement = SerializerHelper.ReadContentAsByte(reader);
                        this.SlotPdoIncrementSpecified = true;
                        break;
                    case "SlotIndexIncrement":
                        this.SlotIndexIncrement = SerializerHelper.ReadContentAsByte(reader);
                        this.SlotIndexIncrementSpecified = true;
                        break;
                    case "SlotGroupPdoIncrement":
                        this.SlotGroupPdoIncrement = SerializerHelper.ReadContentAsByte(reader);
                        this.SlotGroupPdoIncrementSpecified = true;
                        break;
                    case "SlotGroupIndexIncrement":
                        this.SlotGroupIndexIncrement = SerializerHelper.ReadContentAsByte(reader);
                        this.SlotGroupIndexIncrementSpecified = true;
                        break;
                    case "DownloadModuleIdentList":
                        // Parsed through SerializerHelper.ReadContentAsBool, and the Specified
                        // flag lets a false value be written back.
                        this.DownloadModuleIdentList = SerializerHelper.ReadContentAsBool(reader);
                        this.DownloadModuleIdentListSpecified = true;
                        break;
                    default:

                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);

                        break;
                }
            }

            // Elements
            var slot = new List<Slot>();
            var modulePdoGroups = new List<ModulePdoGroup>();

            // Content
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;

                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            // Slot and ModulePdoGroup children may repeat and interleave. Each is
                            // appended to its own list, which keeps document order within each
                            // kind.
                            switch (reader.LocalName)
                            {
                                case "Slot": SerializerHelper.ReadNewEx(slot, reader); break;
                                case "ModulePdoGroup": SerializerHelper.ReadNewEx(modulePdoGroups, reader); break;
                                default: SerializerHelper.UnexpectedElement(reader); break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }

            // Assignments
            this.Slot = slot.ToArray();
            this.ModulePdoGroups = modulePdoGroups.ToArray();
        }

        /// <summary>
        /// Attributes are emitted in a fixed order, each only when its Specified flag is set. Then
        /// come all Slot entries followed by all ModulePdoGroup entries, so interleaved input is
        /// written back grouped by kind. ReadXml always leaves both arrays set, and empty when none
        /// were present.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Slots");
            if (this.IdentifyModuleBySpecified)
                SerializerHelper.WriteAttribute(writer, "IdentifyModuleBy", EnumHelper.ToXmlString(IdentifyModuleBy));
            if (this.MaxSlotCountSpecified)
                SerializerHelper.WriteAttribute(writer, "MaxSlotCount", (int)MaxSlotCount);
            if (this.MaxSlotGroupCountSpecified)
                SerializerHelper.WriteAttribute(writer, "MaxSlotGroupCount", (int)MaxSlotGroupCount);
            if (this.SlotPdoIncrementSpecified)
                SerializerHelper.WriteAttribute(writer, "SlotPdoIncrement", (int)SlotPdoIncrement);
            if (this.SlotGroupPdoIncrementSpecified)
                SerializerHelper.WriteAttribute(writer, "SlotGroupPdoIncrement", (int)SlotGroupPdoIncrement);
            if (this.SlotIndexIncrementSpecified)
                SerializerHelper.WriteAttribute(writer, "SlotIndexIncrement", (int)SlotIndexIncrement);
            if (this.SlotGroupIndexIncrementSpecified)
                SerializerHelper.WriteAttribute(writer, "SlotGroupIndexIncrement", (int)SlotGroupIndexIncrement);
            if (this.DownloadModuleIdentListSpecified)
                SerializerHelper.WriteAttribute(writer, "DownloadModuleIdentList", DownloadModuleIdentList);
            SerializerHelper.WriteArray(writer, Slot);
            SerializerHelper.WriteArray(writer, ModulePdoGroups);
            writer.WriteEndElement();
        }
    }
}
