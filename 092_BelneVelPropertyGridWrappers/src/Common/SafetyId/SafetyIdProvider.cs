/*
 * Looks up a device's safety ID from its field bus description. It finds the controller's bus
 * topology through the object store's IMadaServicesFactory and locates the matching topology node.
 * It then asks a bus description mediator for the ID by vendor ID, product code and family
 * occurrence. A missing controller, description, service or node yields an empty string.
 */
using System;
using System.IO;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Algorithms.Topology;
using BelneVel.Common.ResourceAccess;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.SafetyBusconfigService.Infrastructure.SafetyBusDescription;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.Descriptions;

namespace BelneVel.PropertyGridWrappers.Common.SafetyId
{
    public partial class SafetyIdProvider : ISafetyIdProvider
    {
        private readonly IDeviceController deviceController;

        public SafetyIdProvider(IDeviceController deviceController)
        {
            this.deviceController = deviceController;
        }

        public string GetSafetyId(IFieldBusDescription fieldBusDescription)
        {
            if (deviceController == null || fieldBusDescription == null)
            {
                return string.Empty;
            }

            var madaServicesFactory = ObjectStore?.GetService<IMadaServicesFactory>();
            var madaServices = madaServicesFactory?.GetMadaServices(deviceController);
            if (madaServices == null)
            {
                return string.Empty;
            }

            // ResolveDeviceFamily is passed along as a callback taking a vendor ID and product
            // code.
            var busTopology = madaServices.GetControllerBusTopology(deviceController, ResolveDeviceFamily);

            var busNode = busTopology.GetTopologyNode(fieldBusDescription);
            return busNode != null ? GetSafetyId(busNode) : string.Empty;
        }

        private BusDescriptionMediator GetBusDescriptionMediator()
        {
            // A new mediator is built on each call, with the repository from
            // DeviceDescriptionRepositoryCache for the assembly directory and current culture. Bus
            // descriptions come from the Config folder beside the assembly for the controller's
            // firmware version, which must parse as a Version.
            var repository = DeviceDescriptionRepositoryCache.GetCachedRepository(
                SCHelpers.GetAssemblyDir(),
                CultureSwitch.CurrentCulture);
            return new BusDescriptionMediator(
                new SafetyBusDescriptionProvider(
                    Path.Combine(SCHelpers.GetAssemblyDir(), "Config"),
                    new Version(deviceController.FirmwareVersion)),
                repository);
        }

        private string GetSafetyId(IEtherCatTopologyNode busNode)
        {
            return GetBusDescriptionMediator().GetDeviceSafetyId(busNode.VendorId, busNode.ProductCode, (uint) busNode.FamilyOccurrence);
        }

        private string ResolveDeviceFamily(int vendorId, int productCode)
        {
            var guid = GetBusDescriptionMediator().GetSafetyDeviceGuid((uint) vendorId, (uint) productCode, 0);

            // Falls back to vendor and product joined by an arrow when no safety device GUID is
            // known, e.g. 2 and 4660 give "2->4660".
            return guid != Guid.Empty ? guid.ToString() : vendorId + "->" + productCode;
        }
    }
}
