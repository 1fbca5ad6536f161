/*
 * Models the gateway-settings part of an EtherCAT–DeviceNet gateway in the merge tree. Comparison
 * and transport go through an EtherCatFdtDeviceNetGatewayConfigMergeService, which is built with a
 * fresh EtherCatConfigTransfer pipeline and this node's SignalMerger. The local difference flag is
 * cached on first read, and the overall flag also includes any child that differs. On sync, the
 * node emits its own merge task only when it differs locally, and then passes on its children's
 * tasks. Difference reporting is chosen by which side is virtual, not by the merge action.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeTasks;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.DeviceNet.MergeNodes
{
    /// <summary>
    /// The <see cref="IDeviceConfigMerge"/> implementation for
    /// the EtherCatDeviceNet Gateway Configuration.
    /// </summary>
    internal class DeviceNetGatewayConfigGatewayMergeNode : BaseConfigurationFieldbusMergeNode
    {
        /// <summary>
        /// Null until first read; after that it keeps either the virtual shortcut or the service
        /// result for the life of the node.
        /// </summary>
        private bool? areConfigurationsDifferent;

        private readonly IConfigMergeService mergeService;

        public DeviceNetGatewayConfigGatewayMergeNode(
            IFieldbusMergeNode parent,
            IDtmTreeNodeProxy target,
            IDtmTreeNodeProxy source)
            : base(
                parent,
                target,
                source)
        {
            // SignalMerger is read here, after the base constructor has run, so the service gets
            // whatever value the base set up.
            mergeService = new EtherCatFdtDeviceNetGatewayConfigMergeService(new EtherCatConfigTransfer(), SignalMerger);
        }

        public override bool AreConfigurationsDifferentLocal
        {
            get
            {
                // Unlike the device node, a virtual result is cached here too, so Target.IsVirtual
                // and Source.IsVirtual are checked only once.
                if (areConfigurationsDifferent == null)
                {
                    if (Target.IsVirtual || Source.IsVirtual)
                    {
                        areConfigurationsDifferent = true;
                    }
                    else
                    {
                        areConfigurationsDifferent = !mergeService.HasSameInformation(Source, Target);
                    }
                }

                return areConfigurationsDifferent.Value;
            }
        }

        public override bool AreConfigurationsDifferent
        {
            get
            {
                // Any stops at the first differing child, so the local comparison runs only when
                // no child differs.
                return Children.Any(x => x.AreConfigurationsDifferent)
                       || AreConfigurationsDifferentLocal;
            }
        }

        public override string Name => Resources.GatewaySettings;

        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            MergeAction mergeAction = GetMergeAction();
            switch (mergeAction)
            {
                case MergeAction.SyncDfToFdt:
                    // When only children differ, no task is created for this node and just the
                    // child tasks are yielded.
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

                    // Child tasks are yielded after this node's own task, so any consumer that
                    // keeps sequence order sees the parent first.
                    foreach (var childTask in ChildrenActionTasks)
                    {
                        yield return childTask;
                    }
                    break;

                case MergeAction.Add:
                    // A virtual parent routes the add to a VirtualNodeAddTask with Target cast via
                    // "as"; otherwise the service-backed task handles it.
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
                    // The exception is raised during enumeration, not when GetMergeActionTask is
                    // called.
                    throw new System.NotSupportedException();
            }
        }

        public override void InitializeChildrenList()
        {
            // Overridden with no work, so this node builds no child list here.
            return;
        }

        public override IEnumerable<IDifferenceInformation> GetDifferenceInformation(System.Predicate<DifferenceInformationType> filter)
        {
            // A virtual source means the settings exist only in the target, so one TargetOnly
            // entry is yielded. The source is checked before the target, so if both are virtual
            // only TargetOnly is reported.
            if (Source.IsVirtual)
            {
                yield return new DifferenceInformation(Target.DisplayName,
                                                       DifferenceInformationType.TargetOnly);
            }
            else if (Target.IsVirtual)
            {
                yield return new DifferenceInformation(Source.DisplayName,
                                                       DifferenceInformationType.SourceOnly);
            }
            else
            {
                // Service details come first, then the base class entries; both are passed the
                // same filter.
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
