/*
 * Models the local PNIO device section, which PnioDriverRoot creates only when the communication
 * DTM uses the device stack. DeviceBase supplies the name and alarm flag; this constructor adds a
 * fixed instance name and the slave bus cycle time and timeout, which default to 8 and 20000 when
 * unset. WriteXml emits one childless DeviceInstance element; the data lengths computed by the
 * base are not written.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Syritia.Fdt.Container;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver2
{
    internal class DeviceInstance : DeviceBase, IXmlSerializable
    {
        internal DeviceInstance (IDtmProxy communicationDtm)
            : base (communicationDtm)
        {
            this.InstanceName = "PNIO-DEV";
            this.BusCycleTime = communicationDtm.SlaveBusCycleTime ();
            this.BusTimeout = communicationDtm.SlaveBusTimeout ();
        }

        internal uint BusCycleTime { get; set; }

        internal uint BusTimeout { get; set; }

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
            writer.WriteStartElement ("DeviceInstance");

            writer.WriteStartAttribute ("Name");
            writer.WriteValue (this.InstanceName);
            writer.WriteEndAttribute ();

            writer.WriteStartAttribute ("PNIODeviceName");
            // PnioDriverRoot.Validate fails the configuration when this name is null or empty.
            writer.WriteValue (this.DeviceName);
            writer.WriteEndAttribute ();

            writer.WriteStartAttribute ("busCycleTime");
            writer.WriteValue (this.BusCycleTime);
            writer.WriteEndAttribute ();

            writer.WriteStartAttribute ("busTimeout");
            writer.WriteValue (this.BusTimeout);
            writer.WriteEndAttribute ();

            writer.WriteStartAttribute("DiagnosticAlarmActive");
            writer.WriteValue (this.DiagnosticAlarmActive);
            writer.WriteEndAttribute();
            writer.WriteEndElement ();
        }
    }
}
