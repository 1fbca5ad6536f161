/*
 * Builds and writes the driver-8 PROFINET driver document from one communication DTM passed as the
 * target. Initialize always creates the Profinet part and adds a DeviceInstance only when the DTM
 * uses the device stack. It wraps each child DTM in a Device and creates a ControllerInstance only
 * when there is at least one such device. Validate then checks names and ids; any clash is logged,
 * and Initialize throws XmlGenerationException. WriteXml emits a Driver element whose children
 * appear in the order Version, Profinet, DeviceInstance, ControllerInstance, skipping any left
 * null.
 */
using System;
using System.Collections.ObjectModel;
using Syritia.Components;
using Syritia.Fdt.Container;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver8
{
     internal class PnioDriverRoot : IConfigurationDom, IXmlSerializable
    {
        #region Properties
        internal Profinet.PnioDriver7.Profinet Profinet { get; set; }
        internal ControllerInstance ControllerInstance  { get; set; }
        internal DeviceInstance DeviceInstance { get; set; }
        //Root
        internal uint LandaliaVersion { get; set; }

        internal Version Version { get; set; }

        #endregion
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

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            this.LandaliaVersion = 1;
            this.Version = new Version(string.Empty, string.Empty, 600);
            
            // A target that is not an IDtmProxy throws InvalidCastException here.
            var communicationDtm = (IDtmProxy) target;

            this.Profinet = new Profinet.PnioDriver7.Profinet(communicationDtm);
            if (communicationDtm.UseDeviceStack())
            {
                this.DeviceInstance = new DeviceInstance(communicationDtm, context);
            }

            var deviceList = new System.Collections.Generic.List<Device>();

            // A null or empty DtmChildren leaves the device list empty, so no ControllerInstance
            // is created.
            if (communicationDtm.DtmChildren!=null && communicationDtm.DtmChildren.Count != 0)
            {
                foreach (var device in communicationDtm.DtmChildren)
                {
                    deviceList.Add(new Device(device, context));
                }
            }

            if (deviceList.Count!=0)
            {
                this.ControllerInstance  = new ControllerInstance(communicationDtm)
                {
                    Devices = new Collection<Device>(deviceList)
                };
            }
            
            // Validation runs after the whole model is built, so every name and id clash is logged
            // before the throw.
            if(!Validate(this, context))
            {
                throw new XmlGenerationException("PNIODriver.xml");
            }
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Driver");
            // The schema location and landaliaVersion attributes must precede the Version child
            // element, since XmlWriter cannot add attributes after content.
            writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance",
               "/Roboter/Config/System/Common/Schemes/PNIODriver.xsd");

            writer.WriteStartAttribute("landaliaVersion");
            writer.WriteValue(this.LandaliaVersion);
            writer.WriteEndAttribute();

            // Null parts are skipped, so a setup without child devices writes no
            // ControllerInstance, and one without the device stack writes no DeviceInstance.
            this.Version?.WriteXml(writer);

            this.Profinet?.WriteXml(writer);

            this.DeviceInstance?.WriteXml(writer);

            this.ControllerInstance ?.WriteXml(writer);

            writer.WriteEndElement();
        }
        #endregion

        #region private methods
        /// <summary>
        /// Names must be unique across the Profinet part and all controller devices, and ArUserId
        /// only across devices; DeviceInstance is not checked. Each repeat is checked against all
        /// earlier entries, so three devices with one name log two errors, and a device named like
        /// the Profinet part logs one.
        /// </summary>
        private static bool Validate(PnioDriverRoot driverRoot, IXmlGenerationContext context)
        {
            bool result = true;
            var deviceNameList = new System.Collections.Generic.List<string>();
            var deviceIdList = new System.Collections.Generic.List<uint>();

            //KSPS
            if (driverRoot.Profinet != null)
            {
                if (string.IsNullOrEmpty(driverRoot.Profinet.DeviceName))
                {
                    context.Log("XmlGeneration.EmptyProfinetDeviceName", MessageSeverity.Error);
                    result = false;
                }

                // The name is added even when null or empty, so a device with an empty name then
                // also logs a duplicate.
                deviceNameList.Add(driverRoot.Profinet.DeviceName);
                //No ID anymore for the KSPS
            }

            //RobotNetwork
            if (driverRoot.ControllerInstance  != null)
            {
                // Devices is never null here, because Initialize creates ControllerInstance only
                // together with a non-empty device collection.
                foreach (var device in driverRoot.ControllerInstance .Devices)
                {
                    if (deviceNameList.Contains(device.DeviceName))
                    {
                        context.Log("XmlGeneration.MultipleDeviceName", MessageSeverity.Error, new object[] { device.DeviceName });
                        result = false;
                    }
                    deviceNameList.Add(device.DeviceName);

                    if (deviceIdList.Contains(device.ArUserId))
                    {
                        context.Log("XmlGeneration.MultipleDeviceId", MessageSeverity.Error, new object[] { device.ArUserId });
                        result = false;
                    }
                    deviceIdList.Add(device.ArUserId);
                }
            }
            return result;
        }
        #endregion
    }
}
