/*
 * Writes the slave-side EoE element, whose init commands go to SerializerHelper.WriteArray
 * together with the InitCmds wrapper name.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal class EoE
    {
        public EoEInitCommand[] InitCommands { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("EoE");
            SerializerHelper.WriteArray(writer, "InitCmds", InitCommands);
            writer.WriteEndElement();
        }
    }
}
