/*
 * Holds the controller-side settings: a fixed instance name and the master bus cycle time and
 * timeout, read from the communication DTM in the constructor. The caller assigns the Device list
 * afterwards. WriteXml writes all of this as a ControllerInstance element with one Device child
 * per entry.
 */
namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver7
{
    using Syritia.Fdt.Container;
    using System;
    using System.Collections.ObjectModel;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    internal class ControllerInstance : IXmlSerializable
    {
        internal ControllerInstance(IDtmProxy communicationDtm)
        {
            InstanceName = "PNIO-CTRL";
            BusCycleTime = Extension.MasterBusCycleTime(communicationDtm);
            BusTimeout = Extension.MasterBusTimeout(communicationDtm);
        }

        internal uint BusCycleTime { get; set; }

        internal uint BusTimeout { get; set; }

        /// <summary>
        /// The constructor leaves this null, and PnioDriverRoot sets it through an object
        /// initializer. While it is null, WriteXml writes no Device children.
        /// </summary>
        internal Collection<Device> Devices { get; set; }

        internal string InstanceName { get; set; }

        public XmlSchema GetSchema() => null;

        public void ReadXml(XmlReader reader) => throw new NotSupportedException();

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ControllerInstance");

            // Write out the Name attribute
            writer.WriteStartAttribute("Name");
            writer.WriteValue(InstanceName);
            writer.WriteEndAttribute();

            // Write out the BusCycleTime attribute
            writer.WriteStartAttribute("busCycleTime");
            writer.WriteValue(BusCycleTime);
            writer.WriteEndAttribute();

            // Write out the BusTimeout attribute
            writer.WriteStartAttribute("busTimeout");
            writer.WriteValue(BusTimeout);
            writer.WriteEndAttribute();

            // Write out the Device children elements
            if (Devices != null)
            {
                // Devices are written in collection order after the three attributes, since
                // XmlWriter rejects attributes once child content has started.
                foreach (Device device in Devices)
                {
                    device.WriteXml(writer);
                }
            }

            writer.WriteEndElement();
        }
    }
}
