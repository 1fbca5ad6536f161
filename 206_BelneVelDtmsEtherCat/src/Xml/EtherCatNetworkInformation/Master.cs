/*
 * Writes the Master element: the Info block from MasterInformation, which must be set, then the
 * optional mailbox-states and EoE blocks, and last the master's init commands inside an InitCmds
 * wrapper.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal class Master
    {
        public MasterInformation MasterInformation { get; set; }


        public MailboxStates MailboxStates { set; get; }

        public InitCommand[] InitCommands { get; set; }

        public MasterEoE EoE { get; set; }
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Master");
            MasterInformation.WriteXml(writer);

            if (this.MailboxStates != null)
            {
                this.MailboxStates.WriteXml(writer);
            }

            if (this.EoE != null)
            {
                this.EoE.WriteXml(writer);
            }

            SerializerHelper.WriteArray(writer, "InitCmds", this.InitCommands);
            writer.WriteEndElement();
        }
    }
}
