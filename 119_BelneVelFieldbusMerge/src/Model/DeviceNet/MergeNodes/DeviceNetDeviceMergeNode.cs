/*
 * Represents one DeviceNet slave device in the merge tree. It compares the source and target nodes
 * through a DeviceNetFdtConfigMergeService and turns the node's merge action into merge tasks and
 * difference entries. The comparison result is worked out at most once per instance and then
 * cached, but a virtual node on either side counts as different without any comparison.
 * GetMergeActionTask and GetDifferenceInformation both switch on GetMergeAction(). Sync, add and
 * delete mostly yield a DeviceNetDeviceMergeTask, while sync differences come first from the
 * service and then from the base class. Both methods are iterators, so nothing in them runs until
 * the caller enumerates.
 */
using System.Collections.Generic;
using System.Drawing;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.FieldbusMerge.Model.DeviceNet.MergeServices;
using BelneVel.FieldbusMerge.Model.DeviceNet.MergeTasks;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.DeviceNet.MergeNodes
{
    /// <summary>
    /// The <see cref="IDeviceConfigMerge"/> implementation for
    /// the DeviceNet Slaves devices.
    /// </summary>
    internal class DeviceNetDeviceMergeNode : BaseConfigurationFieldbusMergeNode
    {
        /// <summary>
        /// Cached comparison result. It stays null until the first non-virtual read and is never
        /// cleared, so later changes to either node are not seen again.
        /// </summary>
        private bool? areConfigurationsDifferent;

        private readonly IConfigMergeService mergeService;

        public DeviceNetDeviceMergeNode(
            IFieldbusMergeNode parent,
            IDtmTreeNodeProxy target,
            IDtmTreeNodeProxy source)
            : base(
                parent,
                target,
                source)
        {
            // The service keeps no fields, so one instance per node is enough for every comparison
            // and difference query.
            mergeService = new DeviceNetFdtConfigMergeService();
        }

        /// <summary>
        /// Only this node's own comparison counts here. Unlike the gateway nodes, no children are
        /// consulted.
        /// </summary>
        public override bool AreConfigurationsDifferent => AreConfigurationsDifferentLocal;

        public override bool AreConfigurationsDifferentLocal
        {
            get
            {
                // This check runs on every read, before the cache, so a virtual result is never
                // stored and the service is never called for virtual nodes.
                if (Source.IsVirtual || Target.IsVirtual)
                {
                    return true;
                }

                if (!areConfigurationsDifferent.HasValue)
                {
                    // HasSameInformation reads the target's configuration and asks the source to
                    // compare it. If either DTM lacks the configuration interface, it reports
                    // equal, so the flag becomes false.
                    areConfigurationsDifferent = !mergeService.HasSameInformation(Source, Target);
                }

                return areConfigurationsDifferent.Value;
            }
        }


        public override Icon Icon
        {
            get
            {
                return DtmIconFactory.GetDeviceDtmIcon(BelneVel.Dtms.Common.BusProtocols.DeviceNet);
            }
        }

        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            // Because this is an iterator, GetMergeAction runs on the first MoveNext and not when
            // the method is called.
            MergeAction mergeAction = GetMergeAction();
            switch (mergeAction)
            {
                case MergeAction.SyncDfToFdt:
                    yield return
                        new DeviceNetDeviceMergeTask(
                            SignalMerger,
                            mergeAction,
                            Target,
                            Source);
                    break;

                case MergeAction.Add:
                    // With a virtual parent, the add goes to a VirtualNodeAddTask. That task gets
                    // Target cast with "as", so a non-virtual proxy arrives as null.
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
                            new DeviceNetDeviceMergeTask(
                                SignalMerger,
                                mergeAction,
                                Target,
                                Source);
                    }
                    break;

                case MergeAction.Delete:
                    yield return
                        new DeviceNetDeviceMergeTask(
                            SignalMerger,
                            mergeAction,
                            Target,
                            Source);
                    break;

                // No action needed here.
                case MergeAction.CheckPreconditions:
                    break;

                default:
                    // Any other action throws, but only once the sequence is enumerated.
                    throw new System.NotSupportedException();
            }
        }

        public override IEnumerable<IDifferenceInformation> GetDifferenceInformation(
            System.Predicate<DifferenceInformationType> filter)
        {
            // There is no default branch, so CheckPreconditions and any other action yield an
            // empty sequence.
            switch (GetMergeAction())
            {
                case MergeAction.SyncDfToFdt:
                    // The service yields entries only when both DTMs expose the configuration
                    // interface and the target reports a modification. The base class entries
                    // follow after these.
                    foreach (var d in mergeService.GetDetailedDifferencesInformation(filter, Source, Target))
                    {
                        yield return d;
                    }

                    foreach (var d in base.GetDifferenceInformation(filter))
                    {
                        yield return d;
                    }

                    break;
                case  MergeAction.Add:
                    // For an add, the device exists only on the source side, so it is reported as
                    // a single SourceOnly entry named by its display name.
                    yield return new DifferenceInformation(
                        Source.DisplayName,
                        DifferenceInformationType.SourceOnly);
                    break;

                case MergeAction.Delete:
                    yield return new DifferenceInformation(
                        Target.DisplayName,
                        DifferenceInformationType.TargetOnly);
                    break;
            }
        }
    }
}
