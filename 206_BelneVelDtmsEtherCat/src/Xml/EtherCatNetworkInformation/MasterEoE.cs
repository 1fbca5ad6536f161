/*
 * Writes the master-side EoE element with its three limits, MaxPorts, MaxFrames and MaxMACs, in
 * that order; all three are written every time, even when left at 0.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal class MasterEoE
    {
        public int MaxPorts { get; set; }

        public int MaxFrames { get; set; }

        public int MaxMACs { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("EoE");
            SerializerHelper.WriteElement(writer, "MaxPorts", this.MaxPorts);
            SerializerHelper.WriteElement(writer, "MaxFrames", this.MaxFrames);
            SerializerHelper.WriteElement(writer, "MaxMACs", this.MaxMACs);
            writer.WriteEndElement();
        }
    }
}
