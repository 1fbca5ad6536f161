/*
 * Models the slaves-settings part of an EtherCAT–DeviceNet gateway in the merge tree. It compares
 * and reports the gateway's DeviceNet device-setting lists through an
 * EtherCatFdtDeviceNetSlavesConfigMergeService, built with a fresh EtherCatConfigTransfer. The
 * local difference flag is computed once and cached, a virtual side counts as different, and the
 * overall flag adds any differing child. On sync, the node emits its own EtherCatDeviceMergeTask
 * only when it differs locally, followed by its children's tasks. Add and delete produce a single
 * task, and difference entries are chosen by which side is virtual.
 */
using System.Collections.Generic;
using System.Linq;

using Syritia.Fdt.Container;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Model.DeviceNet.MergeServices;
using BelneVel.FieldbusMerge.Model.DeviceNet.MergeTasks;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeTasks;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.DeviceNet.MergeNodes
{
    /// <summary>
    /// The <see cref="IDeviceConfigMerge"/> implementation for
    /// the EtherCatDeviceNet Gateway Slaves Settings.
    /// </summary>
    internal class DeviceNetGatewayConfigSlavesMergeNode : BaseConfigurationFieldbusMergeNode
    {
        /// <summary>
        /// Set on first read and never reset. It holds true for a virtual side, otherwise the
        /// negated service comparison.
        /// </summary>
        private bool? areConfigurationsDifferent;

        private readonly IConfigMergeService mergeService;

        public DeviceNetGatewayConfigSlavesMergeNode(
            IFieldbusMergeNode parent,
            IDtmTreeNodeProxy target,
            IDtmTreeNodeProxy source)
            : base(
                parent,
                target,
                source)
        {
            // Unlike the gateway-settings node, this service is not given the SignalMerger.
            mergeService = new EtherCatFdtDeviceNetSlavesConfigMergeService(new EtherCatConfigTransfer());
        }

        public override bool AreConfigurationsDifferentLocal
        {
            get
            {
                if(areConfigurationsDifferent == null)
                {
                    if (Target.IsVirtual || Source.IsVirtual)
                    {
                        areConfigurationsDifferent = true;
                    }
                    else
                    {
                        // The service runs an EtherCatConfigComparison pipeline started with true.
                        // Its registered comparer turns the result false as soon as any device
                        // setting differs by position.
                        areConfigurationsDifferent = !mergeService.HasSameInformation(Source, Target);
                    }
                }

                return areConfigurationsDifferent.Value;
            }
        }

        public override string Name => Resources.SlavesSettings;

        public override bool AreConfigurationsDifferent
        {
            get
            {
                // A differing child is enough, and in that case the local comparison is skipped by
                // short-circuit.
                return Children.Any(x => x.AreConfigurationsDifferent)
                       || AreConfigurationsDifferentLocal;
            }
        }

        public override void InitializeChildrenList()
        {
            // Overridden with no work, so no child list is built by this node.
            return;
        }

        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            MergeAction mergeAction = GetMergeAction();
            switch (mergeAction)
            {
                case MergeAction.SyncDfToFdt:
                    // The local check keeps a node whose slave list matches from producing a task
                    // when only children differ.
                    if (AreConfigurationsDifferentLocal)
                    {
                        yield return
                            new EtherCatDeviceMergeTask(
                                SignalMerger,
                                mergeService,
                                mergeAction,
                                Target,
                                Source);
                    }

                    // Child tasks always follow this node's own task in the yielded sequence.
                    foreach (var childTask in ChildrenActionTasks)
                    {
                        yield return childTask;
                    }
                    break;

                case MergeAction.Add:
                    // A virtual parent means the target side is only a placeholder, so the add is
                    // handed to a VirtualNodeAddTask with Target cast via "as".
                    if (Target.Parent.IsVirtual)
                    {
                        yield return
                            new VirtualNodeAddTask(
                                SignalMerger,
                                Target as VirtualDtmTreeNodeProxy);
                    }
                        else
                    {
                        yield return
                            new EtherCatDeviceMergeTask(
                                SignalMerger,
                                mergeService,
                                mergeAction,
                                Target,
                                Source);
                    }
                    break;

                case MergeAction.Delete:
                    yield return
                        new EtherCatDeviceMergeTask(
                            SignalMerger,
                            mergeService,
                            mergeAction,
                            Target,
                            Source);
                    break;

                case MergeAction.CheckPreconditions:
                    break;

                default:
                    // The exception surfaces only when the sequence is enumerated.
                    throw new System.NotSupportedException();
            }
        }

        public override IEnumerable<IDifferenceInformation> GetDifferenceInformation(
            System.Predicate<DifferenceInformationType> filter)
        {
            // Source is tested first: if both sides are virtual, one TargetOnly entry is reported.
            if (Source.IsVirtual)
            {
                yield return new DifferenceInformation(
                    Target.DisplayName,
                    DifferenceInformationType.TargetOnly);
            }
            else if(Target.IsVirtual)
            {
                yield return new DifferenceInformation(
                    Source.DisplayName,
                    DifferenceInformationType.SourceOnly);
            }
            else
            {
                // The service yields at most one entry. A single change is passed as is, while two
                // or more are grouped under the comparer's description as one Modified entry.
                foreach (var info in mergeService.GetDetailedDifferencesInformation(filter, Source, Target))
                {
                    yield return info;
                }

                foreach (var info in base.GetDifferenceInformation(filter))
                {
                    yield return info;
                }
            }
        }
    }
}
