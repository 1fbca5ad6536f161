/*
 * A transform step that copies eleven identity settings from a source EtherCATDeviceIdentity onto
 * the target's existing identity object. These cover the vendor, product, revision and serial
 * checks, the name, the bus address, the alias and several flags.
 */
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartTransfer
{
    internal class EtherCatDeviceIdentityTransfer: ITransform<IEtherCatConfig>
    {
        private readonly EtherCATDeviceIdentity sourceDeviceIdentity;
        internal EtherCatDeviceIdentityTransfer(EtherCATDeviceIdentity source)
        {
            sourceDeviceIdentity = source;
        }

        public IEtherCatConfig Execute(IEtherCatConfig input)
        {
            // The target's identity object is modified in place, so it must be non-null. Any
            // member not assigned below keeps the value the target already had.
            var targetDeviceIdentity = input.EtherCatUserDefinedBus.EtherCATDeviceIdentity;
            targetDeviceIdentity.checkVendorId = sourceDeviceIdentity.checkVendorId;
            targetDeviceIdentity.checkProductCode = sourceDeviceIdentity.checkProductCode;
            targetDeviceIdentity.checkRevisionNumber = sourceDeviceIdentity.checkRevisionNumber;
            targetDeviceIdentity.checkSerialNumber = sourceDeviceIdentity.checkSerialNumber;
            targetDeviceIdentity.disconnectable = sourceDeviceIdentity.disconnectable;
            targetDeviceIdentity.fdt_name = sourceDeviceIdentity.fdt_name;
            targetDeviceIdentity.useLrdLwr = sourceDeviceIdentity.useLrdLwr;
            targetDeviceIdentity.physics = sourceDeviceIdentity.physics;
            targetDeviceIdentity.serialNumber = sourceDeviceIdentity.serialNumber;
            targetDeviceIdentity.fdt_busAddress = sourceDeviceIdentity.fdt_busAddress;
            targetDeviceIdentity.alias = sourceDeviceIdentity.alias;

            return input;
        }
    }
}
