/*
 * Models the PNIO controller section of the driver XML. The constructor fixes the instance name
 * and copies the master bus cycle time and timeout from the communication DTM, which default to 2
 * and 20000 when unset. PnioDriverRoot then assigns Devices. WriteXml emits a ControllerInstance
 * element with Name, busCycleTime and busTimeout attributes, followed by one child element per
 * device; ReadXml throws.
 */
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Syritia.Fdt.Container;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver2
{
    internal class ControllerInstance : IXmlSerializable
    {
        internal ControllerInstance (IDtmProxy communicationDtm)
        {
            this.InstanceName = "PNIO-CTRL";
            this.BusCycleTime = communicationDtm.MasterBusCycleTime ();
            this.BusTimeout = communicationDtm.MasterBusTimeout ();
        }

        internal uint BusCycleTime { get; set; }

        internal uint BusTimeout { get; set; }

        internal Collection<Device> Devices { get; set; }

        internal string InstanceName { get; set; }

        public XmlSchema GetSchema ()
        {
            // Not implemented
            return null;
        }

        public void ReadXml (XmlReader reader)
        {
            throw new System.NotSupportedException ();
        }

        public void WriteXml (XmlWriter writer)
        {
            writer.WriteStartElement ("ControllerInstance");

            writer.WriteStartAttribute ("Name");
            writer.WriteValue (this.InstanceName);
            writer.WriteEndAttribute ();

            writer.WriteStartAttribute ("busCycleTime");
            writer.WriteValue (this.BusCycleTime);
            writer.WriteEndAttribute ();

            writer.WriteStartAttribute ("busTimeout");
            writer.WriteValue (this.BusTimeout);
            writer.WriteEndAttribute ();

            // Devices is assigned after construction. If it stays null, the element is written
            // with its attributes only.
            if (this.Devices != null)
            {
                foreach (Device device in this.Devices)
                {
                    device.WriteXml (writer);
                }
            }

            writer.WriteEndElement ();
        }
    }
}
