/*
 * A transform step that assigns the DistributedClock captured at construction to the
 * EtherCatUserDefinedBus of the incoming config. It returns the same config so pipeline steps can
 * chain.
 */
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartTransfer
{
    internal class DistributedClockTransfer: ITransform<IEtherCatConfig>
    {
        private readonly DistributedClock distributedClock;
        internal DistributedClockTransfer(DistributedClock distributedClockSource)
        {
            distributedClock = distributedClockSource;
        }

        public IEtherCatConfig Execute(IEtherCatConfig input)
        {
            // This replaces whatever DistributedClock the target bus had before, and it requires
            // the target's EtherCatUserDefinedBus to be non-null.
            input.EtherCatUserDefinedBus.DistributedClock = distributedClock;
            return input;
        }
    }
}
