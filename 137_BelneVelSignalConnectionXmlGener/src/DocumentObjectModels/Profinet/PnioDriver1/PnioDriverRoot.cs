/*
 * Builds and writes the driver-1 PROFINET driver document for the Profinet class C fieldbus.
 * Initialize reads that bus from the generation context and wraps each of its instances in a
 * ProfinetInstance, whose constructor gathers and validates the devices. WriteXml then emits one
 * Driver element holding, per instance, a DriverInstance with its timing attributes and a Devices
 * list of Device/DeviceInfo elements. Initialize must run before WriteXml, since DriverInstance is
 * only created there. Reading is not supported.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Syritia.Fdt.Container;

using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver1
{
    internal class PnioDriverRoot : IConfigurationDom, IXmlSerializable
    {
        internal string BusName { get; set; }

        internal List<ProfinetInstance> DriverInstance { get; set; }

        internal int LandaliaVersion { get; set; }

        #region Methods

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void Initialize(IXmlGenerationContext context, object target)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // Written as landaliaVersion; it is always 1 for this layout.
            this.LandaliaVersion = 1;

            // Only the Profinet class C bus is used, and its name becomes the busName attribute.
            var bus = context.Fieldbusses[Fieldbus.ProfinetClassC];
            this.BusName = bus.Name;

            this.DriverInstance = new List<ProfinetInstance>();
            // Each ProfinetInstance constructor throws XmlGenerationException when its devices
            // have duplicate names or ids, which ends Initialize before DriverInstance is
            // complete.
            foreach (var instance in bus.Instances)
            {
                this.DriverInstance.Add(new ProfinetInstance(context, instance));
            }
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            // All Driver attributes are written before any child element, because XmlWriter
            // requires attributes to precede element content.
            writer.WriteStartElement("Driver");
            writer.WriteAttributeString("landaliaVersion", this.LandaliaVersion.ToString());
            writer.WriteAttributeString("busName", this.BusName);
            // Binding the xsi prefix to the XML Schema instance namespace makes the attribute
            // serialise as xsi:noNamespaceSchemaLocation.
            writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance", "/Roboter/Config/System/Common/Schemes/PNIODriver.xsd");

            foreach (var driverInstance in this.DriverInstance)
            {
                writer.WriteStartElement("DriverInstance");
                writer.WriteAttributeString("busInstanceName", driverInstance.BusInstanceName);

                // WriteValue writes the int in XML Schema form rather than through ToString.
                writer.WriteStartAttribute("busCycleTime");
                writer.WriteValue(driverInstance.BusCycleTime);
                writer.WriteEndAttribute();

                writer.WriteStartAttribute("busTimeout");
                writer.WriteValue(driverInstance.BusTimeout);
                writer.WriteEndAttribute();

                writer.WriteStartElement("Devices");

                foreach (var device in driverInstance.Devices)
                {
                    writer.WriteStartElement("Device");
                    writer.WriteStartElement("DeviceInfo");

                    // Each device's values come from its DeviceInfo: Id is written as ARUserID,
                    // and InputId and OutputId as the CR ids.
                    writer.WriteAttributeString("Name", device.DeviceInfo.Name);

                    writer.WriteStartAttribute("ARUserID");
                    writer.WriteValue(device.DeviceInfo.Id);
                    writer.WriteEndAttribute();

                    writer.WriteStartAttribute("InputCRID");
                    writer.WriteValue(device.DeviceInfo.InputId);
                    writer.WriteEndAttribute();

                    writer.WriteStartAttribute("OutputCRID");
                    writer.WriteValue(device.DeviceInfo.OutputId);
                    writer.WriteEndAttribute();

                    writer.WriteStartAttribute("InputDataLength");
                    writer.WriteValue(device.DeviceInfo.InputDataLength);
                    writer.WriteEndAttribute();

                    writer.WriteStartAttribute("OutputDataLength");
                    writer.WriteValue(device.DeviceInfo.OutputDataLength);
                    writer.WriteEndAttribute();

                    writer.WriteStartAttribute("DiagnosticAlarmActive");
                    // WriteValue writes booleans as lowercase true or false.
                    writer.WriteValue(device.DeviceInfo.DiagnosticAlarmActive);
                    writer.WriteEndAttribute();

                    writer.WriteStartAttribute("IsActive");
                    writer.WriteValue(device.DeviceInfo.IsActive);
                    writer.WriteEndAttribute();

                    // Closes DeviceInfo, then Device.
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }

                // Closes Devices, then DriverInstance.
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            // Closes the Driver element opened at the start.
            writer.WriteEndElement();
        }

        #endregion
    }
}
