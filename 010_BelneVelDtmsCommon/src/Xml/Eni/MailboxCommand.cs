/*
 * Reads and writes an InitCmd element, which holds a Fixed attribute, Transition children kept as
 * a list, and Comment, Timeout, Data and Disabled children. ReadXml checks that the element is
 * named InitCmd, and WriteXml writes InitCmd. Booleans read "1" as true and any other text as
 * false. Each value-typed field is written only when its Specified flag is set.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
namespace BelneVel.Dtms.Common.Xml.Eni
{
    public class MailboxCommand : IXmlSerializable, IXmlWritable, IXmlReadable   
    {            
        public bool Fixed { get; set; }
        public bool FixedSpecified { get; set; }
        public List<string> Transitions { get; set; }
        public string Comment { get; set; }
        public Int32 Timeout { get; set; }
        public bool TimeoutSpecified { get; set; }
        public Byte[] Data { get; set; }
        public bool Disabled { get; set; }
        public bool DisabledSpecified { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "InitCmd");
            // Read before the attribute loop, since the reader is then left on an attribute node,
            // where IsEmptyElement is false.
            var isEmptyElement = reader.IsEmptyElement;
            // A fresh list per read, so Transitions from an earlier read are not kept, and an
            // empty InitCmd leaves the list empty.
            this.Transitions = new List<string>();

            //  attributes
            for (var index = reader.AttributeCount - 1; index >= 0; index--)
            {
                reader.MoveToAttribute(index);

                switch (String.Intern(reader.Name))
                {
                    case "xmlns": break;
                    case "xsi:schemaLocation": break;
                    case "xsi:noNamespaceSchemaLocation": break;

                    case "Fixed":
                        // ReadContentAsString returns the attribute value here. Fixed="true" gives
                        // false with FixedSpecified set, which is written back as "0".
                        this.Fixed = reader.ReadContentAsString() == "1";
                        this.FixedSpecified = true;
                        break;

                    default: 
                        if (reader.Prefix == "xmlns")
                            break;

                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }

            if (!isEmptyElement)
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
                                // Every Transition is appended in document order, duplicates
                                // included. Other children overwrite the earlier value when
                                // repeated.
                                case "Transition":
                                    this.Transitions.Add(reader.ReadString());
                                    continue;

                                case "Comment":
                                    this.Comment = reader.ReadString();
                                    continue;

                                case "Timeout":
                                    // Parsed as a decimal Int32 with the invariant culture. Text
                                    // such as "1e3", or a value past 2147483647, raises an
                                    // exception from Int32.Parse.
                                    this.Timeout = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                    this.TimeoutSpecified = true;
                                    continue;

                                case "Data":
                                    this.Data = SerializerHelper.ReadElementContentAsBinHex(reader);
                                    continue;

                                case "Disabled":
                                    // Same "1" rule as Fixed, but read from element text rather
                                    // than from an attribute.
                                    this.Disabled = reader.ReadString() == "1";
                                    this.DisabledSpecified = true;
                                    continue;

                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }


                        case XmlNodeType.Comment: continue;
                        case XmlNodeType.Whitespace: continue;

                        default: SerializerHelper.UnexpectedNodeType(reader); continue;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("InitCmd");


            // Fixed is written before any child, since XmlWriter accepts attributes only before
            // element content.
            if (this.FixedSpecified)
            {
                writer.WriteStartAttribute("Fixed");
                writer.WriteValue((this.Fixed) ? "1" : "0");
                writer.WriteEndAttribute();
            }

            // A null Transitions list, as on an instance that was built in code and never read,
            // writes nothing.
            if (this.Transitions != null)
                foreach (var item in this.Transitions)
                {
                    SerializerHelper.WriteElement(writer, "Transition", item);
                }

            if (this.Comment != null)
                SerializerHelper.WriteElementCData(writer, "Comment", this.Comment);

            if (this.TimeoutSpecified)
                SerializerHelper.WriteElement(writer, "Timeout", this.Timeout);

            // Data has no Specified flag, so it is written whenever it is not null, an empty array
            // included.
            if (this.Data != null)
                SerializerHelper.WriteElementBinHex(writer, "Data", this.Data);

            if (this.DisabledSpecified)
                SerializerHelper.WriteElement(writer, "Disabled", (this.Disabled) ? "1" : "0");


            writer.WriteEndElement();
        }
    }
}
