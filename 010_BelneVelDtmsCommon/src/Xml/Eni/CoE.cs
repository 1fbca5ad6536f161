/*
 * Maps two nested XML elements, CoE and its InitCmd entries, to objects and back. CoE.ReadXml
 * reads its Fixed and CompleteAccess attributes, then fills InitCommands from an InitCmds wrapper
 * through SerializerHelper.ReadArray and Profile through Profile.ReadXml. CoEInitCommand.ReadXml
 * parses one InitCmd's attributes and child elements into properties. Optional values carry a
 * companion Specified flag that reading sets and writing consults, so an absent value and a zero
 * or false value stay distinct across a round trip. WriteXml emits attributes first and children
 * in a fixed order, whatever order they were read in.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Dtms.Common.Xml.Eni
{
    /// <summary>
    /// Each int and bool value pairs with a Specified flag that ReadXml sets alongside the value
    /// and WriteXml checks, so Index = 0 with IndexSpecified true is written while Index = 10 with
    /// IndexSpecified false is left out.
    /// </summary>
    public class CoEInitCommand: IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public bool Fixed {get; set;}

        public bool FixedSpecified {get; set;}

        public bool CompleteAccess {get; set;}

        public bool CompleteAccessSpecified {get; set;}

        public List<string> Transitions {get; set;}

        public string Comment {get; set;}

        public int Timeout {get; set;}

        public bool TimeoutSpecified {get; set;}

        public int Ccs {get; set;}

        public bool CcsSpecified {get; set;}

        public int Index {get; set;}

        public bool IndexSpecified {get; set;}

        public int SubIndex {get; set;}

        public bool SubIndexSpecified {get; set;}

        public byte[] Data {get; set;}

        public bool Disabled {get; set;}

        public bool DisabledSpecified {get; set;}

        public XmlSchema GetSchema(){return null;}

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"InitCmd");
            // Read before MoveToAttribute, since on an attribute node IsEmptyElement reports
            // false; for <InitCmd/> the reader is left on the element, or on its first attribute
            // if it has any.
            bool empty = reader.IsEmptyElement;
    
            // Only Transitions is reset on each call, so repeated reads into one instance do not
            // pile up Transition entries, while the other properties keep earlier values when
            // their element is absent.
            this.Transitions = new List<string>();
    
            // Attributes are matched by qualified Name and visited from last to first, so the
            // schema-location attributes are skipped only when they carry the xsi prefix, and
            // attribute order in the document does not change the result.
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
                        // Only the exact text "1" counts as true: "0", "true" or "yes" all give
                        // false, yet FixedSpecified is still set, so an attribute read as "true"
                        // is written back as "0".
                        Fixed = reader.ReadContentAsString() == "1";
                        FixedSpecified = true;
                        continue;
                    case "CompleteAccess":
                        CompleteAccess = reader.ReadContentAsString() == "1";
                        CompleteAccessSpecified = true;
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
                                // Child elements are matched by LocalName, so a namespace prefix
                                // on a child is ignored.
                                string elementName = reader.LocalName;
                                switch (elementName)
                                {
                                    // Each Transition element appends one entry, so three
                                    // Transition children give a three-item list in document
                                    // order.
                                    case "Transition" :
                                        Transitions.Add(reader.ReadString());
                                        break;
                                    case "Comment" :
                                        // ReadString joins text and CDATA content, so Comment is
                                        // read whether it arrives as plain text or as CDATA, the
                                        // form WriteXml uses.
                                        Comment = reader.ReadString();
                                        break;
                                    case "Timeout" :
                                        // Parsed as decimal in the invariant culture, so "1000"
                                        // gives 1000 whatever the thread culture, and surrounding
                                        // whitespace or a sign is accepted; "1,000", "0x10" or an
                                        // empty element throw FormatException, and text beyond
                                        // Int32.MaxValue throws OverflowException.
                                        Timeout = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                        TimeoutSpecified = true;
                                        break;
                                    case "Ccs" :
                                        Ccs = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                        CcsSpecified = true;
                                        break;
                                    case "Index" :
                                        Index = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                        IndexSpecified = true;
                                        break;
                                    case "SubIndex" :
                                        SubIndex = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                        SubIndexSpecified = true;
                                        break;
                                    case "Data" :
                                        Data = SerializerHelper.ReadElementContentAsBinHex(reader);
                                        break;
                                    case "Disabled" :
                                        // Same rule as Fixed: only the text "1" is true, and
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
            // Attributes must be written before any child element, so Fixed and CompleteAccess
            // come first; the children then follow the order of the checks below, so a Timeout
            // read before a Transition is written after it.
            writer.WriteStartElement(@"InitCmd");
            if (FixedSpecified)
            {
                writer.WriteStartAttribute(@"Fixed");
                // Booleans are written as "1" or "0", the only spellings ReadXml maps back to true
                // and false unchanged.
                writer.WriteValue(this.Fixed ? "1" : "0");
                writer.WriteEndAttribute();
            }
            if (CompleteAccessSpecified)
            {
                writer.WriteStartAttribute(@"CompleteAccess");
                writer.WriteValue(this.CompleteAccess ? "1" : "0");
                writer.WriteEndAttribute();
            }
            // A null Transitions list, as on an instance that was built in code and never read,
            // writes nothing.
            if (Transitions != null)
                foreach (var x in Transitions)
                    SerializerHelper.WriteElement(writer, @"Transition", x);
            // Comment is left out only when null; an empty string still writes an empty Comment
            // element.
            if (this.Comment != null)
                SerializerHelper.WriteElementCData(writer, @"Comment", this.Comment);
            if (TimeoutSpecified)
                SerializerHelper.WriteElement(writer, @"Timeout", this.Timeout);
            if (CcsSpecified)
                SerializerHelper.WriteElement(writer, @"Ccs", this.Ccs);
            if (IndexSpecified)
                SerializerHelper.WriteElement(writer, @"Index", this.Index);
            if (SubIndexSpecified)
                SerializerHelper.WriteElement(writer, @"SubIndex", this.SubIndex);
            if (Data != null)
                SerializerHelper.WriteElementBinHex(writer, @"Data", this.Data);
            if (DisabledSpecified)
                SerializerHelper.WriteElement(writer, @"Disabled", this.Disabled ? "1" : "0");
            writer.WriteEndElement();
        }
    }

    public class CoE: IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public bool Fixed {get; set;}

        public bool FixedSpecified {get; set;}

        public bool CompleteAccess {get; set;}

        public bool CompleteAccessSpecified {get; set;}

        public List<CoEInitCommand> InitCommands {get; set;}

        public Profile Profile {get; set;}

        public XmlSchema GetSchema(){return null;}

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"CoE");
            bool empty = reader.IsEmptyElement;
    
            // Starting from an empty list means a CoE read without an InitCmds child still has a
            // list for WriteXml to take Count of.
            this.InitCommands = new List<CoEInitCommand>();
    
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
                        Fixed = reader.ReadContentAsString() == "1";
                        FixedSpecified = true;
                        continue;
                    case "CompleteAccess":
                        CompleteAccess = reader.ReadContentAsString() == "1";
                        CompleteAccessSpecified = true;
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
                                        // ReadArray's result is copied into a List with ToList; a
                                        // second InitCmds element replaces the list instead of
                                        // adding to it.
                                        InitCommands = SerializerHelper.ReadArray<CoEInitCommand>(reader, @"InitCmd").ToList();
                                        break;
                                    case "Profile" :
                                        // A repeated Profile element likewise replaces the earlier
                                        // Profile object.
                                        Profile = new Profile();
                                        Profile.ReadXml(reader);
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
            writer.WriteStartElement(@"CoE");
            if (FixedSpecified)
            {
                writer.WriteStartAttribute(@"Fixed");
                writer.WriteValue(this.Fixed ? "1" : "0");
                writer.WriteEndAttribute();
            }
            if (CompleteAccessSpecified)
            {
                writer.WriteStartAttribute(@"CompleteAccess");
                writer.WriteValue(this.CompleteAccess ? "1" : "0");
                writer.WriteEndAttribute();
            }
            // InitCommands is dereferenced without a null check, so it must hold a list before
            // writing, as ReadXml leaves it; an empty list writes no InitCmds wrapper, and reading
            // that output back gives an empty list again.
            if (InitCommands.Count != 0)
            {
                writer.WriteStartElement(@"InitCmds");
                foreach (var x in InitCommands)
                    x.WriteXml(writer);
                writer.WriteEndElement();
            }
            if (Profile != null)
                Profile.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}
