/*
 * Maps a Mailbox element to a DataLinkLayer flag, the Send, Recv and BootStrap settings, a list of
 * Protocol strings and one object per protocol section. ReadXml reads the DataLinkLayer attribute
 * first. Each section child is then handed to a new object of its type, which reads its own
 * element, and Protocol texts are collected in order. WriteXml writes the attribute before any
 * child, as XmlWriter accepts attributes only before element content, then writes the sections
 * that are present in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
namespace BelneVel.Dtms.Common.Xml.Eni
{
    public class Mailbox : IXmlSerializable, IXmlWritable, IXmlReadable   
    {            
        public bool DataLinkLayer { get; set; }
        public bool DataLinkLayerSpecified { get; set; }
        public MailboxSend Send { get; set; }
        public MailboxRecv Recv { get; set; }
        public BootStrap BootStrap { get; set; }
        public List<string> Protocols { get; set; }
        public CoE CoE { get; set; }
        public SoE SoE { get; set; }
        public AoE AoE { get; set; }
        public EoE EoE { get; set; }
        public FoE FoE { get; set; }
        public VoE VoE { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Mailbox");
            // Read before the attribute loop, which moves the reader onto attribute nodes where
            // IsEmptyElement is false.
            var isEmptyElement = reader.IsEmptyElement;
            // Replaced on every read, so an empty Mailbox element leaves the list empty rather
            // than null.
            this.Protocols = new List<string>();

            //  attributes
            for (var index = reader.AttributeCount - 1; index >= 0; index--)
            {
                reader.MoveToAttribute(index);

                switch (String.Intern(reader.Name))
                {
                    case "xmlns": break;
                    case "xsi:schemaLocation": break;
                    case "xsi:noNamespaceSchemaLocation": break;

                    // On an attribute node, ReadContentAsString returns the attribute's value.
                    // Only the exact text "1" gives true: DataLinkLayer="true" yields false with
                    // the flag set, and WriteXml then writes "0".
                    case "DataLinkLayer":
                        this.DataLinkLayer = reader.ReadContentAsString() == "1";
                        this.DataLinkLayerSpecified = true;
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
                // The loop ends at the first end tag it sees directly. Each nested ReadXml and
                // each ReadString must leave the reader on the last node of its child so the next
                // Read steps past it. That leaves Mailbox's own closing tag as the only one that
                // breaks the loop.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;

                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:

                            switch (reader.LocalName)
                            {
                                // A repeated Send, or any other repeated section, builds a new
                                // object and replaces the earlier one. Protocol is the only child
                                // collected in a list.
                                case "Send":
                                    this.Send = new MailboxSend();
                                    this.Send.ReadXml(reader);
                                    continue;

                                case "Recv":
                                    this.Recv = new MailboxRecv();
                                    this.Recv.ReadXml(reader);
                                    continue;

                                case "BootStrap":
                                    this.BootStrap = new BootStrap();
                                    this.BootStrap.ReadXml(reader);
                                    continue;

                                case "Protocol":
                                    this.Protocols.Add(reader.ReadString());
                                    continue;

                                case "CoE":
                                    this.CoE = new CoE();
                                    this.CoE.ReadXml(reader);
                                    continue;

                                case "SoE":
                                    this.SoE = new SoE();
                                    this.SoE.ReadXml(reader);
                                    continue;

                                case "AoE":
                                    this.AoE = new AoE();
                                    this.AoE.ReadXml(reader);
                                    continue;

                                case "EoE":
                                    this.EoE = new EoE();
                                    this.EoE.ReadXml(reader);
                                    continue;

                                case "FoE":
                                    this.FoE = new FoE();
                                    this.FoE.ReadXml(reader);
                                    continue;

                                case "VoE":
                                    this.VoE = new VoE();
                                    this.VoE.ReadXml(reader);
                                    continue;

                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }


                        // Comments and whitespace between children are passed over. Text or other
                        // node types directly under Mailbox go to
                        // SerializerHelper.UnexpectedNodeType.
                        case XmlNodeType.Comment: continue;
                        case XmlNodeType.Whitespace: continue;

                        default: SerializerHelper.UnexpectedNodeType(reader); continue;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Mailbox");


            // Written only when flagged, so DataLinkLayer set to true without
            // DataLinkLayerSpecified is lost on write.
            if (this.DataLinkLayerSpecified)
            {
                writer.WriteStartAttribute("DataLinkLayer");
                writer.WriteValue((this.DataLinkLayer) ? "1" : "0");
                writer.WriteEndAttribute();
            }

            // Each section object writes its own start and end tags, so a missing section writes
            // nothing at all.
            if (this.Send != null)
                this.Send.WriteXml(writer);

            if (this.Recv != null)
                this.Recv.WriteXml(writer);

            if (this.BootStrap != null)
                this.BootStrap.WriteXml(writer);

            // A null Protocols list, as on an instance that was built without reading, writes nothing.
            if (this.Protocols != null)
                foreach (var item in this.Protocols)
                {
                    SerializerHelper.WriteElement(writer, "Protocol", item);
                }

            if (this.CoE != null)
                this.CoE.WriteXml(writer);

            if (this.SoE != null)
                this.SoE.WriteXml(writer);

            if (this.AoE != null)
                this.AoE.WriteXml(writer);

            if (this.EoE != null)
                this.EoE.WriteXml(writer);

            if (this.FoE != null)
                this.FoE.WriteXml(writer);

            if (this.VoE != null)
                this.VoE.WriteXml(writer);


            writer.WriteEndElement();
        }
    }
}
