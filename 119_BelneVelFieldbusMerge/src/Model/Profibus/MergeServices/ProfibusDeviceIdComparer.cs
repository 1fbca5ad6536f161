/*
 * Compares the Profibus device ID of two EtherCAT-to-Profibus gateway DTMs and, when a pipeline is
 * supplied, queues a DeviceIdTransfer from the source for the later transport step.
 */
using System.Collections.Generic;
using BelneVel.CoreUtil.Diagnostics;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.Interfaces.Profibus;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartTransfer;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.Profibus.MergeServices
{
    internal class ProfibusDeviceIdComparer : IDetailedComparison<bool>
    {
        private readonly IPipeline<IEtherCatProfibusMasterGatewayDtm> transferPipe;

        private IEtherCatProfibusMasterGatewayDtm source;

        private IEtherCatProfibusMasterGatewayDtm target;

        public ProfibusDeviceIdComparer(
            IEtherCatProfibusMasterGatewayDtm source, 
            IEtherCatProfibusMasterGatewayDtm target,
            IPipeline<IEtherCatProfibusMasterGatewayDtm> transferPipeline)
        {
            this.source = source;
            this.target = target;
            this.transferPipe = transferPipeline;
        }

        public bool Execute(bool input)
        {
            // Null-conditional access makes a missing DTM count as a null ID. One null side
            // against a set ID is therefore a difference, while two null sides are not.
            if (target?.DeviceId != source?.DeviceId)
            {
                // Each call with differing IDs adds another transfer, which is why the merge
                // service clears the pipeline before rechecking.
                if (this.transferPipe != null)
                    this.transferPipe.Register(new DeviceIdTransfer(this.source));
                return false;
            }

            // Equal IDs pass the incoming result through unchanged, so an incoming false stays
            // false.
            return input;
        }

        public string Description { get => Resources.ProfibusAddress; }

        public IEnumerable<IDifferenceInformation> GetDetailChanges()
        {
            // Yields at most one entry, labelled with Description, with the target's ID first and
            // the source's second.
            if (source.DeviceId != target.DeviceId)
            {
                yield return new DifferenceInformation(this.Description, target.DeviceId, source.DeviceId);
            }
        }
    }
}
