/*
 * Writes the master's Info element: a name, then the Destination, Source and EtherType byte
 * arrays, each passed in that order to the bin-hex writer.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal class MasterInformation
    {
        public string Name { get; set; }

        public byte[] Destination { get; set; }

        public byte[] Source { get; set; }

        public byte[] EtherType { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Info");
            SerializerHelper.WriteElementCData(writer, "Name", Name);
            SerializerHelper.WriteElementBinHex(writer, "Destination", Destination);
            SerializerHelper.WriteElementBinHex(writer, "Source", Source);
            SerializerHelper.WriteElementBinHex(writer, "EtherType", EtherType);
            writer.WriteEndElement();
        }
    }
}
