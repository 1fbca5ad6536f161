/*
 * One step of the boolean comparison pipeline. It checks whether the source and target
 * VendorSpecific values are equal using ==. When they differ, it queues a VendorSpecificTransfer
 * carrying the source value on the transfer pipeline and forces the result to false.
 * GetDetailChanges reports the same mismatch as one difference record.
 */
using System;
using System.Collections.Generic;

using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartTransfer;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.FieldbusMerge.Utils;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartComparison
{
    internal class VendorSpecificComparer : IDetailedComparison<bool>
    {
        private readonly VendorSpecific sourceVendorSpecific;
        private readonly IPipeline<IEtherCatConfig> transferPipe;
        /// <summary>
        /// The lambda reads both configs again on every call, so it reflects changes made after
        /// construction. In contrast, sourceVendorSpecific is captured once here.
        /// </summary>
        private readonly Func<bool> vendorSpecificCompare;

        public IEnumerable<IDifferenceInformation> GetDetailChanges()
        {
            // Yields a single description-only record when the values differ, and nothing when
            // they are equal.
            if (!vendorSpecificCompare())
            {
                yield return new DifferenceInformation(Description);
            }
        }

        /// <summary>
        /// EtherCatConfigComparison.RegisterInstance creates this class through
        /// Activator.CreateInstance with these three arguments, so this parameter order must be
        /// kept.
        /// </summary>
        public VendorSpecificComparer(IEtherCatConfig source, IEtherCatConfig target,
            IPipeline<IEtherCatConfig> transferPipeline)
        {
            sourceVendorSpecific = source.EtherCatUserDefinedBus.VendorSpecific;
            vendorSpecificCompare =
                () => source.EtherCatUserDefinedBus.VendorSpecific == target.EtherCatUserDefinedBus.VendorSpecific;
            transferPipe = transferPipeline;
        }
        public bool Execute(bool input)
        {
            // When the values are equal, the input passes through unchanged, so an earlier false
            // stays false. When they differ, the method returns false whatever the input was. For
            // example, input true with differing values gives false and one queued transfer.
            if (vendorSpecificCompare())
            {
                return input;
            }

            transferPipe.Register(new VendorSpecificTransfer(sourceVendorSpecific));
            return false;
        }
        public string Description => Resources.VendorSpecificComparerDescription;
    }
}
