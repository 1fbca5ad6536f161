/*
 * Models one initialization command and converts it between XML and objects in both directions.
 * ReadXml starts on the command's start tag, rejects attributes other than namespace declarations,
 * clears the optional state, then walks the children up to the matching end tag and fills in
 * properties and Specified flags. WriteXml emits the same elements in a fixed order under a
 * caller-chosen name and writes each optional value only when its flag is set, while Cmd, Ado and
 * Retries, which ReadXml requires, are always written.
 */
using BelneVel.Dtms.Common;
using BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation;
using System.Collections.Generic;
using System.Xml;
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal class InitCommand : IXmlReadable, IXmlWritable
    {
        /// <summary>
        /// After ReadXml this is always an array, empty when the element held no Transition
        /// children.
        /// </summary>
        public Transition[] Transition { get; set; }

        public ushort BeforeSlave { get; set; }

        /// <summary>
        /// Set by ReadXml when BeforeSlave was present; WriteXml writes BeforeSlave only while this
        /// flag is true, so a zero BeforeSlave with the flag set is still written.
        /// </summary>
        public bool BeforeSlaveSpecified { get; set; }

        public string Comment { get; set; }

        public Prerequisites TransitionPrerequisites { get; set; }

        public bool TransitionPrerequisitesSpecified { get; set; }

        public byte Command { get; set; }

        public ushort PhysicalAddress { get; set; }

        public bool PhysicalAddressSpecified { get; set; }

        public ushort MemoryOffset { get; set; }

        public byte[] Data { get; set; }

        public ushort DataLength { get; set; }

        public bool DataLengthSpecified { get; set; }

        public ushort Count { get; set; }

        public bool CountSpecified { get; set; }

        public ushort Retries { get; set; }

        public Validate Validate { get; set; }

        #region IXmlReadable

        public void ReadXml(XmlReader reader)
        {
            // Expects the reader on the command's start element. IsEmptyElement is captured before
            // moving to the attributes, because it only describes the element while the reader
            // sits on it; for <InitCmd/> the child loop is skipped, the required-element checks
            // report Cmd, Ado and Retries as missing, and Transition becomes an empty array.
            bool isEmpty = reader.IsEmptyElement;
            // Namespace declarations such as xmlns or xmlns:p are skipped, and any other attribute
            // goes to UnexpectedAttribute.
            for (int i = reader.AttributeCount - 1; i >= 0; --i)
            {
                reader.MoveToAttribute(i);
                if (reader.Name == "xmlns" || reader.Prefix == "xmlns")
                {
                    // Ignore this attribute
                }
                else
                {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            // Clears the Specified flags and the Data, Validate and Comment references, so a
            // reused instance keeps none of them from an earlier read; the local flags for Cmd,
            // Ado and Retries record the elements that must appear.
            List<Transition> listTransition = new List<Transition>();
            this.BeforeSlaveSpecified = false;
            this.TransitionPrerequisitesSpecified = false;
            bool flagCommand = false;
            this.PhysicalAddressSpecified = false;
            bool flagMemoryOffset = false;
            this.Data = null;
            this.DataLengthSpecified = false;
            this.CountSpecified = false;
            bool flagRetries = false;
            this.Validate = null;
            this.Comment = null;
            if (!isEmpty)
            {
                // When positioned is true, the reader already stands on the next unread node, so
                // Read is skipped for one pass; otherwise each pass advances with Read.
                bool positioned = false;
                while (positioned || reader.Read())
                {
                    positioned = false;
                    XmlNodeType nodeType = reader.NodeType;
                    // The code relies on each case below consuming its whole child element, so the
                    // first end tag reached here is the command's own, and it ends the loop.
                    if (nodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    if (nodeType == XmlNodeType.Element)
                    {
                        string localName = reader.LocalName;
                        switch (localName)
                        {
                            case "Transition":
                                listTransition.Add(EnumHelper.ParseTransition(reader.ReadElementContentAsString()));
                                // ReadElementContentAsString already moves past the element, so
                                // the loop continues without calling Read again.
                                positioned = true;
                                continue;
                            case "BeforeSlave":
                                // SerializerHelper's readers stop on the end tag, which the loop's
                                // Read steps past.
                                this.BeforeSlave = SerializerHelper.ReadElementContentAsUShort(reader);
                                this.BeforeSlaveSpecified = true;
                                continue;
                            // ReadString leaves the reader on the Comment end tag, and the loop's
                            // next Read steps past it, so positioned stays false.
                            case "Comment":
                                this.Comment = reader.ReadString();
                                continue;
                            case "Requires":
                                this.TransitionPrerequisites = EnumHelper.ParsePreqrequisites(reader.ReadElementContentAsString());
                                this.TransitionPrerequisitesSpecified = true;
                                positioned = true;
                                continue;
                            case "Cmd":
                                this.Command = SerializerHelper.ReadElementContentAsByte(reader);
                                flagCommand = true;
                                continue;
                            // Adp and Ado use the EtherCAT-specific reader, which this loop treats
                            // like ReadElementContentAsString: setting positioned keeps the node
                            // after the element from being skipped.
                            case "Adp":
                                this.PhysicalAddress = EtherCatSerializerHelper.ReadElementContentAsEtherCatUShort(reader);
                                this.PhysicalAddressSpecified = true;
                                positioned = true;
                                continue;
                            case "Ado":
                                this.MemoryOffset = EtherCatSerializerHelper.ReadElementContentAsEtherCatUShort(reader);
                                flagMemoryOffset = true;
                                positioned = true;
                                continue;
                            case "Data":
                                this.Data = SerializerHelper.ReadElementContentAsBinHex(reader);
                                continue;
                            case "DataLength":
                                this.DataLength = SerializerHelper.ReadElementContentAsUShort(reader);
                                this.DataLengthSpecified = true;
                                continue;
                            case "Cnt":
                                this.Count = SerializerHelper.ReadElementContentAsUShort(reader);
                                this.CountSpecified = true;
                                continue;
                            case "Retries":
                                this.Retries = SerializerHelper.ReadElementContentAsUShort(reader);
                                flagRetries = true;
                                continue;
                            case "Validate":
                                this.Validate = new Validate();
                                this.Validate.ReadXml(reader);
                                continue;
                        }
                        SerializerHelper.UnexpectedElement(reader);
                        continue;
                    }
                    // Comments and whitespace between children are ignored; any other node type at
                    // this level, such as text, goes to UnexpectedNodeType.
                    if (nodeType != XmlNodeType.Comment
                        && nodeType != XmlNodeType.Whitespace)
                    {
                        SerializerHelper.UnexpectedNodeType(reader);
                    }
                }
            }
            // Cmd, Ado and Retries must each appear; a missing one is reported through
            // ExpectElement only after the whole element has been read.
            if (!flagCommand)
            {
                SerializerHelper.ExpectElement("Cmd");
            }
            if (!flagMemoryOffset)
            {
                SerializerHelper.ExpectElement("Ado");
            }
            if (!flagRetries)
            {
                SerializerHelper.ExpectElement("Retries");
            }
            this.Transition = listTransition.ToArray();
        }
        #endregion IXmlReadable

        #region IXmlWritable

        public void WriteXml(XmlWriter writer)
        {
            WriteXml("InitCmd", writer);
        }

        /// <summary>
        /// Children are written in one fixed order, although ReadXml accepts them in any order;
        /// HotConnect calls this overload to write the same content under IdentifyCmd.
        /// </summary>
        public void WriteXml(string elementName, XmlWriter writer)
        {
            writer.WriteStartElement(elementName);

            if (Transition != null)
            {
                foreach (var transition in Transition)
                {
                    SerializerHelper.WriteElement(writer, "Transition", transition.ToXmlString());
                }
            }

            if (BeforeSlaveSpecified)
            {
                SerializerHelper.WriteElement(writer, "BeforeSlave", BeforeSlave);
            }

            // Comment, Cmd, Ado, Data and Retries are written on every call; each of the other
            // values depends on its flag or on a null check.
            SerializerHelper.WriteElementCData(writer, "Comment", Comment);
            if (TransitionPrerequisitesSpecified)
            {
                SerializerHelper.WriteElement(writer, "Requires", TransitionPrerequisites.ToXmlString());
            }

            SerializerHelper.WriteElement(writer, "Cmd", Command);

            if (PhysicalAddressSpecified)
            {
                SerializerHelper.WriteElement(writer, "Adp", PhysicalAddress);
            }

            SerializerHelper.WriteElement(writer, "Ado", MemoryOffset);
            SerializerHelper.WriteElementBinHex(writer, "Data", this.Data);
            if (DataLengthSpecified)
            {
                SerializerHelper.WriteElement(writer, "DataLength", DataLength);
            }

            if (CountSpecified)
            {
                SerializerHelper.WriteElement(writer, "Cnt", Count);
            }

            SerializerHelper.WriteElement(writer, "Retries", Retries);

            if (this.Validate != null)
            {
                this.Validate.WriteXml(writer);
            }

            writer.WriteEndElement();
        }
        #endregion IXmlWritable
    }
}
