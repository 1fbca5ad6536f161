/*
 * Describes one device under the controller. The base constructor reads the shared device data
 * from the device DTM. This constructor then adds the active flag, the AR user ID, the ARP cache
 * flag and the swap list. WriteXml emits all of it as a Device element with Swap children, and
 * PnioDriverRoot checks DeviceName and ArUserId for duplicates across all devices.
 */
namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver7
{
    using Syritia.Fdt.Container;
    using Jigfdt.Fdt100;
    using BelneVel.Dtms.Common;
    using BelneVel.SignalConnection.Common;
    using System;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using DeviceBase8 = XmlGeneration.DocumentObjectModels.Profinet.PnioDriver2.DeviceBase;
    using Swap3 = XmlGeneration.DocumentObjectModels.Profinet.PnioDriver2.Swap;

    internal class Device : DeviceBase8, IXmlSerializable
    {
        internal Device(IDtmProxy deviceDtm, IXmlGenerationContext context) : base(deviceDtm)
        {
            IsActive = Extension.IsActive(deviceDtm);
            // The device DTM must be an IProjectNode whose EncapsulatedObject is an IDtm. The ArId
            // variable is read as a ushort and widened to uint, the type that Validate compares.
            ArUserId = (ushort)((IDtm)((IProjectNode)deviceDtm).EncapsulatedObject).GetVariable("ArId", typeof(ushort));
            DeleteARPCache = Extension.DeleteARPCache(deviceDtm);
            // InputDataLength is already set here, because the base constructor runs before this
            // body. It is passed to Swap3.Create as an int together with the context and the
            // device DTM.
            Swaps = Swap3.Create(context, deviceDtm, (int)InputDataLength, 0);
        }

        internal uint ArUserId { get; set; }

        internal bool IsActive { get; set; }

        internal bool DeleteARPCache { get; set; }

        internal System.Collections.Generic.List<Swap3> Swaps { get; set; }

        public XmlSchema GetSchema() => null;
        public void ReadXml(XmlReader reader) => throw new NotSupportedException();

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Device");

            writer.WriteStartAttribute("Name");
            writer.WriteValue(DeviceName);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("ARUserID");
            writer.WriteValue(ArUserId);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("InputDataLength");
            writer.WriteValue(InputDataLength);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("OutputDataLength");
            writer.WriteValue(OutputDataLength);
            writer.WriteStartAttribute("DiagnosticAlarmActive");
            writer.WriteValue(DiagnosticAlarmActive);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("IsActive");
            writer.WriteValue(IsActive);

            writer.WriteEndAttribute();
            writer.WriteStartAttribute("DeleteARPCache");
            writer.WriteValue(DeleteARPCache);
            writer.WriteEndAttribute();

            // Write out the Swap children elements
            if (Swaps != null)
            {
                // Swap elements follow all attributes and appear in list order. A null list writes
                // none.
                foreach (Swap3 swap in Swaps)
                {
                    swap.WriteXml(writer);
                }
            }

            writer.WriteEndElement();
        }
    }
}
