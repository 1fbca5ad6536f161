/*
 * Builds the PNIO driver configuration from a communication DTM and writes it as a Driver XML
 * element. Its children are Version, PROFINET, DeviceInstance and ControllerInstance, in that
 * order. Initialize must run first. It always creates the Profinet part and adds a DeviceInstance
 * only when the DTM uses the device stack. It makes one Device per child of the DTM's first child,
 * grouped under a ControllerInstance. Validate then checks the Profinet station name and the
 * uniqueness of device names and AR user IDs, logging each problem, and Initialize throws
 * XmlGenerationException if any check failed.
 */
namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver7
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

    internal class PnioDriverRoot : IConfigurationDom, IXmlSerializable
    {
        internal Profinet Profinet { get; set; }

        internal ControllerInstance ControllerInstance { get; set; }

        internal DeviceInstance DeviceInstance { get; set; }

        internal uint LandaliaVersion { get; set; }

        internal Version Version { get; set; }

        public XmlSchema GetSchema() => null;

        /// <summary>
        /// Null arguments throw ArgumentNullException before any property is set. Target must be
        /// the IDtmProxy of the communication DTM, or the cast below throws InvalidCastException.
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
            Version = new Version(string.Empty, string.Empty, 500);

            var communicationDtm = (IDtmProxy)target;
            // Profinet is always created, so its DeviceName is the name that Validate checks, even
            // when there is no DeviceInstance. An empty station name therefore always fails
            // Initialize.
            Profinet = new Profinet(communicationDtm);

            if (Extension.UseDeviceStack(communicationDtm))
            {
                // Validate never reads DeviceInstance, so it takes no part in the name checks.
                DeviceInstance = new DeviceInstance(communicationDtm);
            }

            var devices = new List<Device>();

            if (communicationDtm.Children != null)
            {
                if (communicationDtm.Children.Count != 0)
                {
                    // Get all device instances
                    var devicesDtm = communicationDtm.Children[0].Children;
                    // Only the first child of the communication DTM is read, and each of its
                    // children becomes a Device in the order they appear.
                    foreach (IDtmProxy deviceDtm in devicesDtm)
                    {
                        devices.Add(new Device(deviceDtm, context));
                    }
                }
            }

            // Try to create the ControllerInstance
            if (devices.Count != 0)
            {
                // ControllerInstance exists only when at least one device was found. Otherwise
                // Validate skips the duplicate checks and WriteXml omits the element.
                ControllerInstance = new ControllerInstance(communicationDtm)
                {
                    Devices = new Collection<Device>(devices)
                };
            }

            // Run the validation logic.
            var isValid = Validate(this, context);

            if (!isValid)
            {
                // Thrown after all checks have logged their errors, so one run reports every
                // problem.
                throw new XmlGenerationException("PNIODriver.xml");
            }
        }

        public void ReadXml(XmlReader reader) => throw new NotSupportedException();

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Driver");
            // Binds the xsi prefix to the XML Schema instance namespace and sets
            // xsi:noNamespaceSchemaLocation to the PNIODriver schema file path.
            writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance", "/Roboter/Config/System/Common/Schemes/PNIODriver.xsd");

            // Write out the landaliaVersion attribute
            writer.WriteStartAttribute("landaliaVersion");
            writer.WriteValue(LandaliaVersion);
            writer.WriteEndAttribute();

            // Write out the version child element
            Version?.WriteXml(writer);

            // Write out the profinet child element
            Profinet?.WriteXml(writer);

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

            if (driverRoot.Profinet != null)
            {
                // Null and empty station names both log EmptyProfinetDeviceName. The name is still
                // added, so a device with the same null or empty value is also reported as a
                // duplicate.
                if (string.IsNullOrEmpty(driverRoot.Profinet.DeviceName))
                {
                    context.Log(
                        "XmlGeneration.EmptyProfinetDeviceName",
                        Syritia.Components.MessageSeverity.Error);
                    result = false;
                }

                deviceNames.Add(driverRoot.Profinet.DeviceName);
            }

            if (driverRoot.ControllerInstance != null)
            {
                foreach (Device device in driverRoot.ControllerInstance.Devices)
                {
                    // The comparison is ordinal and case-sensitive. With station "robot" and
                    // devices "io1", "robot", "io1", the second device and the third device each
                    // log MultipleDeviceName.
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

                    // AR user IDs are tracked separately, so one device may log both a name error
                    // and an ID error. For IDs 2, 7, 2, the third device is reported.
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
