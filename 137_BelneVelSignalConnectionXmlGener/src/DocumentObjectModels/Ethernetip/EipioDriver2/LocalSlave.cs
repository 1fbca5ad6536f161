/*
 * Represents an active local slave in the second driver layout, including safety devices. Create
 * queries the DTM's encapsulated device-info object by 1-based index up to its device count. It
 * keeps devices whose query succeeds and that are active, and stores every value the query
 * returns. WriteXml then picks one of two attribute sets: safety devices get the CIPSafety flag
 * with assembly numbers and sizes, and other devices get the bus error bit settings.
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

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethernetip.EipioDriver2
{
    internal class LocalSlave : IXmlSerializable
    {
        internal uint BusErrorBitOffset { get; set; }

        internal uint ConfigurationAssemblyNumber { get; set; }

        internal uint ConfigurationByteSize { get; set; }

        internal bool EnableBusErrorBit { get; set; }

        internal uint Id { get; set; }

        internal uint InputAssemblyNumber { get; set; }

        internal uint InputByteSize { get; set; }

        /// <summary>
        /// Chooses which attribute set WriteXml writes and which fallback name Create gives an
        /// unnamed device.
        /// </summary>
        internal bool IsSafeDevice { get; set; }

        internal string Name { get; set; }

        internal uint OutputAssemblyNumber { get; set; }

        internal uint OutputByteSize { get; set; }

        public static List<LocalSlave> Create(IXmlGenerationContext context, IDtmProxy dtmProxy)
        {
            var result = new List<LocalSlave>();

            var projectNode = (IProjectNode)dtmProxy;
            // A proxy that is not an IProjectNode, or an encapsulated object of another type,
            // makes the casts throw InvalidCastException. Only a null encapsulated object yields
            // an empty list.
            var deviceInfoWithFallback = (BelneVel.Dtms.Common.Interfaces.EthernetIP.IDeviceInfo3)projectNode.EncapsulatedObject;
            if (deviceInfoWithFallback == null)
            {
                return result;
            }

            uint numberOfDevices = deviceInfoWithFallback.GetNumberOfDevices();
            // Indices run from 1 through the count inclusive; a count of 0 returns an empty list.
            for (uint deviceIndex = 1; deviceIndex <= numberOfDevices; ++deviceIndex)
            {
                // The query result is checked first, so a failed query skips the device before
                // isActive is looked at.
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
                    if (string.IsNullOrEmpty(deviceName) == true)
                    {
                        // An unnamed safety device gets a fixed name that leaves out the address.
                        // Other unnamed devices get the address; for example, address 7 gives
                        // Local Slave 7.
                        if (isSafeDevice)
                        {
                            deviceName = "Local Safety Slave";
                        }
                        else
                        {
                            deviceName = $"Local Slave {deviceAddress}";
                        }
                    }

                    // Every field is stored whatever IsSafeDevice is, even though WriteXml uses
                    // the assembly values only for safety devices.
                    result.Add(new LocalSlave
                    {
                        BusErrorBitOffset = busErrorBitOffset,
                        EnableBusErrorBit = enableBusErrorBit,
                        Id = deviceAddress,
                        Name = deviceName,
                        IsSafeDevice = isSafeDevice,
                        OutputAssemblyNumber = outputAssemblyNumber,
                        OutputByteSize = outputByteSize,
                        InputAssemblyNumber = inputAssemblyNumber,
                        InputByteSize = inputByteSize,
                        ConfigurationAssemblyNumber = configurationAssemblyNumber,
                        ConfigurationByteSize = configurationByteSize,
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

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("LocalSlave");
            writer.WriteStartAttribute("Name");
            writer.WriteValue(this.Name);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("ID");
            writer.WriteValue(this.Id);
            writer.WriteEndAttribute();
            // The two branches exclude each other. A safety device's bus error settings and a
            // non-safety device's assembly data are kept but not written.
            if (this.IsSafeDevice)
            {
                // This attribute is written only when the flag is true, so its value always
                // appears as true.
                writer.WriteStartAttribute("CIPSafety");
                writer.WriteValue(this.IsSafeDevice);
                writer.WriteEndAttribute();
                // The output assembly number and byte size go to AsmTO and TO_Size, the input ones
                // to AsmOT and OT_Size, and the configuration ones to AsmConfig and Config_Size.
                writer.WriteStartAttribute("AsmTO");
                writer.WriteValue(this.OutputAssemblyNumber);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute("TO_Size");
                writer.WriteValue(this.OutputByteSize);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute("AsmOT");
                writer.WriteValue(this.InputAssemblyNumber);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute("OT_Size");
                writer.WriteValue(this.InputByteSize);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute("AsmConfig");
                writer.WriteValue(this.ConfigurationAssemblyNumber);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute("Config_Size");
                writer.WriteValue(this.ConfigurationByteSize);
                writer.WriteEndAttribute();
            }
            else
            {
                // Non-safety devices get the same bus error attributes as the LocalSlave element
                // of the first layout.
                writer.WriteStartAttribute("EnableBusErrorBit");
                writer.WriteValue(this.EnableBusErrorBit);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute("BusErrorBitOffset");
                writer.WriteValue(this.BusErrorBitOffset);
                writer.WriteEndAttribute();
            }

            writer.WriteEndElement();
        }
    }
}
