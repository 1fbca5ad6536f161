/*
 * Carries out the merge action chosen for an EtherCAT communication node. ExecuteMerge returns a
 * delegate and does no work itself. When that delegate is invoked, Change passes source
 * information to the target through a DriverOptionsConfigMergeService, Add and Delete call the
 * base class routines, NoAction does nothing, and any other value throws.
 */
using System;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeTasks
{
    internal class EtherCatCommunicationMergeTask : DtmMergeActionTask
    {
        private readonly IMergeService mergeService;

        internal EtherCatCommunicationMergeTask(IFieldBusSignalMerger signalMerger, MergeAction mergeAction, IDtmTreeNodeProxy targetDtm, IDtmTreeNodeProxy sourceDtm) : base(signalMerger, mergeAction, targetDtm, sourceDtm)
        {
            mergeService = new DriverOptionsConfigMergeService();
        }

        /// <summary>
        /// MergeAction is read when the returned Action runs, not when ExecuteMerge is called.
        /// </summary>
        public override Action ExecuteMerge() => () => TransportInformation(MergeAction);

        public override string ToString()
        {
            // Produces text such as "Change:Target - {Target}, Source - {Source}", using each
            // proxy's own ToString.
            return $"{MergeAction}:{"Target"} - {Target}, {"Source"} - {Source}";
        }

        private void TransportInformation(MergeAction action)
        {
            switch (action)
            {
                case MergeAction.NoAction:
                    return;
                case MergeAction.Change:
                    mergeService.TransportInformation(action, Source, Target);
                    return;
                case MergeAction.Add:
                    AddExecute();
                    return;
                case MergeAction.Delete:
                    DeleteExecute();
                    return;
                default:
                    throw new ArgumentOutOfRangeException(nameof(action), action, null);
            }
        }
    }
}
