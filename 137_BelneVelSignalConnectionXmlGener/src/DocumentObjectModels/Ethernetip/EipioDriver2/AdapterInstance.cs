/*
 * Models the adapter side of the second driver layout. It holds a fixed name, a bus timeout from
 * the DTM configuration (20000 when the setting is absent), and this namespace's LocalSlave
 * entries, which also carry safety and assembly data. WriteXml emits the Name and busTimeout
 * attributes followed by each LocalSlave element.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethernetip;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethernetip.EipioDriver2
{
    internal class AdapterInstance : IXmlSerializable
    {
        internal AdapterInstance(IXmlGenerationContext context, IDtmProxy dtmProxy)
        {
            this.Name = "EIP-ADAPTER";
            this.BusTimeout = dtmProxy.AdapterBusTimeout();
            // LocalSlave resolves to the class in this namespace, not the one in EipioDriver1,
            // because the enclosing namespace is searched before the using directives.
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
