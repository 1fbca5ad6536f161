/*
 * Maps five XML elements to objects and back: SoE with its InitCmd entries, plus AoE, FoE and VoE,
 * which each hold a list of MailboxCommand entries. Each ReadXml starts on its own start tag,
 * checks attributes, then loops over child nodes until the first EndElement it reaches, which it
 * takes as its own closing tag. List-valued children under an InitCmds wrapper are read through
 * SerializerHelper.ReadArray with the item name InitCmd and copied into a List. SoEInitCommand
 * keeps a Specified flag beside optional numbers and booleans so absent and zero stay distinct.
 * Each WriteXml emits attributes first and children in a fixed order, leaving out unset values and
 * empty InitCmds wrappers.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Dtms.Common.Xml.Eni
{
    public class SoE: IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public bool Fixed {get; set;}

        public bool FixedSpecified {get; set;}

        public List<SoEInitCommand> InitCommands {get; set;}

        public XmlSchema GetSchema(){return null;}

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"SoE");
            bool empty = reader.IsEmptyElement;
    
            // A fresh list lets WriteXml take Count on a SoE that was read without an InitCmds
            // child.
            this.InitCommands = new List<SoEInitCommand>();
    
            // Attributes are matched by qualified Name; only xmlns, the two xsi schema-location
            // attributes and prefixed namespace declarations are skipped, and any other attribute
            // goes to UnexpectedAttribute.
            for (int n = reader.AttributeCount - 1; n >= 0; n--)
            {
                reader.MoveToAttribute(n);
                String attributeName = String.Intern(reader.Name);
    
                switch (attributeName)
                {
                    case "xmlns":
                        continue;
                    case "xsi:schemaLocation":
                        continue;
                    case "xsi:noNamespaceSchemaLocation":
                        continue;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
    
            if (!empty)
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                            goto exit;
    
                        case XmlNodeType.Element:
                            {
                                string elementName = reader.LocalName;
                                switch (elementName)
                                {
                                    case "InitCmds" :
                                        // A second InitCmds element replaces the list built from
                                        // the first rather than adding to it.
                                        InitCommands = SerializerHelper.ReadArray<SoEInitCommand>(reader, @"InitCmd").ToList();
                                        break;
                                    default:
                                        SerializerHelper.UnexpectedElement(reader);
                                        break;
                                }
                                break;
                            }
    
                        // Only comments and plain whitespace are skipped; text, CDATA, significant
                        // whitespace or processing instructions directly under SoE go to
                        // UnexpectedNodeType, after which the loop reads on.
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            continue;
    
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
    
                exit:;
            }
        }
    
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"SoE");
            // InitCommands is dereferenced without a null check, so it must hold a list before
            // writing, as ReadXml leaves it; an empty list writes a bare SoE element with no
            // InitCmds wrapper.
            if (InitCommands.Count != 0)
            {
                writer.WriteStartElement(@"InitCmds");
                foreach (var x in InitCommands)
                    x.WriteXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// ReadXml sets each int or bool value together with its Specified flag and WriteXml checks the
    /// flag, so OpCode = 3 without OpCodeSpecified is left out of the output; Comment and Data are
    /// left out only when null.
    /// </summary>
    public class SoEInitCommand: IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public bool Fixed {get; set;}

        public bool FixedSpecified {get; set;}

        public List<string> Transitions {get; set;}

        public string Comment {get; set;}

        public int Timeout {get; set;}

        public bool TimeoutSpecified {get; set;}

        public int OpCode {get; set;}

        public bool OpCodeSpecified {get; set;}

        public int DriveNo {get; set;}

        public bool DriveNoSpecified {get; set;}

        public int IDN {get; set;}

        public bool IDNSpecified {get; set;}

        public int Elements {get; set;}

        public bool ElementsSpecified {get; set;}

        public int Attribute {get; set;}

        public bool AttributeSpecified {get; set;}

        public byte[] Data {get; set;}

        public bool Disabled {get; set;}

        public bool DisabledSpecified {get; set;}

        public XmlSchema GetSchema(){return null;}

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"InitCmd");
            bool empty = reader.IsEmptyElement;
    
            // Only Transitions is reset per call, so reading twice into one instance does not pile
            // up entries, while other properties keep earlier values when their element is absent.
            this.Transitions = new List<string>();
            for (int n = reader.AttributeCount - 1; n >= 0; n--)
            {
                reader.MoveToAttribute(n);
                String attributeName = String.Intern(reader.Name);
    
                switch (attributeName)
                {
                    case "xmlns":
                        continue;
                    case "xsi:schemaLocation":
                        continue;
                    case "xsi:noNamespaceSchemaLocation":
                        continue;
                    case "Fixed":
                        // Only the exact text "1" is true; "true" or "yes" give false with
                        // FixedSpecified still set, so they are written back as "0".
                        Fixed = reader.ReadContentAsString() == "1";
                        FixedSpecified = true;
                        continue;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
    
            if (!empty)
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                            goto exit;
    
                        case XmlNodeType.Element:
                            {
                                string elementName = reader.LocalName;
                                switch (elementName)
                                {
                                    // Each Transition element appends one entry, in document
                                    // order.
                                    case "Transition" :
                                        Transitions.Add(reader.ReadString());
                                        break;
                                    case "Comment" :
                                        // ReadString joins text and CDATA content, so a Comment
                                        // written by WriteXml as CDATA is read back as text.
                                        Comment = reader.ReadString();
                                        break;
                                    case "Timeout" :
                                        // Parsed as decimal in the invariant culture, so "1000"
                                        // gives 1000 whatever the thread culture, while "1,000"
                                        // throws FormatException.
                                        Timeout = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                        TimeoutSpecified = true;
                                        break;
                                    case "OpCode" :
                                        OpCode = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                        OpCodeSpecified = true;
                                        break;
                                    case "DriveNo" :
                                        DriveNo = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                        DriveNoSpecified = true;
                                        break;
                                    case "IDN" :
                                        // A leading sign and surrounding whitespace are accepted,
                                        // so " -5 " gives -5; hexadecimal such as "0x10" throws
                                        // FormatException, and text beyond Int32.MaxValue throws
                                        // OverflowException.
                                        IDN = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                        IDNSpecified = true;
                                        break;
                                    case "Elements" :
                                        Elements = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                        ElementsSpecified = true;
                                        break;
                                    case "Attribute" :
                                        Attribute = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                        AttributeSpecified = true;
                                        break;
                                    case "Data" :
                                        // Data stays null when no Data element is present, and
                                        // WriteXml then leaves it out; a later Data element
                                        // replaces an earlier array.
                                        Data = SerializerHelper.ReadElementContentAsBinHex(reader);
                                        break;
                                    case "Disabled" :
                                        // Same rule as Fixed: only "1" is true, and
                                        // DisabledSpecified is set either way.
                                        Disabled = reader.ReadString() == "1";
                                        DisabledSpecified = true;
                                        break;
                                    default:
                                        SerializerHelper.UnexpectedElement(reader);
                                        break;
                                }
                                break;
                            }
    
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            continue;
    
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
    
                exit:;
            }
        }
    
        public void WriteXml(XmlWriter writer)
        {
            // Attributes must be written before any child element, so Fixed comes first; the
            // children follow the order of the checks below, so a Timeout read before a Transition
            // is written after it.
            writer.WriteStartElement(@"InitCmd");
            if (FixedSpecified)
            {
                writer.WriteStartAttribute(@"Fixed");
                // Written as "1" or "0", the spellings ReadXml maps back to true and false.
                writer.WriteValue(this.Fixed ? "1" : "0");
                writer.WriteEndAttribute();
            }
            // A null Transitions list, as on an instance built in code and never read, writes
            // nothing.
            if (Transitions != null)
                foreach (var x in Transitions)
                    SerializerHelper.WriteElement(writer, @"Transition", x);
            // Comment is left out only when null; an empty string still writes an empty Comment
            // element.
            if (this.Comment != null)
                SerializerHelper.WriteElementCData(writer, @"Comment", this.Comment);
            if (TimeoutSpecified)
                SerializerHelper.WriteElement(writer, @"Timeout", this.Timeout);
            if (OpCodeSpecified)
                SerializerHelper.WriteElement(writer, @"OpCode", this.OpCode);
            if (DriveNoSpecified)
                SerializerHelper.WriteElement(writer, @"DriveNo", this.DriveNo);
            if (IDNSpecified)
                SerializerHelper.WriteElement(writer, @"IDN", this.IDN);
            if (ElementsSpecified)
                SerializerHelper.WriteElement(writer, @"Elements", this.Elements);
            if (AttributeSpecified)
                SerializerHelper.WriteElement(writer, @"Attribute", this.Attribute);
            if (Data != null)
                SerializerHelper.WriteElementBinHex(writer, @"Data", this.Data);
            if (DisabledSpecified)
                SerializerHelper.WriteElement(writer, @"Disabled", this.Disabled ? "1" : "0");
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// InitCommands holds MailboxCommand items read from the InitCmd entries of an InitCmds
    /// wrapper; NetId is plain text taken from ReadString.
    /// </summary>
    public class AoE: IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public List<MailboxCommand> InitCommands {get; set;}

        public string NetId {get; set;}

        public XmlSchema GetSchema(){return null;}

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"AoE");
            bool empty = reader.IsEmptyElement;
    
            // A fresh list lets WriteXml take Count on an AoE read without an InitCmds child.
            this.InitCommands = new List<MailboxCommand>();
    
            for (int n = reader.AttributeCount - 1; n >= 0; n--)
            {
                reader.MoveToAttribute(n);
                String attributeName = String.Intern(reader.Name);
    
                switch (attributeName)
                {
                    case "xmlns":
                        continue;
                    case "xsi:schemaLocation":
                        continue;
                    case "xsi:noNamespaceSchemaLocation":
                        continue;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
    
            if (!empty)
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                            goto exit;
    
                        case XmlNodeType.Element:
                            {
                                string elementName = reader.LocalName;
                                switch (elementName)
                                {
                                    case "InitCmds" :
                                        // ReadArray's result is copied with ToList; a repeated
                                        // InitCmds element replaces the earlier list.
                                        InitCommands = SerializerHelper.ReadArray<MailboxCommand>(reader, @"InitCmd").ToList();
                                        break;
                                    case "NetId" :
                                        // A second NetId element overwrites the first, and an
                                        // empty NetId element gives an empty string, which
                                        // WriteXml writes back because only null is left out.
                                        NetId = reader.ReadString();
                                        break;
                                    default:
                                        SerializerHelper.UnexpectedElement(reader);
                                        break;
                                }
                                break;
                            }
    
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            continue;
    
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
    
                exit:;
            }
        }
    
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"AoE");
            // InitCommands must hold a list here, as ReadXml leaves it; with no entries the
            // InitCmds wrapper is left out, and reading that back gives an empty list again.
            if (InitCommands.Count != 0)
            {
                writer.WriteStartElement(@"InitCmds");
                foreach (var x in InitCommands)
                    x.WriteXml(writer);
                writer.WriteEndElement();
            }
            if (this.NetId != null)
                SerializerHelper.WriteElement(writer, @"NetId", this.NetId);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Apart from namespace declarations and the xsi schema-location attributes, FoE accepts no
    /// attributes and no child other than an InitCmds wrapper.
    /// </summary>
    public class FoE: IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public List<MailboxCommand> InitCommands {get; set;}

        public XmlSchema GetSchema(){return null;}

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"FoE");
            bool empty = reader.IsEmptyElement;
    
            this.InitCommands = new List<MailboxCommand>();
    
            for (int n = reader.AttributeCount - 1; n >= 0; n--)
            {
                reader.MoveToAttribute(n);
                String attributeName = String.Intern(reader.Name);
    
                switch (attributeName)
                {
                    case "xmlns":
                        continue;
                    case "xsi:schemaLocation":
                        continue;
                    case "xsi:noNamespaceSchemaLocation":
                        continue;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
    
            if (!empty)
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                            goto exit;
    
                        case XmlNodeType.Element:
                            {
                                string elementName = reader.LocalName;
                                switch (elementName)
                                {
                                    case "InitCmds" :
                                        // A repeated InitCmds element replaces the earlier list.
                                        InitCommands = SerializerHelper.ReadArray<MailboxCommand>(reader, @"InitCmd").ToList();
                                        break;
                                    default:
                                        SerializerHelper.UnexpectedElement(reader);
                                        break;
                                }
                                break;
                            }
    
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            continue;
    
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
    
                exit:;
            }
        }
    
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"FoE");
            // InitCommands must hold a list before writing, as ReadXml leaves it; an FoE with no
            // commands is written as an empty FoE element, which ReadXml reads back as an empty
            // list.
            if (InitCommands.Count != 0)
            {
                writer.WriteStartElement(@"InitCmds");
                foreach (var x in InitCommands)
                    x.WriteXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Same shape as FoE: one list of MailboxCommand entries under an InitCmds wrapper.
    /// </summary>
    public class VoE: IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public List<MailboxCommand> InitCommands {get; set;}

        public XmlSchema GetSchema(){return null;}

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"VoE");
            bool empty = reader.IsEmptyElement;
    
            this.InitCommands = new List<MailboxCommand>();
    
            for (int n = reader.AttributeCount - 1; n >= 0; n--)
            {
                reader.MoveToAttribute(n);
                String attributeName = String.Intern(reader.Name);
    
                switch (attributeName)
                {
                    case "xmlns":
                        continue;
                    case "xsi:schemaLocation":
                        continue;
                    case "xsi:noNamespaceSchemaLocation":
                        continue;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
    
            if (!empty)
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                            goto exit;
    
                        case XmlNodeType.Element:
                            {
                                // With one known child, an if/else takes the place of a switch;
                                // any other name goes to UnexpectedElement, and a repeated
                                // InitCmds replaces the earlier list.
                                if (reader.LocalName == @"InitCmds")
                                    InitCommands = SerializerHelper.ReadArray<MailboxCommand>(reader, @"InitCmd").ToList();
                                else 
                                    SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
    
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            continue;
    
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
    
                exit:;
            }
        }
    
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"VoE");
            // As in AoE and FoE, InitCommands must hold a list here; ReadXml assigns one at its
            // start, and an empty list writes no wrapper.
            if (InitCommands.Count != 0)
            {
                writer.WriteStartElement(@"InitCmds");
                foreach (var x in InitCommands)
                    x.WriteXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
    }
}
