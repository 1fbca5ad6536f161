/*
 * Describes one slave and writes it as a Slave element: its Info block first, then the optional
 * process data, mailbox, init commands, previous port, hot-connect and distributed-clock blocks,
 * in that order. Only SlaveInformation is written without a null check, so it must be set; the
 * other object blocks are skipped when null.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal class EtherCatSlave : IXmlWritable
    {
        public SlaveInformation SlaveInformation { get; set; }

        public SlaveProcessData ProcessData { get; set; }

        public SlaveMailbox Mailbox { get; set; }

        public InitCommand[] InitCommands { get; set; }

        public SlavePreviousPort PreviousPort { get; set; }

        public HotConnect HotConnect { get; set; }

        public SlaveDistributedClock DistributedClock { get; set; }

        /// <summary>
        /// Returns the slave's name for display; this fails when SlaveInformation is null.
        /// </summary>
        public override string ToString()
        {
            return this.SlaveInformation.Name;
        }
        
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Slave");
            SlaveInformation.WriteXml(writer);

            if (ProcessData != null)
            {
                ProcessData.WriteXml(writer);
            }

            if (Mailbox != null)
            {
                Mailbox.WriteXml(writer);
            }

            SerializerHelper.WriteArray(writer, "InitCmds", InitCommands);
            if (PreviousPort != null)
            {
                PreviousPort.WriteXml(writer);
            }
            if (HotConnect != null)
            {
                HotConnect.WriteXml(writer);
            }

            if (DistributedClock != null)
            {
                DistributedClock.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
