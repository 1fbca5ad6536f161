/*
 * Writes a "BootStrap" element containing the Send and Receive mailboxes, each through
 * SendMailbox.WriteXml with its own element name.
 */
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{

    internal class BootStrap
    {

        public SendMailbox Send
        {
            get;
            set;
        }

        public SendMailbox Receive
        {
            get;
            set;
        }



        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("BootStrap");

            // Send and Receive must both be set, since each is dereferenced.
            this.Send.WriteXml("Send", writer);
            this.Receive.WriteXml("Recv", writer);

            writer.WriteEndElement();
        }
    }

}
