/*
 * Compares the FDT configuration of an EtherCAT device on the target and source sides and reports
 * it as a single leaf of the merge tree. It follows the same pattern as the driver options node
 * but uses an EtherCatFdtConfigMergeService bound to the node's SignalMerger. The comparison is
 * cached after the first read, a virtual side always counts as different, and only a Change action
 * yields a task: a DriverOptionsMergeTask that carries this service.
 */
using System;
using System.Collections.Generic;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeTasks;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeNodes
{
    internal class EtherCatDeviceConfigMergeNode : BaseConfigurationFieldbusMergeNode
    {
        private readonly IConfigMergeService mergeService;

        public EtherCatDeviceConfigMergeNode(IFieldbusMergeNode parent, IDtmTreeNodeProxy target, IDtmTreeNodeProxy source) : base(parent, target, source)
        {
            mergeService = new EtherCatFdtConfigMergeService(SignalMerger);
        }

        /// <summary>
        /// This node has no children, so its overall difference equals the local comparison.
        /// </summary>
        public override bool AreConfigurationsDifferent => AreConfigurationsDifferentLocal;

        public override bool AreConfigurationsDifferentLocal
        {
            get
            {
                // A virtual side means the configuration exists on one side only. This is reported
                // before the cache is consulted and is never stored in it.
                if (Target.IsVirtual || Source.IsVirtual)
                {
                    return true;
                }

                if (!areConfigurationsDifferent.HasValue)
                {
                    areConfigurationsDifferent = !mergeService.HasSameInformation(Source, Target);
                }

                return areConfigurationsDifferent.Value;
            }
        }

        public override System.Drawing.Icon Icon => Resources.DriverOptions;

        public override string Name => Resources.EtherCat_DeviceConfigNode;

        public override IEnumerable<IDifferenceInformation> GetDifferenceInformation(Predicate<DifferenceInformationType> filter)
        {
            switch (GetMergeAction())
            {
                case MergeAction.NoAction:
                    yield break;

                case MergeAction.Change:
                    // Change lists the service's detailed differences, filtered by the caller. Add
                    // and Delete produce one entry named after the side that holds the device.
                    foreach (var difference in mergeService.GetDetailedDifferencesInformation(filter, Source, Target))
                    {
                        yield return difference;
                    }

                    break;

                case MergeAction.Add:
                    yield return new DifferenceInformation(Source.DisplayName, DifferenceInformationType.Added);
                    break;

                case MergeAction.Delete:
                    yield return new DifferenceInformation(Target.DisplayName, DifferenceInformationType.OnlyInOld);
                    break;
            }
        }

        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            var mergeAction = GetMergeAction();

            switch (mergeAction)
            {
                case MergeAction.Change:
                    yield return new DriverOptionsMergeTask(SignalMerger, mergeService, mergeAction, Target, Source);
                    break;
                // NoAction, Add and Delete yield no task from this node.
                case MergeAction.NoAction:
                case MergeAction.Add:
                case MergeAction.Delete:
                    break;
            }
        }

        /// <summary>
        /// Cached comparison result. It stays null until the first read with two real nodes.
        /// </summary>
        private bool? areConfigurationsDifferent;
    }
}
