/*
 * Builds the PNIO driver configuration from a communication DTM and writes it as a Driver XML
 * element. Initialize must run first. It sets fixed landaliaVersion and Version values and adds a
 * DeviceInstance when the DTM uses the device stack. It turns each child of the DTM's first child
 * into a Device3, grouped under a ControllerInstance, and then runs Validate. Validate logs every
 * empty or duplicate name and every repeated AR user ID to the context before it returns, and
 * Initialize throws XmlGenerationException if any check failed. WriteXml emits only the parts that
 * Initialize created, in a fixed order: Version, DeviceInstance, ControllerInstance.
 */
namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver6
{
    using Syritia.Fdt.Container;
    using Syritia.SignalConnection;
    using BelneVel.SignalConnection.Common;
    using System;
    using Version = BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Version;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using Device3 = XmlGeneration.DocumentObjectModels.Profinet.PnioDriver2.Device;
    using ControllerInstance3 = XmlGeneration.DocumentObjectModels.Profinet.PnioDriver2.ControllerInstance;

    internal class PnioDriverRoot : IConfigurationDom, IXmlSerializable
    {
        internal ControllerInstance3 ControllerInstance { get; set; }

        internal DeviceInstance DeviceInstance { get; set; }

        internal uint LandaliaVersion { get; set; }

        internal Version Version { get; set; }

        public XmlSchema GetSchema() => null;

        /// <summary>
        /// A null context or target throws ArgumentNullException before any property is set. Target
        /// must be the IDtmProxy of the communication DTM, or the cast below throws
        /// InvalidCastException.
        /// </summary>
        public void Initialize(IXmlGenerationContext context, object target)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            LandaliaVersion = 1;
            Version = new Version(string.Empty, string.Empty, 400);

            var communicationDtm = (IDtmProxy)target;

            // Without the device stack no DeviceInstance is created here. Validate then skips the
            // empty-name check, and WriteXml leaves out the DeviceInstance element.
            if (Extension.UseDeviceStack(communicationDtm))
            {
                DeviceInstance = new DeviceInstance(communicationDtm);
            }

            var devices = new List<Device3>();

            if (communicationDtm.Children != null)
            {
                // Only the first child of the communication DTM is read. Its children are the
                // devices, each passed with the context to the Device3 constructor in the order
                // they appear.
                if (communicationDtm.Children.Count != 0)
                {
                    // Get all device instances
                    var devicesDtm = communicationDtm.Children[0].Children;

                    foreach (IDtmProxy deviceDtm in devicesDtm)
                    {
                        devices.Add(new Device3(deviceDtm, context));
                    }
                }
            }

            // Try to create the ControllerInstance
            if (devices.Count != 0)
            {
                // With no devices ControllerInstance is not created, so Validate checks no
                // duplicates and WriteXml emits no ControllerInstance element. Collection<Device3>
                // wraps the list rather than copying it.
                ControllerInstance = new ControllerInstance3(communicationDtm)
                {
                    Devices = new Collection<Device3>(devices)
                };
            }

            // Run the validation logic.
            var isValid = Validate(this, context);

            if (!isValid)
            {
                // Raised only after all checks have logged, so one run reports every problem
                // rather than just the first.
                throw new XmlGenerationException("PNIODriver.xml");
            }
        }

        public void ReadXml(XmlReader reader) => throw new NotSupportedException();

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Driver");
            // Binds the xsi prefix to the XML Schema instance namespace and sets
            // xsi:noNamespaceSchemaLocation to the PNIODriver schema file path, because the Driver
            // element has no namespace.
            writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance", "/Roboter/Config/System/Common/Schemes/PNIODriver.xsd");

            // Write out the landaliaVersion attribute
            writer.WriteStartAttribute("landaliaVersion");
            writer.WriteValue(LandaliaVersion);
            writer.WriteEndAttribute();

            // Write out the version child element
            Version?.WriteXml(writer);

            // Write out the DeviceInstance child element
            DeviceInstance?.WriteXml(writer);

            // Write out the ControllerInstance child element
            ControllerInstance?.WriteXml(writer);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Validates that any device names and any devices identifiers are not the same value.
        /// </summary>
        /// <param name="driverRoot">The driver root.</param>
        /// <param name="context">The conversion context.</param>
        /// <returns>
        /// True if the driver configuration is valid; otherwise, false.
        /// </returns>
        private static bool Validate(PnioDriverRoot driverRoot, IXmlGenerationContext context)
        {
            bool result = true;
            var deviceNames = new List<string>();
            var arUserIds = new List<uint>();

            if (driverRoot.DeviceInstance != null)
            {
                // A null or empty DeviceInstance name is logged but still added to the list. A
                // controller device with the same null or empty value is therefore also reported
                // as a duplicate.
                if (string.IsNullOrEmpty(driverRoot.DeviceInstance.DeviceName))
                {
                    context.Log(
                        "XmlGeneration.EmptyProfinetDeviceName",
                        Syritia.Components.MessageSeverity.Error);
                    result = false;
                }

                deviceNames.Add(driverRoot.DeviceInstance.DeviceName);
            }

            if (driverRoot.ControllerInstance != null)
            {
                foreach (Device3 device in driverRoot.ControllerInstance.Devices)
                {
                    // List<string>.Contains compares ordinally and case-sensitively. For devices
                    // named "A", "B", "A", the third logs MultipleDeviceName. A device that reuses
                    // the DeviceInstance name is caught as well, because that name was added
                    // first.
                    if (deviceNames.Contains(device.DeviceName))
                    {
                        // Value was in the list
                        context.Log(
                            "XmlGeneration.MultipleDeviceName",
                            Syritia.Components.MessageSeverity.Error,
                            device.DeviceName);
                        result = false;
                    }
                    deviceNames.Add(device.DeviceName);

                    // AR user IDs are checked separately from names, so one device can log both
                    // errors. For IDs 3, 5, 3, the third device is reported together with its ID.
                    if (arUserIds.Contains(device.ArUserId))
                    {
                        // Value was in the list
                        context.Log(
                            "XmlGeneration.MultipleDeviceId",
                            Syritia.Components.MessageSeverity.Error,
                            device.ArUserId);
                        result = false;
                    }
                    arUserIds.Add(device.ArUserId);
                }
            }

            return result;
        }
    }
}
