/*
 * Represents an active local slave of the adapter. Create asks the DTM's encapsulated device-info
 * object for its device count, then queries each device by 1-based index. It keeps only devices
 * whose query succeeds and that are active, and names unnamed ones after their address. WriteXml
 * emits one LocalSlave element with Name, ID, EnableBusErrorBit and BusErrorBitOffset attributes.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethernetip;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethernetip.EipioDriver1
{
    internal class LocalSlave : IXmlSerializable
    {
        internal uint BusErrorBitOffset { get; set; }

        internal bool EnableBusErrorBit { get; set; }

        internal uint Id { get; set; }

        internal string Name { get; set; }

        public static List<LocalSlave> Create(IXmlGenerationContext context, IDtmProxy dtmProxy)
        {
            var result = new List<LocalSlave>();

            var projectNode = (IProjectNode)dtmProxy;
            // A proxy that is not an IProjectNode, or an encapsulated object of another type,
            // makes these casts throw InvalidCastException. Only a null encapsulated object
            // reaches the empty-list return.
            var deviceInfoWithFallback = (BelneVel.Dtms.Common.Interfaces.EthernetIP.IDeviceInfo3)projectNode.EncapsulatedObject;
            if (deviceInfoWithFallback == null)
            {
                return result;
            }

            uint numberOfDevices = deviceInfoWithFallback.GetNumberOfDevices();
            // Indices run from 1 through the count inclusive; a count of 0 skips the loop and
            // returns an empty list.
            for (uint deviceIndex = 1; deviceIndex <= numberOfDevices; ++deviceIndex)
            {
                // The query result is checked first, so a failed query skips the device without
                // looking at isActive. Inactive devices are skipped as well.
                if (deviceInfoWithFallback.GetDeviceInfo(
                    deviceIndex,
                    out var deviceName,
                    out var deviceAddress,
                    out var isActive,
                    out var enableBusErrorBit,
                    out var busErrorBitOffset,
                    out var isSafeDevice,
                    out var outputAssemblyNumber,
                    out var outputByteSize,
                    out var inputAssemblyNumber,
                    out var inputByteSize,
                    out var configurationAssemblyNumber,
                    out var configurationByteSize) && isActive)
                {
                    deviceName = deviceName.Trim();
                    // Example: a name made only of spaces, with address 3, becomes Local Slave 3.
                    if (string.IsNullOrEmpty(deviceName) == true)
                    {
                        deviceName = $"Local Slave {deviceAddress}";
                    }

                    result.Add(new LocalSlave
                    {
                        BusErrorBitOffset = busErrorBitOffset,
                        EnableBusErrorBit = enableBusErrorBit,
                        Id = deviceAddress,
                        Name = deviceName,
                    });
                }
            }

            return result;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// XmlWriter writes the boolean attribute values as true or false.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("LocalSlave");
            writer.WriteStartAttribute("Name");
            writer.WriteValue(this.Name);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("ID");
            writer.WriteValue(this.Id);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("EnableBusErrorBit");
            writer.WriteValue(this.EnableBusErrorBit);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("BusErrorBitOffset");
            writer.WriteValue(this.BusErrorBitOffset);
            writer.WriteEndAttribute();
            writer.WriteEndElement();
        }
    }
}
