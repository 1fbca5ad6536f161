/*
 * Converts an XML configuration tree to plain objects and back, using hand-written
 * IXmlSerializable code. Config holds one Master, repeated Slave and Cyclic entries and a
 * ProcessImage, and each parent calls the ReadXml or WriteXml of its child types while the
 * XmlReader or XmlWriter is passed down the tree. Apart from the two command types, which defer to
 * CommandBase, every ReadXml expects the reader on its own start element, tolerates only
 * namespace-related attributes, and loops until its matching end tag, dispatching on child local
 * names. Scalar members carry Specified flags and reference members use null, so WriteXml emits
 * only what was read or set. Reading accepts children in any order, while writing always uses a
 * fixed order.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Globalization;
namespace BelneVel.Dtms.Common.Xml.Eni
{
    /// <summary>
    /// Holds a list of MailboxCommand items read from the InitCmds child of an EoE element. Master
    /// parses its own EoE child with MasterEoE instead, so the same element name is read into two
    /// different shapes depending on the class doing the reading.
    /// </summary>
    public class EoE : System.Xml.Serialization.IXmlSerializable, IXmlReadable, IXmlWritable
    {
        /// <summary>
        /// Replaced, not merged, each time an InitCmds element is read. ReadXml sets it to an empty
        /// list first, so it is non-null after any read. WriteXml reads Count without a null check,
        /// so an instance built in code must set this before it is written.
        /// </summary>
        public List<MailboxCommand> InitCommands { get; set; }

        #region IXmlSerializable Members

        /// <summary>
        /// Returning null is the usual IXmlSerializable answer when a type supplies no inline
        /// schema; every class below does the same.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // The reader must already sit on the EoE start element. Parents such as Master and
            // Config position it there before calling a child's ReadXml, and nothing is consumed
            // before this check.
            SerializerHelper.Expect(reader, XmlNodeType.Element, "EoE");

            // Captured before the attribute loop, because once MoveToAttribute puts the reader on
            // an attribute, IsEmptyElement reports false. A self-closing <EoE/> would otherwise
            // fall into the element loop and read past its own end.
            bool isEmpty = reader.IsEmptyElement;

            //Initialization
            InitCommands = new List<MailboxCommand>();

            //Attributes
            for (int _iAttrib = reader.AttributeCount - 1; _iAttrib >= 0; _iAttrib--)
            {
                // Walks the attributes from last to first. Namespace declarations and xsi
                // schema-location hints are accepted and ignored. Any other attribute, for example
                // id="1", is handed to SerializerHelper.UnexpectedAttribute.
                reader.MoveToAttribute(_iAttrib);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                    case "xsi:schemaLocation":
                    case "xsi:noNamespaceSchemaLocation":
                        break;
                    default:
                        // Catches every prefixed declaration such as xmlns:xsi, whose qualified
                        // Name does not match the plain xmlns case above.
                        if (reader.Prefix == "xmlns") break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            // A self-closing element has no children and no end tag, so returning here leaves
            // InitCommands as the empty list created above.
            if (isEmpty) return;

            //Elements
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    // Returning here leaves the reader on </EoE>, so the caller's next Read
                    // continues with the following sibling.
                    case XmlNodeType.EndElement:
                        return;
                    case XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            // Matching uses LocalName, so a prefixed <p:InitCmds> is accepted too.
                            // A second InitCmds element replaces the list built from the first
                            // rather than appending to it.
                            case "InitCmds": InitCommands = SerializerHelper.ReadArray<MailboxCommand>(reader, "InitCmd").ToList(); break;
                            default: SerializerHelper.UnexpectedElement(reader); break;
                        }
                        break;
                    // Comments and insignificant whitespace between children are skipped. Text,
                    // CDATA or significant whitespace placed directly inside EoE goes to
                    // UnexpectedNodeType instead.
                    case XmlNodeType.Comment:
                    case XmlNodeType.Whitespace:
                        break;
                    default:
                        SerializerHelper.UnexpectedNodeType(reader);
                        break;
                }
            }
        }

        public  void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("EoE");
            // An empty list writes no InitCmds wrapper at all. Reading that back still yields an
            // empty list, because ReadXml initializes one, so the round trip keeps the same
            // content.
            if (InitCommands.Count > 0)
            {
                writer.WriteStartElement("InitCmds");
                // Each item writes its own element inside the wrapper, and the item's element name
                // comes from MailboxCommand.WriteXml. The reading side passes "InitCmd" to
                // ReadArray.
                foreach (MailboxCommand instane in InitCommands)
                {
                    instane.WriteXml(writer);
                }
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        #endregion
    }
    /// <summary>
    /// Two optional integers, each paired with a Specified flag so that zero can be told apart from
    /// absent. StartAddr 0 with StartAddrSpecified false is not written; with the flag true, it is
    /// written as &lt;StartAddr&gt;0&lt;/StartAddr&gt;.
    /// </summary>
    public class MailboxStates : System.Xml.Serialization.IXmlSerializable, IXmlReadable, IXmlWritable
    {
        public int StartAddr { get; set; }
        public bool StartAddrSpecified { get; set; }

        public int Count { get; set; }
        public bool CountSpecified { get; set; }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "MailboxStates");

            bool isEmpty = reader.IsEmptyElement;

            //Attributes
            for (int _iAttrib = reader.AttributeCount - 1; _iAttrib >= 0; _iAttrib--)
            {
                reader.MoveToAttribute(_iAttrib);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                    case "xsi:schemaLocation":
                    case "xsi:noNamespaceSchemaLocation":
                        break;
                    default:
                        if (reader.Prefix == "xmlns") break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            // A self-closing <MailboxStates/> leaves both flags false, so the object writes back
            // as an element with no children.
            if (isEmpty) return;

            //Elements
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    // Any EndElement seen here belongs to MailboxStates itself. ReadString on a
                    // child leaves the reader on that child's end tag, and the Read in the while
                    // condition steps over it.
                    case XmlNodeType.EndElement:
                        return;
                    case XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            case "StartAddr":
                                // ReadString joins the child's text and CDATA. Int32.Parse with
                                // the invariant culture allows surrounding whitespace and a
                                // leading sign, so " 256 " gives 256. An empty element, hex such
                                // as 0x100, or a value above 2147483647 throws FormatException or
                                // OverflowException out of ReadXml.
                                StartAddr = Int32.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                // Set only after a successful parse, so a failing value never
                                // leaves the flag true next to a stale number.
                                StartAddrSpecified = true;
                                break;
                            case "Count":
                                // If Count appears twice, the later value overwrites the earlier
                                // one, so the last one in the document wins.
                                Count = Int32.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                CountSpecified = true;
                                break;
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

        public  void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("MailboxStates");
            // Only flagged values are written, always in the order StartAddr then Count, whatever
            // order they were read in.
            if(StartAddrSpecified){
                SerializerHelper.WriteElement(writer, "StartAddr", StartAddr);
            }
            if(CountSpecified){
                SerializerHelper.WriteElement(writer, "Count", Count);
            }

            writer.WriteEndElement();
        }

        #endregion
    }
    /// <summary>
    /// Data for Master's Info element. Absence of each member is shown by null rather than a
    /// Specified flag. Name is text, and the other three members are byte arrays carried as BinHex
    /// text.
    /// </summary>
    public class MasterInfo : System.Xml.Serialization.IXmlSerializable, IXmlReadable, IXmlWritable
    {
        public string Name { get; set; }
        public byte[] Destination { get; set; }
        public byte[] Source { get; set; }
        public byte[] EtherType { get; set; }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // The expected element name is Info, not the class name. Slave's Info child is read by
            // the separate Info type, not by this class.
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Info");

            bool isEmpty = reader.IsEmptyElement;

            //Attributes
            for (int _iAttrib = reader.AttributeCount - 1; _iAttrib >= 0; _iAttrib--)
            {
                reader.MoveToAttribute(_iAttrib);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                    case "xsi:schemaLocation":
                    case "xsi:noNamespaceSchemaLocation":
                        break;
                    default:
                        if (reader.Prefix == "xmlns") break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            if (isEmpty) return;

            //Elements
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.EndElement:
                        return;
                    case XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            // ReadString also concatenates CDATA sections, so a name that WriteXml
                            // emits through the CDATA helper reads back as the same string.
                            case "Name": Name = reader.ReadString(); break;
                            // The three byte members are decoded by the same helper. A repeated
                            // Destination, Source or EtherType element replaces the earlier array.
                            case "Destination": Destination = SerializerHelper.ReadElementContentAsBinHex(reader); break;
                            case "Source": Source = SerializerHelper.ReadElementContentAsBinHex(reader); break;
                            case "EtherType": EtherType = SerializerHelper.ReadElementContentAsBinHex(reader); break;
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

        public  void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Info");
            // Only null is skipped. An empty Name string still calls WriteElementCData, so null
            // and "" produce different output.
            if(Name != null){
                SerializerHelper.WriteElementCData(writer, "Name", Name);
            }
            // An empty byte array is not null, so it still produces a Destination element. The
            // same holds for Source and EtherType below.
            if(Destination != null){
                SerializerHelper.WriteElementBinHex(writer, "Destination", Destination);
            }
            if(Source != null){
                SerializerHelper.WriteElementBinHex(writer, "Source", Source);
            }
            if(EtherType != null){
                SerializerHelper.WriteElementBinHex(writer, "EtherType", EtherType);
            }

            writer.WriteEndElement();
        }

        #endregion
    }
    /// <summary>
    /// Adds only the InitCmd element name around CommandBase. Reading checks the name and then
    /// hands the same reader to the base. Writing opens InitCmd, lets the base write, then closes
    /// the element.
    /// </summary>
    public class InitCommand : CommandBase
    {

        #region IXmlSerializable Members

        public override void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "InitCmd");

            base.ReadXml(reader);
        }

        public override  void WriteXml(XmlWriter writer)
        {
            // The base output falls between these two calls, so whatever CommandBase writes
            // becomes content of the InitCmd element.
            writer.WriteStartElement("InitCmd");
            base.WriteXml(writer);
            writer.WriteEndElement();
        }

        #endregion
    }
    /// <summary>
    /// Same shape as InitCommand, but bound to the IdentifyCmd element name, so an InitCmd element
    /// given to this ReadXml fails the name check.
    /// </summary>
    public class IdentifyCommand : CommandBase
    {

        #region IXmlSerializable Members

        public override void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "IdentifyCmd");

            base.ReadXml(reader);
        }

        public override  void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("IdentifyCmd");
            base.WriteXml(writer);
            writer.WriteEndElement();
        }

        #endregion
    }
    /// <summary>
    /// Groups the master's Info, MailboxStates, EoE and InitCmds children. Each single child is
    /// created fresh when its element appears, so a repeat replaces the earlier object, and
    /// children that never appear stay null.
    /// </summary>
    public class Master : System.Xml.Serialization.IXmlSerializable, IXmlReadable, IXmlWritable
    {
        public MasterInfo Info { get; set; }

        public MailboxStates MailboxStates { get; set; }

        public MasterEoE EoE { get; set; }

        public List<InitCommand> InitCommands { get; set; }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Master");

            bool isEmpty = reader.IsEmptyElement;

            //Initialization
            InitCommands = new List<InitCommand>();

            //Attributes
            for (int _iAttrib = reader.AttributeCount - 1; _iAttrib >= 0; _iAttrib--)
            {
                reader.MoveToAttribute(_iAttrib);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                    case "xsi:schemaLocation":
                    case "xsi:noNamespaceSchemaLocation":
                        break;
                    default:
                        if (reader.Prefix == "xmlns") break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            if (isEmpty) return;

            //Elements
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.EndElement:
                        return;
                    case XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            case "Info":
                                {
                                    // A new object is passed the reader while it is still on the
                                    // child's start tag, which is what the child's ReadXml
                                    // expects. That child returns on its own end tag, which the
                                    // next Read here steps past.
                                    this.Info = new MasterInfo();
                                    this.Info.ReadXml(reader);
                                    break;
                                }
                            case "MailboxStates":
                                {
                                    this.MailboxStates = new MailboxStates();
                                    this.MailboxStates.ReadXml(reader);
                                    break;
                                }
                            case "EoE":
                                {
                                    // The EoE child of Master is parsed with MasterEoE's integer
                                    // limits, not with the EoE class and its command list.
                                    this.EoE = new MasterEoE();
                                    this.EoE.ReadXml(reader);
                                    break;
                                }
                            // Items are read under the element name InitCmd and typed as
                            // InitCommand, matching the InitCmd elements that InitCommand.WriteXml
                            // emits below.
                            case "InitCmds": InitCommands = SerializerHelper.ReadArray<InitCommand>(reader, "InitCmd").ToList(); break;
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

        public  void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Master");
            // Children are written in the fixed order Info, MailboxStates, EoE, InitCmds. Because
            // reading accepts any order, a file with InitCmds first is rewritten with it last.
            if(this.Info != null) this.Info.WriteXml(writer);
            if(this.MailboxStates != null) this.MailboxStates.WriteXml(writer);
            if(this.EoE != null) this.EoE.WriteXml(writer);
            // InitCommands must be non-null here. ReadXml guarantees this, but a Master built in
            // code must set the list itself.
            if (InitCommands.Count > 0)
            {
                writer.WriteStartElement("InitCmds");
                foreach (InitCommand instane in InitCommands)
                {
                    instane.WriteXml(writer);
                }
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        #endregion
    }
    /// <summary>
    /// Three optional integer limits for the master's EoE element, each with a Specified flag. They
    /// follow the same parse and write rules as MailboxStates.
    /// </summary>
    public class MasterEoE : System.Xml.Serialization.IXmlSerializable, IXmlReadable, IXmlWritable
    {
        public int MaxPorts { get; set; }
        public bool MaxPortsSpecified { get; set; }

        public int MaxFrames { get; set; }
        public bool MaxFramesSpecified { get; set; }

        public int MaxMACs { get; set; }
        public bool MaxMACsSpecified { get; set; }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "EoE");

            bool isEmpty = reader.IsEmptyElement;

            //Attributes
            for (int _iAttrib = reader.AttributeCount - 1; _iAttrib >= 0; _iAttrib--)
            {
                reader.MoveToAttribute(_iAttrib);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                    case "xsi:schemaLocation":
                    case "xsi:noNamespaceSchemaLocation":
                        break;
                    default:
                        if (reader.Prefix == "xmlns") break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            if (isEmpty) return;

            //Elements
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.EndElement:
                        return;
                    case XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            case "MaxPorts":
                                MaxPorts = Int32.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                MaxPortsSpecified = true;
                                break;
                            case "MaxFrames":
                                MaxFrames = Int32.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                MaxFramesSpecified = true;
                                break;
                            case "MaxMACs":
                                // Element names are matched case-sensitively, so <MaxMacs> falls
                                // to UnexpectedElement rather than filling MaxMACs.
                                MaxMACs = Int32.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                MaxMACsSpecified = true;
                                break;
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

        public  void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("EoE");
            // A value set in code without also setting its flag is not written. For example,
            // MaxPorts = 4 alone yields an EoE element with no children.
            if(MaxPortsSpecified){
                SerializerHelper.WriteElement(writer, "MaxPorts", MaxPorts);
            }
            if(MaxFramesSpecified){
                SerializerHelper.WriteElement(writer, "MaxFrames", MaxFrames);
            }
            if(MaxMACsSpecified){
                SerializerHelper.WriteElement(writer, "MaxMACs", MaxMACs);
            }

            writer.WriteEndElement();
        }

        #endregion
    }
    /// <summary>
    /// Root of the tree. The single Master and ProcessImage are replaced if their element repeats,
    /// while every Slave and Cyclic element is appended to its list in document order.
    /// </summary>
    public class Config : System.Xml.Serialization.IXmlSerializable, IXmlReadable, IXmlWritable
    {
        public Master Master { get; set; }

        public List<Slave> Slaves { get; set; }

        public List<Cyclic> Cyclics { get; set; }

        public ProcessImage ProcessImage { get; set; }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Config");

            bool isEmpty = reader.IsEmptyElement;

            //Initialization
            Slaves = new List<Slave>();
            // Both lists are created before reading. A Config with no Slave or Cyclic elements, or
            // a self-closing <Config/>, therefore still has empty lists that WriteXml can
            // enumerate.
            Cyclics = new List<Cyclic>();

            //Attributes
            for (int _iAttrib = reader.AttributeCount - 1; _iAttrib >= 0; _iAttrib--)
            {
                reader.MoveToAttribute(_iAttrib);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                    case "xsi:schemaLocation":
                    case "xsi:noNamespaceSchemaLocation":
                        break;
                    default:
                        if (reader.Prefix == "xmlns") break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            if (isEmpty) return;

            //Elements
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.EndElement:
                        return;
                    case XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            case "Master":
                                {
                                    this.Master = new Master();
                                    this.Master.ReadXml(reader);
                                    break;
                                }
                            case "Slave":
                                {
                                    // Each Slave is fully read before it is added. If its ReadXml
                                    // throws, the partly filled object never enters Slaves.
                                    Slave x = new Slave();
                                    x.ReadXml(reader);
                                    this.Slaves.Add(x);
                                    break;
                                }
                            case "Cyclic":
                                {
                                    Cyclic x = new Cyclic();
                                    x.ReadXml(reader);
                                    this.Cyclics.Add(x);
                                    break;
                                }
                            case "ProcessImage":
                                {
                                    this.ProcessImage = new ProcessImage();
                                    this.ProcessImage.ReadXml(reader);
                                    break;
                                }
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

        public  void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Config");
            if(this.Master != null) this.Master.WriteXml(writer);
            // All Slaves are written before all Cyclics. Input that interleaves them, such as
            // Slave, Cyclic, Slave, comes back as Slave, Slave, Cyclic, with order kept within
            // each kind. Both lists must be non-null, which ReadXml ensures.
            foreach (Slave instane in Slaves)
            {
                instane.WriteXml(writer);
            }
            foreach (Cyclic instane in Cyclics)
            {
                instane.WriteXml(writer);
            }
            // ProcessImage is always written last, regardless of where it appeared in the input.
            if(this.ProcessImage != null) this.ProcessImage.WriteXml(writer);

            writer.WriteEndElement();
        }

        #endregion
    }
    /// <summary>
    /// One Slave entry with optional Info, ProcessData, Mailbox, InitCmds, PreviousPort, HotConnect
    /// and DC children. Single children are replaced on repeat, and absent ones stay null.
    /// </summary>
    public class Slave : System.Xml.Serialization.IXmlSerializable, IXmlReadable, IXmlWritable
    {
        public Info Info { get; set; }

        public ProcessData ProcessData { get; set; }

        public Mailbox Mailbox { get; set; }

        public List<InitCommand> InitCommands { get; set; }

        public PreviousPort PreviousPort { get; set; }

        public HotConnect HotConnect { get; set; }

        public DistributedClock DC { get; set; }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Slave");

            bool isEmpty = reader.IsEmptyElement;

            //Initialization
            InitCommands = new List<InitCommand>();

            //Attributes
            for (int _iAttrib = reader.AttributeCount - 1; _iAttrib >= 0; _iAttrib--)
            {
                reader.MoveToAttribute(_iAttrib);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                    case "xsi:schemaLocation":
                    case "xsi:noNamespaceSchemaLocation":
                        break;
                    default:
                        if (reader.Prefix == "xmlns") break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            if (isEmpty) return;

            //Elements
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.EndElement:
                        return;
                    case XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            case "Info":
                                {
                                    this.Info = new Info();
                                    this.Info.ReadXml(reader);
                                    break;
                                }
                            case "ProcessData":
                                {
                                    this.ProcessData = new ProcessData();
                                    this.ProcessData.ReadXml(reader);
                                    break;
                                }
                            case "Mailbox":
                                {
                                    this.Mailbox = new Mailbox();
                                    this.Mailbox.ReadXml(reader);
                                    break;
                                }
                            // Same InitCmds handling as in Master: if the element repeats, the
                            // list is replaced rather than extended.
                            case "InitCmds": InitCommands = SerializerHelper.ReadArray<InitCommand>(reader, "InitCmd").ToList(); break;
                            case "PreviousPort":
                                {
                                    this.PreviousPort = new PreviousPort();
                                    this.PreviousPort.ReadXml(reader);
                                    break;
                                }
                            case "HotConnect":
                                {
                                    this.HotConnect = new HotConnect();
                                    this.HotConnect.ReadXml(reader);
                                    break;
                                }
                            case "DC":
                                {
                                    // The element name DC maps to the DistributedClock type, whose
                                    // ReadXml checks for DC in turn.
                                    this.DC = new DistributedClock();
                                    this.DC.ReadXml(reader);
                                    break;
                                }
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

        public  void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Slave");
            if(this.Info != null) this.Info.WriteXml(writer);
            if(this.ProcessData != null) this.ProcessData.WriteXml(writer);
            if(this.Mailbox != null) this.Mailbox.WriteXml(writer);
            // Throws on a null InitCommands. Only ReadXml sets the list, so a Slave built in code
            // must assign one before writing.
            if (InitCommands.Count > 0)
            {
                writer.WriteStartElement("InitCmds");
                foreach (InitCommand instane in InitCommands)
                {
                    instane.WriteXml(writer);
                }
                writer.WriteEndElement();
            }
            if(this.PreviousPort != null) this.PreviousPort.WriteXml(writer);
            if(this.HotConnect != null) this.HotConnect.WriteXml(writer);
            // Written last, after PreviousPort and HotConnect, following the fixed child order of
            // this method.
            if (DC != null) this.DC.WriteXml(writer);

            writer.WriteEndElement();
        }

        #endregion
    }
    /// <summary>
    /// An optional flag and three optional integers for the DC element, each with its own Specified
    /// flag. ReferenceClock is stored in the XML as the text 1 or 0.
    /// </summary>
    public class DistributedClock : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public bool ReferenceClock { get; set; }
        public bool ReferenceClockSpecified { get; set; }

        public int CycleTime0 { get; set; }
        public bool CycleTime0Specified { get; set; }

        public int CycleTime1 { get; set; }
        public bool CycleTime1Specified { get; set; }

        public int ShiftTime { get; set; }
        public bool ShiftTimeSpecified { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "DC");

            bool isEmpty = reader.IsEmptyElement;

            //Attributes
            for (int _iAttrib = reader.AttributeCount - 1; _iAttrib >= 0; _iAttrib--)
            {
                reader.MoveToAttribute(_iAttrib);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                    case "xsi:schemaLocation":
                    case "xsi:noNamespaceSchemaLocation":
                        break;
                    default:
                        if (reader.Prefix == "xmlns") break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            if (isEmpty) return;

            //Elements
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.EndElement:
                        return;
                    case XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            case "ReferenceClock":
                                // Only the exact text "1" counts as true; "0", "true" and " 1 "
                                // all give false. The Specified flag is set in every case, so such
                                // a value is written back as 0.
                                ReferenceClock = reader.ReadString() == "1";
                                ReferenceClockSpecified = true;
                                break;
                            case "CycleTime0":
                                CycleTime0 = Int32.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                CycleTime0Specified = true;
                                break;
                            case "CycleTime1":
                                CycleTime1 = Int32.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                CycleTime1Specified = true;
                                break;
                            case "ShiftTime":
                                ShiftTime = Int32.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                ShiftTimeSpecified = true;
                                break;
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

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("DC");
            if(ReferenceClockSpecified){
                // Writes 1 or 0 as text, so the read rule above maps the output back to the same
                // value.
                SerializerHelper.WriteElement(writer, "ReferenceClock", ReferenceClock ? "1" : "0");
            }
            if(CycleTime0Specified){
                SerializerHelper.WriteElement(writer, "CycleTime0", CycleTime0);
            }
            if(CycleTime1Specified){
                SerializerHelper.WriteElement(writer, "CycleTime1", CycleTime1);
            }
            if(ShiftTimeSpecified){
                SerializerHelper.WriteElement(writer, "ShiftTime", ShiftTime);
            }

            writer.WriteEndElement();
        }
    }
    /// <summary>
    /// Start and Length integers plus a ShortSend flag for the Send element, each optional through
    /// its Specified flag. A new instance writes an empty Send element.
    /// </summary>
    public class MailboxSend : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public int Start { get; set; }
        public bool StartSpecified { get; set; }

        public int Length { get; set; }
        public bool LengthSpecified { get; set; }

        public bool ShortSend { get; set; }
        public bool ShortSendSpecified { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Send");

            bool isEmpty = reader.IsEmptyElement;

            //Attributes
            for (int _iAttrib = reader.AttributeCount - 1; _iAttrib >= 0; _iAttrib--)
            {
                reader.MoveToAttribute(_iAttrib);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                    case "xsi:schemaLocation":
                    case "xsi:noNamespaceSchemaLocation":
                        break;
                    default:
                        if (reader.Prefix == "xmlns") break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            if (isEmpty) return;

            //Elements
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.EndElement:
                        return;
                    case XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            case "Start":
                                Start = Int32.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                StartSpecified = true;
                                break;
                            case "Length":
                                Length = Int32.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                LengthSpecified = true;
                                break;
                            case "ShortSend":
                                // As with ReferenceClock, only the exact text "1" reads as true,
                                // and any other text sets false while still marking the field as
                                // specified.
                                ShortSend = reader.ReadString() == "1";
                                ShortSendSpecified = true;
                                break;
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

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Send");
            if(StartSpecified){
                SerializerHelper.WriteElement(writer, "Start", Start);
            }
            if(LengthSpecified){
                SerializerHelper.WriteElement(writer, "Length", Length);
            }
            if(ShortSendSpecified){
                SerializerHelper.WriteElement(writer, "ShortSend", ShortSend);
            }

            writer.WriteEndElement();
        }
    }
    /// <summary>
    /// Start, Length, PollTime and StatusBitAddr integers for the Recv element. Each is optional
    /// through a Specified flag and is written only when that flag is set.
    /// </summary>
    public class MailboxRecv : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public int Start { get; set; }
        public bool StartSpecified { get; set; }

        public int Length { get; set; }
        public bool LengthSpecified { get; set; }

        public int PollTime { get; set; }
        public bool PollTimeSpecified { get; set; }

        public int StatusBitAddr { get; set; }
        public bool StatusBitAddrSpecified { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Recv");

            bool isEmpty = reader.IsEmptyElement;

            //Attributes
            for (int _iAttrib = reader.AttributeCount - 1; _iAttrib >= 0; _iAttrib--)
            {
                reader.MoveToAttribute(_iAttrib);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                    case "xsi:schemaLocation":
                    case "xsi:noNamespaceSchemaLocation":
                        break;
                    default:
                        if (reader.Prefix == "xmlns") break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            if (isEmpty) return;

            //Elements
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.EndElement:
                        return;
                    case XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            case "Start":
                                Start = Int32.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                StartSpecified = true;
                                break;
                            case "Length":
                                Length = Int32.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                LengthSpecified = true;
                                break;
                            case "PollTime":
                                PollTime = Int32.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                PollTimeSpecified = true;
                                break;
                            case "StatusBitAddr":
                                // A value outside the Int32 range, for example 4294967295, throws
                                // OverflowException. The read stops there, with any earlier fields
                                // of this object already set.
                                StatusBitAddr = Int32.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                StatusBitAddrSpecified = true;
                                break;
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

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Recv");
            // Fields are written in the order Start, Length, PollTime, StatusBitAddr, whatever
            // order they had in the input.
            if(StartSpecified){
                SerializerHelper.WriteElement(writer, "Start", Start);
            }
            if(LengthSpecified){
                SerializerHelper.WriteElement(writer, "Length", Length);
            }
            if(PollTimeSpecified){
                SerializerHelper.WriteElement(writer, "PollTime", PollTime);
            }
            if(StatusBitAddrSpecified){
                SerializerHelper.WriteElement(writer, "StatusBitAddr", StatusBitAddr);
            }

            writer.WriteEndElement();
        }
    }
}
