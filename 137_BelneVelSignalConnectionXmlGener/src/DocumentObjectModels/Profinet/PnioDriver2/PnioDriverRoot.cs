/*
 * Builds and writes the PNIODriver XML for a communication DTM, and Initialize must run before
 * WriteXml. Initialize creates a DeviceInstance when the DTM uses the device stack. It creates one
 * Device per DTM under the first child of the communication DTM, and wraps them in a
 * ControllerInstance when there is at least one. It then checks device names and AR user IDs,
 * throwing XmlGenerationException if any check fails. WriteXml writes a Driver root carrying a
 * schema location and a version attribute, then the device instance, then the controller instance,
 * each only if present.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Syritia.Fdt.Container;

using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver2
{
    internal class PnioDriverRoot : IConfigurationDom, IXmlSerializable
    {
        internal ControllerInstance ControllerInstance { get; set; }

        internal DeviceInstance DeviceInstance { get; set; }

        internal uint LandaliaVersion { get; set; }

        public XmlSchema GetSchema ()
        {
            // Not implemented
            return null;
        }

        public void Initialize (IXmlGenerationContext context, object target)
        {
            if (context == null)
            {
                throw new ArgumentNullException ("context");
            }

            if (target == null)
            {
                throw new ArgumentNullException ("target");
            }

            // Fixed at 1 and written as the landaliaVersion attribute.
            this.LandaliaVersion = 1;

            // The cast throws InvalidCastException when target is not an IDtmProxy.
            IDtmProxy communicationDtm = (IDtmProxy) target;

            // Only valid for pendev
            if (communicationDtm.UseDeviceStack ())
            {
                this.DeviceInstance = new DeviceInstance (communicationDtm);
            }

            List<Device> devices = new List<Device> ();
            // Only the first child is searched, and its children are taken as the device DTMs;
            // with no children, the list stays empty.
            if (communicationDtm.Children != null && communicationDtm.Children.Count != 0)
            {
                foreach (IDtmProxy deviceDtm in communicationDtm.Children[0].Children)
                {
                    devices.Add (new Device (deviceDtm, context));
                }
            }

            // With no devices, ControllerInstance stays null and WriteXml leaves that element out.
            if (devices.Count != 0)
            {
                this.ControllerInstance = new ControllerInstance (communicationDtm) { Devices = new Collection<Device> (devices) };
            }

            // Validate logs every problem it finds before returning, so one exception follows all
            // the logged errors.
            if (!Validate (this, context))
            {
                throw new XmlGenerationException ("PNIODriver.xml");
            }
        }

        public void ReadXml (XmlReader reader)
        {
            throw new System.NotSupportedException ();
        }

        public void WriteXml (XmlWriter writer)
        {
            writer.WriteStartElement ("Driver");
            // The xsi prefix is bound to the standard XML Schema instance namespace, so readers
            // recognize the attribute as a schema location hint.
            writer.WriteAttributeString ("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance", @"/Roboter/Config/System/Common/Schemes/PNIODriver.xsd");

            writer.WriteStartAttribute ("landaliaVersion");
            writer.WriteValue (this.LandaliaVersion);
            writer.WriteEndAttribute ();

            if (this.DeviceInstance != null)
            {
                this.DeviceInstance.WriteXml (writer);
            }

            if (this.ControllerInstance != null)
            {
                this.ControllerInstance.WriteXml (writer);
            }

            writer.WriteEndElement ();
        }

        private static bool Validate (PnioDriverRoot driverRoot, IXmlGenerationContext context)
        {
            // A failed check clears valid but does not stop the loops, so every duplicate gets its
            // own log entry.
            bool valid = true;

            List<string> deviceNames = new List<string> ();
            List<uint> deviceIds = new List<uint> ();

            // Invalid if the device name of the device instance is empty
            if (driverRoot.DeviceInstance != null)
            {
                if (string.IsNullOrEmpty (driverRoot.DeviceInstance.DeviceName))
                {
                    context.Log ("XmlGeneration.EmptyProfinetDeviceName", Syritia.Components.MessageSeverity.Error);
                    valid = false;
                }
                // The local instance name goes into the same list as the controller's devices, so
                // a device with the same name is reported as a duplicate.
                deviceNames.Add (driverRoot.DeviceInstance.DeviceName);
            }

            if (driverRoot.ControllerInstance != null)
            {
                // Names are compared with List.Contains, which is case-sensitive. DeviceBase
                // lowercases names taken from the parameter XML but not station names.
                foreach (Device device in driverRoot.ControllerInstance.Devices)
                {
                    // Invalid if more than one device names are the same
                    if (deviceNames.Contains (device.DeviceName))
                    {
                        context.Log ("XmlGeneration.MultipleDeviceName", Syritia.Components.MessageSeverity.Error, device.DeviceName);
                        valid = false;
                    }
                    deviceNames.Add (device.DeviceName);

                    // Invalid if more than one AR user IDs are the same
                    if (deviceIds.Contains (device.ArUserId))
                    {
                        // Each occurrence is added to the list, so a third device with the same ID
                        // logs a further error.
                        context.Log ("XmlGeneration.MultipleDeviceId", Syritia.Components.MessageSeverity.Error, device.ArUserId);
                        valid = false;
                    }
                    deviceIds.Add (device.ArUserId);
                }
            }

            return valid;
        }
    }
}
