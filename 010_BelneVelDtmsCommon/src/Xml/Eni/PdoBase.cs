/*
 * Shared reading and writing for the RxPdo and TxPdo elements: ten attributes, each stored with a
 * Specified flag, plus the children Index, repeated Name, Exclude and Entry. ReadXml resets the
 * three lists and takes the attributes in any order. It then delegates each Entry child to a new
 * Entry object, which consumes it up to its end tag. WriteXml emits attributes before children, so
 * it must run right after the subclass opens the element. It writes no tags of its own except
 * through each Entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.Eni
{
    /// <summary>
    /// Boolean attributes use 1 for true. Numeric ones are stored in ints with a Specified flag, so
    /// a present 0 and an absent attribute stay distinct on write.
    /// </summary>
    public abstract class PdoBase : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        /// <remarks/>
        public bool Fixed { get; set; }

        /// <remarks/>
        public bool FixedSpecified { get; set; }

        /// <remarks/>
        public bool Mandatory { get; set; }

        /// <remarks/>
        public bool MandatorySpecified { get; set; }

        /// <remarks/>
        public bool Virtual { get; set; }

        /// <remarks/>
        public bool VirtualSpecified { get; set; }

        /// <remarks/>
        public int Sm { get; set; }

        /// <remarks/>
        public bool SmSpecified { get; set; }

        /// <remarks/>
        public int Su { get; set; }

        /// <remarks/>
        public bool SuSpecified { get; set; }

        /// <remarks/>
        public int PdoOrder { get; set; }

        /// <remarks/>
        public bool PdoOrderSpecified { get; set; }

        /// <remarks/>
        public int OsFac { get; set; }

        /// <remarks/>
        public bool OsFacSpecified { get; set; }

        /// <remarks/>
        public int OsMin { get; set; }

        /// <remarks/>
        public bool OsMinSpecified { get; set; }

        /// <remarks/>
        public int OsMax { get; set; }

        /// <remarks/>
        public bool OsMaxSpecified { get; set; }

        /// <remarks/>
        public int OsIndexInc { get; set; }

        /// <remarks/>
        public bool OsIndexIncSpecified { get; set; }

        /// <remarks/>
        public string Index { get; set; }

        /// <remarks/>
        public List<string> Names { get; set; }

        /// <remarks/>
        public List<string> Excludes { get; set; }

        /// <remarks/>
        public List<Entry> Entries { get; set; }

        #region IXmlSerializable Members
        public XmlSchema GetSchema() { return null; }

        /// <remarks/>
        public virtual void ReadXml(XmlReader reader)
        {
            // Taken before moving onto attributes, after which the reader no longer reports on the
            // element. It decides whether the child loop runs at all.
            bool isEmptyElement = reader.IsEmptyElement;
            // All three lists are replaced on each read, while the ten Specified flags are only
            // ever set, never cleared.
            Names = new List<string>();
            Excludes = new List<string>();
            Entries = new List<Entry>();
            // read the attributes
            for (int attribCount = reader.AttributeCount - 1; attribCount >= 0; attribCount--)
            {
                reader.MoveToAttribute(attribCount);
                string attrName = String.Intern(reader.Name);

                switch (attrName)
                {
                    case "xmlns":
                        continue;
                    case "xsi:schemaLocation":
                        continue;
                    case "xsi:noNamespaceSchemaLocation":
                        continue;
                    case "Fixed":
                        // Only the exact value 1 is true. Fixed="true" reads as false yet is
                        // marked present, and is written back as 0.
                        Fixed = reader.ReadContentAsString() == "1";
                        FixedSpecified = true;
                        continue;
                    case "Mandatory":
                        Mandatory = reader.ReadContentAsString() == "1";
                        MandatorySpecified = true;
                        continue;
                    case "Virtual":
                        Virtual = reader.ReadContentAsString() == "1";
                        VirtualSpecified = true;
                        continue;
                    case "Sm":
                        // Numeric attributes are parsed as invariant-culture ints, e.g. Sm="2"
                        // gives Sm 2 and SmSpecified true. An empty or non-numeric value makes
                        // Int32.Parse throw.
                        Sm = Int32.Parse(reader.ReadContentAsString(), CultureInfo.InvariantCulture);
                        SmSpecified = true;
                        continue;
                    case "Su":
                        Su = Int32.Parse(reader.ReadContentAsString(), CultureInfo.InvariantCulture);
                        SuSpecified = true;
                        continue;
                    case "PdoOrder":
                        PdoOrder = Int32.Parse(reader.ReadContentAsString(), CultureInfo.InvariantCulture);
                        PdoOrderSpecified = true;
                        continue;
                    // The XML names use OS in capitals while the properties use Os. WriteXml
                    // writes the same capitalised names, so a round trip keeps them.
                    case "OSFac":
                        OsFac = Int32.Parse(reader.ReadContentAsString(), CultureInfo.InvariantCulture);
                        OsFacSpecified = true;
                        continue;
                    case "OSMin":
                        OsMin = Int32.Parse(reader.ReadContentAsString(), CultureInfo.InvariantCulture);
                        OsMinSpecified = true;
                        continue;
                    case "OSMax":
                        OsMax = Int32.Parse(reader.ReadContentAsString(), CultureInfo.InvariantCulture);
                        OsMaxSpecified = true;
                        continue;
                    case "OSIndexInc":
                        OsIndexInc = Int32.Parse(reader.ReadContentAsString(), CultureInfo.InvariantCulture);
                        OsIndexIncSpecified = true;
                        continue;
                }

                // Prefixed namespace declarations fall through the switch and are skipped; any
                // other unlisted attribute is reported.
                if (reader.Prefix == "xmlns")
                    continue;

                SerializerHelper.UnexpectedAttribute(reader);
            }
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "Index":
                                {
                                    Index = reader.ReadString();
                                    continue;
                                }
                                case "Name":
                                    {
                                    // Name and Exclude may repeat, and each adds one string in
                                    // document order.
                                    Names.Add(reader.ReadString());
                                    continue;
                                }
                                case "Exclude":
                                    {
                                    Excludes.Add(reader.ReadString());
                                    continue;
                                }
                                case "Entry":
                                    {
                                    // The reader is still on the <Entry> start tag, which
                                    // Entry.ReadXml needs. It returns on </Entry>, and the next
                                    // Read here moves past it, so Entry's end tag never reaches
                                    // the EndElement case below.
                                    var o = new Entry();
                                    o.ReadXml(reader);
                                    Entries.Add(o);
                                    continue;
                                }
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }
                            // break not needed as all cases either continue, or error out.

                        case System.Xml.XmlNodeType.EndElement:
                            // Only this PDO's own end tag arrives here, and the reader stays on it
                            // for the caller.
                            return;

                        // Comments and whitespace between children are skipped. Text placed
                        // directly in the element goes to the default case.
                        case System.Xml.XmlNodeType.Comment:
                            continue;

                        case System.Xml.XmlNodeType.Whitespace:
                            continue;

                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
        }

        /// <remarks/>
        public virtual void WriteXml(System.Xml.XmlWriter writer)
        {
            // Attributes come first because XmlWriter accepts them only before any child content.
            // The subclass must therefore call this directly after WriteStartElement.
            if (FixedSpecified) {
                writer.WriteStartAttribute("Fixed");
                // Flags are written as 1 or 0, which ReadXml reads back unchanged.
                writer.WriteValue(Fixed ? "1" : "0");
                writer.WriteEndAttribute();
            }
            if (MandatorySpecified) {
                writer.WriteStartAttribute("Mandatory");
                writer.WriteValue(Mandatory ? "1" : "0");
                writer.WriteEndAttribute();
            }
            if (VirtualSpecified) {
                writer.WriteStartAttribute("Virtual");
                writer.WriteValue(Virtual ? "1" : "0");
                writer.WriteEndAttribute();
            }
            if (SmSpecified) {
                writer.WriteStartAttribute("Sm");
                // WriteValue(int) formats the number culture-independently, matching the invariant
                // parse in ReadXml.
                writer.WriteValue(Sm);
                writer.WriteEndAttribute();
            }
            if (SuSpecified) {
                writer.WriteStartAttribute("Su");
                writer.WriteValue(Su);
                writer.WriteEndAttribute();
            }
            if (PdoOrderSpecified) {
                writer.WriteStartAttribute("PdoOrder");
                writer.WriteValue(PdoOrder);
                writer.WriteEndAttribute();
            }
            if (OsFacSpecified) {
                writer.WriteStartAttribute("OSFac");
                writer.WriteValue(OsFac);
                writer.WriteEndAttribute();
            }
            if (OsMinSpecified) {
                writer.WriteStartAttribute("OSMin");
                writer.WriteValue(OsMin);
                writer.WriteEndAttribute();
            }
            if (OsMaxSpecified) {
                writer.WriteStartAttribute("OSMax");
                writer.WriteValue(OsMax);
                writer.WriteEndAttribute();
            }
            if (OsIndexIncSpecified) {
                writer.WriteStartAttribute("OSIndexInc");
                writer.WriteValue(OsIndexInc);
                writer.WriteEndAttribute();
            }
            // Children follow in the fixed order Index, Name, Exclude, Entry, whatever order they
            // were read in.
            if (Index != null)
                SerializerHelper.WriteElement(writer, "Index", Index);
            
            // A null list, as on an instance that was built in code and never read, writes nothing.
            if (Names != null)
                foreach(var n in Names)
                    SerializerHelper.WriteElement(writer, "Name", n);

            if (Excludes != null)
                foreach (var e in Excludes)
                    SerializerHelper.WriteElement(writer, "Exclude", e);
            
            // Each Entry writes its own start and end tags, unlike the fields above, which go
            // through SerializerHelper.
            if (Entries != null)
                foreach(var e in Entries)
                    e.WriteXml(writer);
        }
        #endregion
    }
}
