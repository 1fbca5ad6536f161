/*
 * Writes the Recv element of a slave mailbox: the start and length every time, then the status-bit
 * address and the poll time only when their Specified flags are set.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal class ReceiveMailbox
    {
        public uint Start { get; set; }

        public uint Length { get; set; }

        public uint StatusBitAddr { get; set; }

        public bool StatusBitAddrSpecified { get; set; }

        public uint PollTime { get; set; }

        public bool PollTimeSpecified { get; set; }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Recv");
            SerializerHelper.WriteElement(writer, "Start", Start);
            SerializerHelper.WriteElement(writer, "Length", Length);
            // Only the flags decide what is written, so a poll time of 0 is still written when
            // PollTimeSpecified is true and is left out otherwise.
            if (StatusBitAddrSpecified)
            {
                SerializerHelper.WriteElement(writer, "StatusBitAddr", StatusBitAddr);
            }

            if (PollTimeSpecified)
            {
                SerializerHelper.WriteElement(writer, "PollTime", PollTime);
            }

            writer.WriteEndElement();
        }
    }
}
