/*
 * Wraps the PROFIenergy modes of the communication DTM. The constructor takes the two modes from
 * PeMode.Create, DriveBusOff then Hibernate, and WriteXml nests one PEMode element per mode inside
 * a PROFIenergy element.
 */
namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver6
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
            // If PeModes is reassigned to null, an empty PROFIenergy element is still written.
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
