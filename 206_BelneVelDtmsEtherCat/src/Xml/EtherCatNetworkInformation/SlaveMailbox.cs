/*
 * Writes a slave's Mailbox element: an optional DataLinkLayer attribute, the send and receive
 * areas, an optional bootstrap block, one Protocol element per protocol, and then the CoE, EoE and
 * AoE blocks when each is set.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal class SlaveMailbox
    {
        public bool DataLinkLayer { get; set; }

        public bool DataLinkLayerSpecified { get; set; }

        public SendMailbox Send { get; set; }

        public ReceiveMailbox Receive { get; set; }

        public BootStrap BootStrap { get; set; }

        public MailboxProtocol[] Protocol { get; set; }

        public CoE CoE { get; set; }

        public EoE EoE { get; set; }

        public AoE AoE { get; set; }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Mailbox");
            // The attribute has to come before every child element, so it is written right after
            // the start tag, and only when its flag is set.
            if (DataLinkLayerSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "DataLinkLayer", DataLinkLayer);
            }
            // Send, Receive and Protocol are used without null checks, so all three must be set
            // before writing.
            Send.WriteXml("Send", writer);
            Receive.WriteXml(writer);
            if (this.BootStrap != null)
            {
                this.BootStrap.WriteXml(writer);
            }
            foreach (MailboxProtocol protocol in Protocol)
            {
                SerializerHelper.WriteElement(writer, "Protocol", protocol.ToXmlString());
            }

            if (this.CoE != null)
            {
                this.CoE.WriteXml(writer);
            }

            if (this.EoE != null)
            {
                this.EoE.WriteXml(writer);
            }

            if (this.AoE != null)
            {
                this.AoE.WriteXml(writer);
            }

            writer.WriteEndElement();
        }
    }
}
