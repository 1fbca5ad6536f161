/*
 * Maps the common child elements of an ENI command to typed properties and back. ReadXml walks the
 * children of the element the reader sits on. It parses integers with the invariant culture, turns
 * the text "1" into true, decodes Data through the BinHex helper and hands a Validate child to its
 * own reader. WriteXml emits only the fields that are set or flagged, in a fixed order. Neither
 * method checks or writes the command's own element name, so the caller must place the reader on
 * that element and must open and close the element around WriteXml.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
namespace BelneVel.Dtms.Common.Xml.Eni
{
    /// <summary>
    /// A field whose type cannot be null has a Specified flag, and WriteXml goes by the flag, not
    /// the value: Cmd set to 0 without CmdSpecifed writes nothing. Reference fields are written
    /// whenever they are not null.
    /// </summary>
    public abstract class CommandBase : IXmlSerializable, IXmlWritable, IXmlReadable   
    {            
        /// <summary>
        /// Holds every Transition child in document order, duplicates included. ReadXml replaces
        /// the list with a fresh one on each read.
        /// </summary>
        public List<string> Transitions { get; set; }
        public bool BeforeSlave { get; set; }
        public bool BeforeSlaveSpecified { get; set; }
        public string Comment { get; set; }
        public string Requires { get; set; }
        public int Cmd { get; set; }
        public bool CmdSpecifed { get; set; }
        public int Adp { get; set; }
        public bool AdpSpecified { get; set; }
        public int Ado { get; set; }
        public bool AdoSpecified { get; set; }
        public int Addr { get; set; }
        public bool AddrSpecified { get; set; }
        public Byte[] Data { get; set; }
        public int DataLength { get; set; }
        public bool DataLengthSpecified { get; set; }
        public int Cnt { get; set; }
        public bool CntSpecified { get; set; }
        public int Retries { get; set; }
        public bool RetriesSpecified { get; set; }
        public Validate Validate { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public virtual void ReadXml(XmlReader reader)
        {
            // Read before the attribute loop, because MoveToAttribute leaves the reader on an
            // attribute node, where IsEmptyElement is false.
            var isEmptyElement = reader.IsEmptyElement;
            this.Transitions = new List<string>();

            //  attributes
            for (var index = reader.AttributeCount - 1; index >= 0; index--)
            {
                reader.MoveToAttribute(index);

                // Namespace declarations and the two xsi schema hints are skipped, and only the
                // literal "xsi" prefix matches them. Any other attribute goes to
                // SerializerHelper.UnexpectedAttribute.
                switch (String.Intern(reader.Name))
                {
                    case "xmlns": break;
                    case "xsi:schemaLocation": break;
                    case "xsi:noNamespaceSchemaLocation": break;
                    default: 
                        if (reader.Prefix == "xmlns")
                            break;

                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }

            // The loop stops at the first end tag it meets directly, so each branch must leave the
            // reader on the last node of its child. ReadString, for one, stops on the child's end
            // tag, and the next Read steps past it.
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
                                case "Transition":
                                    this.Transitions.Add(reader.ReadString());
                                    continue;

                                case "BeforeSlave":
                                    // Only the exact text "1" counts as true.
                                    // "<BeforeSlave>true</BeforeSlave>" yields false with
                                    // BeforeSlaveSpecified set, and WriteXml then writes "0".
                                    this.BeforeSlave = reader.ReadString() == "1";
                                    this.BeforeSlaveSpecified = true;
                                    continue;

                                case "Comment":
                                    this.Comment = reader.ReadString();
                                    continue;

                                case "Requires":
                                    this.Requires = reader.ReadString();
                                    continue;

                                case "Cmd":
                                    // Int32.Parse with the invariant culture takes decimal text
                                    // with an optional sign. "0x10" raises FormatException and a
                                    // value above 2147483647 raises OverflowException, and the
                                    // same holds for each integer element below.
                                    this.Cmd = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                    this.CmdSpecifed = true;
                                    continue;

                                case "Adp":
                                    this.Adp = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                    this.AdpSpecified = true;
                                    continue;

                                case "Ado":
                                    this.Ado = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                    this.AdoSpecified = true;
                                    continue;

                                case "Addr":
                                    this.Addr = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                    this.AddrSpecified = true;
                                    continue;

                                case "Data":
                                    this.Data = SerializerHelper.ReadElementContentAsBinHex(reader);
                                    continue;

                                case "DataLength":
                                    this.DataLength = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                    this.DataLengthSpecified = true;
                                    continue;

                                case "Cnt":
                                    this.Cnt = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                    this.CntSpecified = true;
                                    continue;

                                case "Retries":
                                    this.Retries = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                    this.RetriesSpecified = true;
                                    continue;

                                // A repeated Validate replaces the earlier one, as a repeated
                                // scalar element does. Only Transition collects every occurrence.
                                case "Validate":
                                    this.Validate = new Validate();
                                    this.Validate.ReadXml(reader);
                                    continue;

                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }


                        // Comments and whitespace between children are passed over. Text or any
                        // other node directly inside the command goes to
                        // SerializerHelper.UnexpectedNodeType.
                        case XmlNodeType.Comment: continue;
                        case XmlNodeType.Whitespace: continue;

                        default: SerializerHelper.UnexpectedNodeType(reader); continue;
                    }
                }
            }
        }

        public virtual void WriteXml(XmlWriter writer)
        {
            // Writes no Transition elements if Transitions is null, as on an instance that was never read.
            foreach (var item in this.Transitions ?? new List<string>())
            {
                SerializerHelper.WriteElement(writer, "Transition", item);
            }

            if (this.BeforeSlaveSpecified)
                SerializerHelper.WriteElement(writer, "BeforeSlave", (this.BeforeSlave) ? "1" : "0");

            // Comment is written through the CDATA helper, and ReadString joins CDATA and text
            // when it is read back.
            if (this.Comment != null)
                SerializerHelper.WriteElementCData(writer, "Comment", this.Comment);

            if (this.Requires != null)
                SerializerHelper.WriteElement(writer, "Requires", this.Requires);

            if (this.CmdSpecifed)
                SerializerHelper.WriteElement(writer, "Cmd", this.Cmd);

            if (this.AdpSpecified)
                SerializerHelper.WriteElement(writer, "Adp", this.Adp);

            if (this.AdoSpecified)
                SerializerHelper.WriteElement(writer, "Ado", this.Ado);

            if (this.AddrSpecified)
                SerializerHelper.WriteElement(writer, "Addr", this.Addr);

            // Data has no flag, so it is written whenever the array is not null, an empty array
            // included.
            if (this.Data != null)
                SerializerHelper.WriteElementBinHex(writer, "Data", this.Data);

            if (this.DataLengthSpecified)
                SerializerHelper.WriteElement(writer, "DataLength", this.DataLength);

            if (this.CntSpecified)
                SerializerHelper.WriteElement(writer, "Cnt", this.Cnt);

            if (this.RetriesSpecified)
                SerializerHelper.WriteElement(writer, "Retries", this.Retries);

            // Validate writes its own start and end tags.
            if (this.Validate != null)
                this.Validate.WriteXml(writer);

        }
    }
}
