/*
 * Reads and writes the child elements shared by the Sm0 to Sm15 classes. It keeps one field per
 * child and, for every child except Type and Pdos, a Specified flag that records whether the child
 * was present. ReadXml accepts only namespace-related attributes, then walks the children in any
 * order and returns on the element's own end tag. WriteXml emits the same children in a fixed
 * order, each one only when its flag is set. Subclasses supply the element name and the start and
 * end tags around both calls.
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
    /// Each int field is paired with a bool Specified flag, since an int cannot be null. WriteXml
    /// tests the flag, not the value: a field set to 0 without its flag is dropped on write, and
    /// one with its flag set writes 0.
    /// </summary>
    public abstract class ASm : IXmlSerializable, IXmlReadable, IXmlWritable
    {
        /// <remarks/>
        public string Type { get; set; }

        /// <remarks/>
        public int MinSize { get; set; }

        /// <remarks/>
        public bool MinSizeSpecified { get; set; }

        /// <remarks/>
        public int MaxSize { get; set; }

        /// <remarks/>
        public bool MaxSizeSpecified { get; set; }

        /// <remarks/>
        public int DefaultSize { get; set; }

        /// <remarks/>
        public bool DefaultSizeSpecified { get; set; }

        /// <remarks/>
        public int StartAddress { get; set; }

        /// <remarks/>
        public bool StartAddressSpecified { get; set; }

        /// <remarks/>
        public int ControlByte { get; set; }

        /// <remarks/>
        public bool ControlByteSpecified { get; set; }

        /// <remarks/>
        public bool Enable { get; set; }

        /// <remarks/>
        public bool EnableSpecified { get; set; }

        /// <remarks/>
        public bool Virtual { get; set; }

        /// <remarks/>
        public bool VirtualSpecified { get; set; }

        /// <remarks/>
        public int Watchdog { get; set; }

        /// <remarks/>
        public bool WatchdogSpecified { get; set; }

        /// <remarks/>
        public List<int> Pdos { get; set; }
        #region IXmlSerializable Members
        public XmlSchema GetSchema() { return null; }

        /// <remarks/>
        public virtual void ReadXml(System.Xml.XmlReader reader)
        {
            // Captured before the attribute loop because after MoveToAttribute the reader sits on
            // an attribute, and IsEmptyElement no longer describes the element. For an empty
            // element such as <Sm0/>, this value is what keeps the child loop from reading past
            // it.
            bool isEmptyElement = reader.IsEmptyElement;
            // A fresh list is made on each read, so Pdo values from an earlier read are dropped.
            // The Specified flags are only ever set to true here and keep their old state when a
            // child is absent.
            Pdos = new List<int>();

            // read the attributes
            for (int attribCount = reader.AttributeCount - 1; attribCount >= 0; attribCount--)
            {
                reader.MoveToAttribute(attribCount);
                // Name is the qualified name, so the matches below compare prefix and local name
                // together exactly as written, e.g. xsi:schemaLocation.
                string attrName = String.Intern(reader.Name);

                if (attrName == "xmlns" || attrName == ("xsi:schemaLocation") || attrName == ("xsi:noNamespaceSchemaLocation"))
                    continue;

                if (reader.Prefix == "xmlns")
                    continue;

                // Every other attribute is reported, since these elements carry their data only as
                // child elements.
                SerializerHelper.UnexpectedAttribute(reader);
            }
            if (!isEmptyElement)
            {
                // After ReadString the reader sits on the child's end tag, so this Read steps past
                // it. As a result the EndElement case only sees this element's own end tag.
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            {
                                string elemName = reader.LocalName;
                                switch (elemName)
                                {
                                    case "Type":
                                    {
                                        // ReadString joins the child's text and CDATA. An empty
                                        // <Type/> gives an empty string rather than null, which
                                        // WriteXml then writes back.
                                        Type = reader.ReadString();
                                        continue;
                                    }
                                    case "MinSize":
                                        {
                                        // Int32.Parse with the invariant culture accepts values
                                        // such as 256 or -1, with optional surrounding whitespace.
                                        // Empty text, hex such as 0x100, or a value outside the
                                        // int range throws instead of setting the field.
                                        MinSize = Int32.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                        MinSizeSpecified = true;
                                        continue;
                                    }
                                    case "MaxSize":
                                        {
                                        MaxSize = Int32.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                        MaxSizeSpecified = true;
                                        continue;
                                    }
                                    case "DefaultSize":
                                        {
                                        DefaultSize = Int32.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                        DefaultSizeSpecified = true;
                                        continue;
                                    }
                                    case "StartAddress":
                                        {
                                        StartAddress = Int32.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                        StartAddressSpecified = true;
                                        continue;
                                    }
                                    case "ControlByte":
                                        {
                                        ControlByte = Int32.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                        ControlByteSpecified = true;
                                        continue;
                                    }
                                    case "Enable":
                                        {
                                        // Only the exact text 1 yields true; 0, true or any other
                                        // text yields false. The flag is marked present either
                                        // way, so <Enable>true</Enable> is written back as 0.
                                        Enable = reader.ReadString() == "1";
                                        EnableSpecified = true;
                                        continue;
                                    }
                                    case "Virtual":
                                        {
                                        Virtual = reader.ReadString() == "1";
                                        VirtualSpecified = true;
                                        continue;
                                    }
                                    case "Watchdog":
                                        {
                                        Watchdog = Int32.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                        WatchdogSpecified = true;
                                        continue;
                                    }
                                    case "Pdo":
                                    {
                                        // Repeated Pdo children are appended in document order, so
                                        // <Pdo>2</Pdo><Pdo>5</Pdo> gives [2, 5]. There is no
                                        // Specified flag; an empty list means none.
                                        Pdos.Add(Int32.Parse(reader.ReadString(), CultureInfo.InvariantCulture));
                                        continue;
                                    }
                                    default:

                                        SerializerHelper.UnexpectedElement(reader);
                                        continue;
                                }
                                // break not needed as all cases either continue, or error out.
                            }

                        case System.Xml.XmlNodeType.EndElement:
                            // Reached for this element's own end tag, since each known child's end
                            // tag is stepped past by Read. The reader is left on that tag for the
                            // caller.
                            return;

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
        public virtual void WriteXml(XmlWriter writer)
        {
            // Children are written in this fixed order whatever order they were read in. The
            // caller must already have opened the element, since this method writes content only.
            if (Type != null)
                SerializerHelper.WriteElement(writer, "Type", Type);
            if(MinSizeSpecified)
                SerializerHelper.WriteElement(writer, "MinSize", MinSize);
            if(MaxSizeSpecified)
                SerializerHelper.WriteElement(writer, "MaxSize", MaxSize);
            if(DefaultSizeSpecified)
                SerializerHelper.WriteElement(writer, "DefaultSize", DefaultSize);
            if(StartAddressSpecified)
                SerializerHelper.WriteElement(writer, "StartAddress", StartAddress);
            if(ControlByteSpecified)
                SerializerHelper.WriteElement(writer, "ControlByte", ControlByte);
            if(EnableSpecified)
                SerializerHelper.WriteElement(writer, "Enable", Enable ? "1" : "0");
            if(VirtualSpecified)
                SerializerHelper.WriteElement(writer, "Virtual", Virtual ? "1" : "0");
            if(WatchdogSpecified)
                SerializerHelper.WriteElement(writer, "Watchdog", Watchdog);
            // Unlike the other fields, Pdos has no null test, so it must hold a list before
            // writing. ReadXml always assigns one.
            foreach(var pdo in Pdos)
                SerializerHelper.WriteElement(writer, "Pdo", pdo);
        }
        #endregion
    }
}
