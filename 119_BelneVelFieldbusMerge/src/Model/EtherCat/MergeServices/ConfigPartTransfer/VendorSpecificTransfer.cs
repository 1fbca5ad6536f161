/*
 * A transform step queued by VendorSpecificComparer when the VendorSpecific values differ. It
 * assigns the source value to the target bus and returns the config for chaining.
 */
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartTransfer
{
    internal class VendorSpecificTransfer: ITransform<IEtherCatConfig>
    {
        private readonly VendorSpecific sourceVendorSpecific;

        internal VendorSpecificTransfer(VendorSpecific vendorSpecific)
        {
            sourceVendorSpecific = vendorSpecific;
        }

        public IEtherCatConfig Execute(IEtherCatConfig input)
        {
            input.EtherCatUserDefinedBus.VendorSpecific = sourceVendorSpecific;
            return input;
        }
    }
}
