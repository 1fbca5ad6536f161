/*
 * Writes the master's MailboxStates element with a start address followed by a count; both are
 * always written, and Master includes the element only when this object is set.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal class MailboxStates
    {
        #region properties

        public uint StartAddr { get; set; }

        public uint Count { get; set; }

        #endregion properties

        #region Methods

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("MailboxStates");
            SerializerHelper.WriteElement(writer, "StartAddr", this.StartAddr);
            SerializerHelper.WriteElement(writer, "Count", this.Count);
            writer.WriteEndElement();
        }

        #endregion Methods
    }
}
