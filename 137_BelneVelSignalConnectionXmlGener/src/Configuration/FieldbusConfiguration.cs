using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.Configuration
{
    /// <summary>
    /// Fieldbus entry: address providers, files, gateway and device DTMs, driver and instance name.
    /// </summary>
    [DebuggerDisplay("Class = {Class} InstanceName = {InstanceName}")]
    public class FieldbusConfiguration
    {
        [XmlElement("AddressProvider")]
        public Collection<AddressProvider> AddressProviders { get; set; }
        [XmlAttribute("class")]
        public Common.Fieldbus Class { get; set; }
        [XmlElement("ConfigurationFile")]
        public Collection<ConfigurationFile> ConfigurationFiles { get; set; }
        [XmlElement("Gateway")]
        public Collection<GatewayDtm> Gateways { get; set; }
        [XmlElement("Device")]
        public Collection<DeviceDtm> Devices { get; set; }
        [XmlAttribute("driver")]
        public string Driver { get; set; }
        [XmlAttribute("instanceName")]
        public string InstanceName { get; set; }

        internal BelneVel.SignalConnection.Common.IBusAddressProvider GetAddressProvider(Atoms.Device.IDeviceController deviceController)
        {
            return GetAddressProvider(deviceController.FirmwareVersion, deviceController.GetProductClass());
        }

        /// <summary>
        /// Compares GUID values, so case and format of the ids do not matter; a malformed id throws
        /// FormatException.
        /// </summary>
        internal GatewayDtm GetGatewayDtm(string classId)
        {
            if (Gateways == null)
            {
                return null;
            }

            var matchingId = new Guid(classId);
            foreach (GatewayDtm gateway in Gateways)
            {
                if (new Guid(gateway.ClassId).Equals(matchingId))
                {
                    return gateway;
                }
            }
            return null;
        }

        /// <summary>
        /// Picks the device DTM with this class id and role; when several match, one whose fieldbus
        /// starts with the first six characters of the DTM's name is preferred.
        /// </summary>
        internal DeviceDtm GetDeviceDtm(IDtmProxy dtmProxy, Common.XmlGeneration.DeviceDtmRole deviceRole)
        {
            if (Devices == null)
            {
                return null;
            }

            Guid classIdGuid = new Guid(dtmProxy.ClassId);
            // The configured class id is compared as text with the GUID's default lowercase
            // hyphenated form, ignoring case.
            var matchingDevices = Devices.Where(d => string.Equals(d.ClassId,classIdGuid.ToString(), StringComparison.InvariantCultureIgnoreCase) && d.Role == deviceRole).ToList();

            // do we have more than one match, then try to get the special one where:
            if (matchingDevices.Count > 1)
            {
                foreach (var dev in matchingDevices)
                {
                    // the class id, the device name prefix and the fieldbus name do match.
                    // this check is used to get a special xml entry for devices with same class id 
                    // since the decision for FC or FCS devices is mode denpendand in ecat
                    if (dtmProxy.OriginalName.Length > 6 && dev.FieldBus.StartsWith(dtmProxy.OriginalName.Substring(0, 6)))
                        return dev;
                }
            }
            // since no special dtm was found, return the first one that matches the class id.
            // this is used to get the generic dtm info (not the special fc or fcs requirement).
            // or any other device dtm that does in it
            return matchingDevices.FirstOrDefault();
        }

        /// <summary>
        /// Creates a new provider instance each call from the class name of the first matching
        /// entry.
        /// </summary>
        private BelneVel.SignalConnection.Common.IBusAddressProvider GetAddressProvider(string softwareVersion, BelneVel.SignalConnection.Common.Configuration.ProductClass productClass)
        {
            foreach (AddressProvider version in AddressProviders)
            {
                foreach (BelneVel.SignalConnection.Common.Configuration.Product product in version.Products)
                {
                    if (product.Matches(softwareVersion, productClass))
                    {
                        return Common.ApplicationHelper.InstanciateClass<Common.IBusAddressProvider>(version.Name);
                    }
                }
            }
            return null;
        }
    }
}
