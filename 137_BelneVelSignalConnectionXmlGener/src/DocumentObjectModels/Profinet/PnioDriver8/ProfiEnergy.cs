/*
 * Holds the list of PROFIenergy modes built by PeMode.Create from the communication DTM. WriteXml
 * writes it as one PROFIenergy element that contains each mode's own XML in list order.
 */
namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver8
{
    using Syritia.Fdt.Container;
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    internal class ProfiEnergy : IXmlSerializable
    {
        internal ProfiEnergy(IDtmProxy communicationDtm)
        {
            PeModes = PeMode.Create(communicationDtm);
        }

        internal List<PeMode> PeModes { get; set; }

        public XmlSchema GetSchema() => null;

        public void ReadXml(XmlReader reader) => throw new NotSupportedException();

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("PROFIenergy");
            // If PeModes is set to null, the PROFIenergy element is still written, just empty.
            if (PeModes != null)
            {
                foreach (PeMode peMode in PeModes)
                {
                    peMode.WriteXml(writer);
                }
            }
            writer.WriteEndElement();
        }
    }
}
