/*
 * Immutable record of one safety device: its safety id, description, Guid, type index, product and
 * vendor ids, and whether the controller id is added. Only the description is null-checked. Zero
 * ids and an empty Guid are stored unchanged.
 */
namespace BelneVel.SafetyBusconfigService.Infrastructure.SafetyBusDescription.Model
{
    using System;
    using CoreUtil.Attributes;

    public class SafetyBusDescriptionDevice : ISafetyBusDescriptionDevice
    {
        #region Constructors

        [ExcludeFromAutomaticTest]
        public SafetyBusDescriptionDevice(bool addControllerId, uint safetyId, string description, Guid deviceGuid, uint deviceTypeIndex, uint productId, uint vendorId)
        {
            if (description == null)
            {
                throw new ArgumentNullException("description");
            }

            this.AddControllerId = addControllerId;
            this.SafetyId = safetyId;
            this.Description = description;
            this.DeviceGuid = deviceGuid;
            this.DeviceTypeIndex = deviceTypeIndex;
            this.ProductId = productId;
            this.VendorId = vendorId;
        }

        #endregion Constructors
        #region Properties

        public bool AddControllerId { get; }

        public string Description { get; }

        public Guid DeviceGuid { get; }

        public uint DeviceTypeIndex { get; }

        public uint ProductId { get; }

        public uint SafetyId { get; }

        public uint VendorId { get; }

        #endregion Properties
    }
}
