/*
 * Describes one scanned device under the scanner. Its name, address and active flag come from the
 * device-info interface of the DTM's encapsulated object, and its swaps come from those of the
 * DTM's signals that swap more than one byte. Create builds one Device per child DTM, in child
 * order. WriteXml emits the Name, IsActive and ID attributes followed by the Swap elements.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethernetip;
using Syritia.Fdt.Container;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethernetip.EipioDriver1
{
    internal class Device : IXmlSerializable
    {
        internal Device(IXmlGenerationContext context, IDtmProxy dtmProxy)
        {
            // The DTM must be an IProjectNode whose encapsulated object implements IDeviceInfo,
            // otherwise the casts below throw InvalidCastException. Device info is always read for
            // index 1.
            string name;
            uint deviceAddress;
            bool isActive;
            bool isScanned;
            uint boardNumber;
            ((BelneVel.Dtms.Common.Interfaces.EthernetIP.IDeviceInfo)((IProjectNode)dtmProxy).EncapsulatedObject).GetDeviceInfo(
                1,
                out name,
                out deviceAddress,
                out isActive,
                out isScanned,
                out boardNumber);

            name = name.Trim();
            // A name that is empty after trimming falls back to the address; for example, address
            // 5 gives Device 5.
            if (string.IsNullOrEmpty(name))
            {
                name = $"Device {deviceAddress}";
            }

            this.Name = name;
            this.Id = deviceAddress;
            this.IsActive = isActive;
            // Both extra offsets are 0, so each Swap offset equals the signal's own byte offset.
            this.Swaps = Swap.Create(context, dtmProxy, 0, 0);
        }

        internal uint Id { get; set; }

        internal bool IsActive { get; set; }

        internal string Name { get; set; }

        internal List<Swap> Swaps { get; set; }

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
            writer.WriteStartElement("Device");
            writer.WriteStartAttribute("Name");
            writer.WriteValue(this.Name);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("IsActive");
            writer.WriteValue(this.IsActive);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("ID");
            writer.WriteValue(this.Id);
            writer.WriteEndAttribute();

            if (this.Swaps != null)
            {
                foreach (Swap swap in this.Swaps)
                {
                    swap.WriteXml(writer);
                }
            }

            writer.WriteEndElement(); // /Device
        }

        /// <summary>
        /// Every child becomes a Device whether it is active or not. IsActive is written as an
        /// attribute rather than used as a filter.
        /// </summary>
        internal static List<Device> Create(IXmlGenerationContext context, IDtmProxy dtmProxy)
        {
            var result = new List<Device>();

            foreach (IDtmProxy device in dtmProxy.DtmChildren)
            {
                result.Add(new Device(context, device));
            }

            return result;
        }
    }
}
