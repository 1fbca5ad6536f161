/*
 * Holds the device-controller section of the configuration: applications, communication DTM
 * classes and fieldbusses. It answers lookups for a given controller or DTM. Most lookups walk the
 * lists in document order and return the first entry whose Product rules match the controller's
 * firmware version and product class, or null. Applications are indexed by adapter name on the
 * first GetApplication call, and that index is kept from then on. GetFieldbus first filters
 * fieldbusses by controller and then selects one by fieldbus class.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using Syritia.SignalConnection;
using BelneVel.Atoms.Device;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.Configuration;

namespace BelneVel.SignalConnection.XmlGeneration.Configuration
{
    public class DeviceControllerConfiguration
    {
        /// <summary>
        /// Built from Applications on first use and never rebuilt, so changes to Applications after
        /// the first GetApplication call are not seen.
        /// </summary>
        private IDictionary<string, ApplicationConfiguration> applications = null;
        [XmlArray("Applications")]
        [XmlArrayItem("Application")]
        public Collection<ApplicationConfiguration> Applications { get; set; }
        [XmlArray("CommunicationDtms")]
        [XmlArrayItem("DtmClass")]
        public Collection<CommunicationDtm> CommunicationDtms { get; set; }
        [XmlArray("Fieldbusses")]
        [XmlArrayItem("Fieldbus")]
        public Collection<FieldbusConfiguration> Fieldbusses { get; set; }

        /// <summary>
        /// Returns the first CommunicationDtm whose Products match the controller's firmware
        /// version and product class, by delegating to GetCommunicationDtm.
        /// </summary>
        internal CommunicationDtm GetAddressProvider(IDeviceController iDeviceController)
        {
            return GetCommunicationDtm(iDeviceController.FirmwareVersion, iDeviceController.GetProductClass());
        }

        internal ApplicationConfiguration GetApplication(ISignalProvider signalProvider)
        {
            if (applications == null)
            {
                applications = new Dictionary<string, ApplicationConfiguration>();
                // Dictionary.Add throws on a duplicate or null Adapter, so every application must
                // name a distinct adapter.
                foreach (ApplicationConfiguration application in Applications)
                {
                    applications.Add(application.Adapter, application);
                }
            }
            string systemName = signalProvider.SystemName;
            // Looks up the key with the default string comparer, which is ordinal and
            // case-sensitive. An unknown system name returns null instead of throwing.
            if (!applications.ContainsKey(systemName))
            {
                return null;
            }
            return applications[systemName];
        }

        /// <summary>
        /// A Dtm entry matches when each criterion it sets equals the instance's value: a non-empty
        /// class id, a non-empty name, or both. An entry that sets neither matches any DTM. The
        /// owning CommunicationDtm is returned only if one of its Products also matches the
        /// controller; otherwise the search moves on.
        /// </summary>
        internal CommunicationDtm GetDtm(IDtmProxy dtm, IDeviceController iDeviceController)
        {
            // No dtm, no config.
            if (dtm == null || iDeviceController == null || dtm.EncapsulatedObject == null)
            {
                return null;
            }
            string originalName = dtm.OriginalName;
            // The class id comes from the GUID of the wrapped object's runtime type.
            System.Guid classId = dtm.EncapsulatedObject.GetType().GUID;
            // Find the configuration
            foreach(CommunicationDtm device in CommunicationDtms)
            {
                foreach (Dtm product in device.Dtms)
                {
                    bool matches = true;
                    // Guid.Empty leaves the class id unconstrained. For example, an entry with
                    // only a name matches any DTM whose OriginalName equals that name exactly.
                    if (!product.ClassId.Equals(System.Guid.Empty))
                    {
                        matches &= product.ClassId.Equals(classId);
                    }
                    if (!string.IsNullOrEmpty(product.OriginalName))
                    {
                        matches &= (product.OriginalName == originalName);
                    }
                    if (matches)
                    {
                        // The first matching product returns this whole CommunicationDtm.
                        foreach (Product controller in device.Products)
                        {
                            if (controller.Matches(iDeviceController.FirmwareVersion, iDeviceController.GetProductClass()))
                            {
                                return device;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Maps fieldbus class to configuration, keeping only entries with an address provider for
        /// this controller, then looks up the requested class and returns null if it is absent. If
        /// two available entries share a class, the later one in document order wins, because the
        /// indexer overwrites.
        /// </summary>
        internal FieldbusConfiguration GetFieldbus(Common.Fieldbus fieldbus, IDeviceController deviceController)
        {
            var availableFieldbusses = new Dictionary<Common.Fieldbus, FieldbusConfiguration>();
            foreach (FieldbusConfiguration current in Fieldbusses)
            {
                if (IsFieldbusForControllerVersionAvailable(deviceController, current))
                {
                    availableFieldbusses[current.Class] = current;
                }
            }

            FieldbusConfiguration specificFieldbus;
            if (availableFieldbusses.TryGetValue(fieldbus, out specificFieldbus))
            {
                return specificFieldbus;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns true as soon as any AddressProvider of the entry lists a Product that matches
        /// the controller's firmware version and product class.
        /// </summary>
        private bool IsFieldbusForControllerVersionAvailable(IDeviceController deviceController,
                                                             FieldbusConfiguration current)
        {
            foreach (AddressProvider version in current.AddressProviders)
            {
                if (version.Products.Any(v => v.Matches(deviceController.FirmwareVersion, deviceController.GetProductClass())))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same first-match scan as ConfigurationFile.GetProvider, but over the
        /// communication DTM classes.
        /// </summary>
        private CommunicationDtm GetCommunicationDtm(string softwareVersion, ProductClass productClass)
        {
            foreach(CommunicationDtm dtm in CommunicationDtms)
            {
                foreach (Product product in dtm.Products)
                {
                    if (product.Matches(softwareVersion, productClass))
                    {
                        return dtm;
                    }
                }
            }
            return null;
        }
    }
}
