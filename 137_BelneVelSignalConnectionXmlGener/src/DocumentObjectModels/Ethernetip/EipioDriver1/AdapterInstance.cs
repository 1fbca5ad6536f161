/*
 * Models the adapter side of the first driver layout. It holds a fixed name, a bus timeout taken
 * from the DTM configuration (20000 when the setting is absent), and one entry per active local
 * slave that the DTM reports. WriteXml emits the Name and busTimeout attributes followed by each
 * LocalSlave element.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethernetip;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethernetip.EipioDriver1
{
    internal class AdapterInstance : IXmlSerializable
    {
        internal AdapterInstance(IXmlGenerationContext context, IDtmProxy dtmProxy)
        {
            this.Name = "EIP-ADAPTER";
            this.BusTimeout = dtmProxy.AdapterBusTimeout();
            // When the DTM exposes no device info, LocalSlave.Create returns an empty list, and
            // the root then drops this adapter.
            this.LocalSlaves = LocalSlave.Create(context, dtmProxy);
        }

        internal uint BusTimeout { get; set; }

        internal List<LocalSlave> LocalSlaves { get; set; }

        internal string Name { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("AdapterInstance");
            writer.WriteStartAttribute("Name");
            writer.WriteValue(this.Name);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("busTimeout");
            writer.WriteValue(this.BusTimeout);
            writer.WriteEndAttribute();

            if (this.LocalSlaves != null)
            {
                foreach (LocalSlave localSlave in this.LocalSlaves)
                {
                    localSlave.WriteXml(writer);
                }
            }

            writer.WriteEndElement(); // /AdapterInstance
        }
    }
}
