/*
 * Describes the controller side of the driver-8 document: a fixed instance name, the master bus
 * cycle time and timeout read from the communication DTM, and the devices it drives. The
 * constructor leaves Devices unset, and the driver-8 root assigns it only when at least one child
 * device exists. WriteXml emits a ControllerInstance element with its attributes followed by one
 * child element per device.
 */
using System;
using System.Collections.ObjectModel;
using Syritia.Fdt.Container;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver8
{
    internal class ControllerInstance:IXmlSerializable
    {
        #region Constructors

        internal ControllerInstance(IDtmProxy communicationDtm)
        {
            this.InstanceName = "PNIO-CTRL";
            this.BusCycleTime = communicationDtm.MasterBusCycleTime();
            this.BusTimeout = communicationDtm.MasterBusTimeout();
            
        }
        #endregion

        #region Properties
        internal uint BusCycleTime { get; set; }
        internal uint BusTimeout { get; set; }
        internal Collection<Device> Devices { get; set; }

        internal string InstanceName { get; set; }

        #endregion

        #region Methods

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
            // Attributes come before the Device children, since XmlWriter cannot add attributes
            // after element content.
            writer.WriteStartElement("ControllerInstance");
            writer.WriteStartAttribute("Name");
            writer.WriteValue(this.InstanceName);
            writer.WriteEndAttribute();
            
            writer.WriteStartAttribute("busCycleTime");
            writer.WriteValue(this.BusCycleTime);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("busTimeout");
            writer.WriteValue(this.BusTimeout);
            writer.WriteEndAttribute();

            // A null Devices collection writes the element with its attributes only.
            if (this.Devices != null)
            {
                foreach (var device in this.Devices)
                {
                    device.WriteXml(writer);
                }
            }

            writer.WriteEndElement();
        }

        #endregion
    }
}
