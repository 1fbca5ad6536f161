/*
 * Writes a start offset and a length under the element name the caller passes; SlaveMailbox passes
 * Send. Unlike ReceiveMailbox, both values are 16-bit and neither is optional.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal class SendMailbox
    {
        public ushort Start { get; set; }

        public ushort Length { get; set; }

        internal void WriteXml(string name, XmlWriter writer)
        {
            writer.WriteStartElement(name);
            SerializerHelper.WriteElement(writer, "Start", Start);
            SerializerHelper.WriteElement(writer, "Length", Length);
            writer.WriteEndElement();
        }
    }
}
