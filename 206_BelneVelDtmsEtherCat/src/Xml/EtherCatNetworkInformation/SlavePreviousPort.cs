/*
 * Writes a PreviousPort element with Selected as an attribute and Port and PhysAddr as child
 * elements, all written unconditionally.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    using BelneVel.Dtms.Common;
    using System.Xml;

    internal class SlavePreviousPort
    {
        public byte Selected { get; set; }
        public string Port { get; set; }
        public ushort PhysAddr { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("PreviousPort");
            // Selected is written before the child elements because XmlWriter accepts attributes
            // only before element content.
            SerializerHelper.WriteAttribute(writer, "Selected", Selected);
            SerializerHelper.WriteElement(writer, "Port", Port);
            SerializerHelper.WriteElement(writer, "PhysAddr", PhysAddr);
            writer.WriteEndElement();
        }
    }
}
