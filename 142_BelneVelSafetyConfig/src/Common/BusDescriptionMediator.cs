/*
 * Builds SafetyDevice objects by pairing devices from the safety bus description with device
 * descriptions from the repository. Lookups by GUID, or by vendor, product and device-type index,
 * search the own controller first and then every bus device in bus order, and take the first
 * match. Bus lists come from one of two sources. One is the description itself, optionally
 * filtered to devices that appear in the controller's field bus node tree. The other is the user
 * bus configurations, read through a delegate the caller supplies. The provider and repository are
 * required; the device controller is optional and only drives that filtering.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.SafetyBusconfigService.Infrastructure.SafetyBusDescription;
using BelneVel.SafetyBusconfigService.Infrastructure.SafetyBusDescription.Model;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.Common.Descriptions;
using BelneVel.SafetyConfig.Common.Descriptions.Model;

namespace BelneVel.SafetyConfig.Common
{
    /// <summary>
    /// Joins the safety bus description of a firmware version with the device descriptions: it
    /// builds the safety devices of the own controller and of each safety bus.
    /// </summary>
    public class BusDescriptionMediator : IBusDescriptionParser
    {
        private readonly ISafetyBusDescriptionProvider provider;
        private readonly IDeviceDescriptionRepository repository;
        /// <summary>
        /// Null when the two-argument constructor is used; GetSafetyBusDevices then keeps every
        /// described device.
        /// </summary>
        private readonly IDeviceController deviceController;

        public BusDescriptionMediator(ISafetyBusDescriptionProvider provider, IDeviceDescriptionRepository repository)
            : this(provider, repository, null)
        {
        }

        public BusDescriptionMediator(ISafetyBusDescriptionProvider provider, IDeviceDescriptionRepository repository, IDeviceController deviceController)
        {
            this.provider = provider ?? throw new ArgumentNullException(nameof(provider));
            this.repository = repository ?? throw new ArgumentNullException(nameof(repository));
            this.deviceController = deviceController;
        }

        /// <summary>
        /// Depth-first search for the node whose "DeviceGuid" property is the given device; null
        /// when there is none.
        /// </summary>
        public static IFieldBusNode GetFieldBusNodeByDeviceId(IDomainObjectList<IFieldBusNode> nodes, Guid deviceId)
        {
            // A null child list ends that branch of the search, so leaf nodes with no ChildNodes
            // need no special case.
            if (nodes == null)
            {
                return null;
            }

            foreach (IFieldBusNode node in nodes)
            {
                // A node with no properties root, no property, or a value that does not parse as a
                // GUID is not a match, but its children are still searched.
                string value = node.PropertiesRoot?.GetValue<string>("DeviceGuid");
                if (value != null && Guid.TryParse(value, out Guid guid) && guid == deviceId)
                {
                    return node;
                }

                // The first match in pre-order wins: a node is tested before its children, and an
                // earlier sibling's whole subtree before any later sibling.
                IFieldBusNode child = GetFieldBusNodeByDeviceId(node.ChildNodes, deviceId);
                if (child != null)
                {
                    return child;
                }
            }

            return null;
        }

        public SafetyDevice GetOwnController()
        {
            // Gives null when the description has no own controller, because CreateSafetyDevice
            // passes null through.
            return this.CreateSafetyDevice(this.provider.OwnController);
        }

        public SafetyDevice GetSafetyDevice(Guid deviceId)
        {
            // AllDevices lists the own controller first, so a GUID shared by it and a bus device
            // resolves to the controller.
            ISafetyBusDescriptionDevice device = this.AllDevices().FirstOrDefault(d => d.DeviceGuid == deviceId);
            return device == null ? null : this.CreateSafetyDevice(device);
        }

        public Guid GetSafetyDeviceGuid(uint vendorId, uint productId, uint deviceTypeIndex)
        {
            ISafetyBusDescriptionDevice device = this.AllDevices().FirstOrDefault(
                d => d.VendorId == vendorId && d.ProductId == productId && d.DeviceTypeIndex == deviceTypeIndex);
            // No match yields Guid.Empty rather than null, so callers must compare against
            // Guid.Empty.
            return device?.DeviceGuid ?? Guid.Empty;
        }

        public string GetDeviceSafetyId(uint vendorId, uint productId, uint deviceTypeIndex)
        {
            ISafetyBusDescriptionDevice device = this.AllDevices().FirstOrDefault(
                d => d.VendorId == vendorId && d.ProductId == productId && d.DeviceTypeIndex == deviceTypeIndex);
            // No match yields an empty string; otherwise SafetyId is rendered with its ToString.
            return device?.SafetyId.ToString() ?? string.Empty;
        }

        /// <summary>
        /// The buses of the description with the devices present in the controller's bus
        /// configuration (all described devices when no controller is known).
        /// </summary>
        public IList<FieldBus<SafetyDevice>> GetSafetyBusDevices(bool ignoreBusesWithoutDevices)
        {
            var result = new List<FieldBus<SafetyDevice>>();
            foreach (ISafetyBusDescriptionBus bus in this.provider.Buses)
            {
                var fieldBus = new FieldBus<SafetyDevice>(bus.BusDriverName, bus.SharedMemoryName, bus.BusDriverId);
                foreach (ISafetyBusDescriptionDevice device in bus.Devices)
                {
                    // A device is kept when there is no controller, or when some node in the
                    // controller's field bus tree carries the device's GUID.
                    if (this.deviceController == null || GetFieldBusNodeByDeviceId(this.deviceController.FieldBusNodes, device.DeviceGuid) != null)
                    {
                        fieldBus.Devices.Add(this.CreateSafetyDevice(device));
                    }
                }

                // Example: for a bus whose two devices are both missing from the node tree, true
                // drops the bus and false returns it with an empty device list.
                if (!ignoreBusesWithoutDevices || fieldBus.Devices.Count > 0)
                {
                    result.Add(fieldBus);
                }
            }

            return result;
        }

        /// <summary>
        /// The buses configured by the user: for each bus with a user configuration the given
        /// reader returns its devices, which are matched with their device descriptions.
        /// </summary>
        public IList<FieldBus<SafetyDevice>> LoadUserBusConfiguration(
            Func<string, string, string, ReadOnlyCollection<BusConfigDeviceData>> getBusConfig)
        {
            if (getBusConfig == null)
            {
                throw new ArgumentNullException(nameof(getBusConfig));
            }

            var result = new List<FieldBus<SafetyDevice>>();
            // Only buses flagged for user configuration are read.
            foreach (ISafetyBusDescriptionBus bus in this.provider.Buses.Where(b => b.UserConfigFlag != BusInstanceUserConfigFlag.NONE))
            {
                // The third delegate argument is the user config file name, falling back to the
                // bus driver name when that name is null or empty.
                string fileNameOrBusDriverName = string.IsNullOrEmpty(bus.UserConfigFileName) ? bus.BusDriverName : bus.UserConfigFileName;
                ReadOnlyCollection<BusConfigDeviceData> devices = getBusConfig(bus.SharedMemoryName, bus.BusDriverName, fileNameOrBusDriverName);
                // A null result leaves the bus out entirely, while an empty collection still
                // yields a bus with no devices.
                if (devices == null)
                {
                    continue;
                }

                var fieldBus = new FieldBus<SafetyDevice>(bus.BusDriverName, bus.SharedMemoryName, bus.BusDriverId);
                foreach (BusConfigDeviceData data in devices)
                {
                    // Uses the revision from the user data rather than the newest one, and these
                    // devices get BusConfigData but not SafetyId or AddControllerId.
                    DeviceDescription description = this.repository.GetDevice(data.VendorId, data.ProductId, data.Revision);
                    fieldBus.Devices.Add(new SafetyDevice(data.Name, data.DevGuid, description) { BusConfigData = data });
                }

                result.Add(fieldBus);
            }

            return result;
        }

        private IEnumerable<ISafetyBusDescriptionDevice> AllDevices()
        {
            IEnumerable<ISafetyBusDescriptionDevice> busDevices = this.provider.Buses.SelectMany(b => b.Devices);
            // The own controller is prepended only when present, so lookups never meet a null
            // element from it.
            return this.provider.OwnController == null ? busDevices : new[] { this.provider.OwnController }.Concat(busDevices);
        }

        private SafetyDevice CreateSafetyDevice(ISafetyBusDescriptionDevice device)
        {
            if (device == null)
            {
                return null;
            }

            // The bus description names no revision: the newest description of the device is used.
            DeviceDescription description = this.repository.GetDevice(device.VendorId, device.ProductId, uint.MaxValue);
            // Name and GUID come from the bus description; SafetyId and AddControllerId are copied
            // across as well.
            return new SafetyDevice(device.Description, device.DeviceGuid, description)
            {
                SafetyId = device.SafetyId,
                AddControllerId = device.AddControllerId
            };
        }
    }
}
