/*
 * Models the scanner side that both driver layouts use. It holds a fixed name, a bus timeout from
 * the DTM configuration (20000 when the setting is absent), and one Device per child DTM. WriteXml
 * emits the Name and busTimeout attributes and then each Device element in child order.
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
    internal class ScannerInstance : IXmlSerializable
    {
        internal ScannerInstance(IXmlGenerationContext context, IDtmProxy dtmProxy)
        {
            this.Name = "EIP-SCANNER";
            this.BusTimeout = dtmProxy.ScannerBusTimeout();
            // With no child DTMs this list is empty, which makes the root drop the scanner
            // section.
            this.Devices = Device.Create(context, dtmProxy);
        }

        internal uint BusTimeout { get; set; }

        internal List<Device> Devices { get; set; }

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
            writer.WriteStartElement("ScannerInstance");
            writer.WriteStartAttribute("Name");
            writer.WriteValue(this.Name);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("busTimeout");
            writer.WriteValue(this.BusTimeout);
            writer.WriteEndAttribute();

            // The constructor always assigns a list, so Devices is null only if it is set that way
            // from outside.
            if (this.Devices != null)
            {
                foreach (Device device in this.Devices)
                {
                    device.WriteXml(writer);
                }
            }

            writer.WriteEndElement(); // /ScannerInstance
        }
    }
}
