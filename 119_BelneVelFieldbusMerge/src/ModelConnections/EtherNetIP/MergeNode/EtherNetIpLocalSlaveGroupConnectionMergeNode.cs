/*
 * Groups the EtherNet/IP local slaves of a device pair into one merge node, with a child for each
 * active slave device index. InitializeChildrenList fills Children, and both the difference check
 * and the Adjust tasks read from that list, so the group reports a difference only when a child
 * does. For Adjust it forwards the children's tasks. For Add it emits device add tasks, and for
 * any other non-None action it emits one EtherNet/IP device merge task.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.ModelConnections.Common.MergeNode;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.FieldbusMerge.Model.EtherNetIP;
using BelneVel.FieldbusMerge.Model.EtherNetIP.MergeTasks;
using BelneVel.FieldbusMerge.Model.EtherNetIP.TreeNodes;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.Merge;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.ModelConnections.EtherNetIP.MergeNode
{
    internal class EtherNetIpLocalSlaveGroupConnectionMergeNode<T> : BaseFieldbusMergeConnectionsNode<T>
        where T : ISignal
    {
        public EtherNetIpLocalSlaveGroupConnectionMergeNode(IFieldbusMergeConnectionsNode parent, IDtmTreeNodeProxy targetDtm, IDtmTreeNodeProxy sourceDtm)
            : base(parent, targetDtm, sourceDtm)
        {
        }

        public override bool AreConfigurationsDifferent
        {
            get { return Children.Any(x => x.AreConfigurationsDifferent); }
        }

        /// <summary>
        /// The group has no settings of its own, so differences come only from its children.
        /// </summary>
        public override bool AreConfigurationsDifferentLocal { get { return false; } }

        public override Icon Icon { get { return Resources.LANDALIA; } }

        public override string Name { get { return Resources.MergeNodeEtherNetIpLocalSlaves; } }

        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            MergeAction mergeAction = GetMergeAction();
            switch (mergeAction)
            {
                case MergeAction.Adjust:
                    foreach (IDtmMergeActionTask childTask in ChildrenActionTasks)
                    {
                        yield return childTask;
                    }
                    break;

                case MergeAction.Add:
                    // When the target's parent is virtual, a Base-selection add task is yielded
                    // before the Selection one; otherwise only the Selection task is returned.
                    if (Target.Parent.IsVirtual)
                    {
                        yield return new DeviceAddTask(SignalMerger, Target, Source, ChildrenTagCollectionSelection.Base);
                    }
                    yield return new DeviceAddTask(SignalMerger, Target, Source, ChildrenTagCollectionSelection.Selection);
                    break;

                case MergeAction.None:
                    break;

                // Any other action, Delete for example, is passed to one device merge task for the
                // whole group instead of per-slave tasks.
                default:
                    yield return new EtherNetIpDeviceMergeTask(SignalMerger, mergeAction, Target, Source);
                    break;
            }
        }

        protected override IDtmTreeNodeConnectionProxy<T> MakeChild(IProjectConnectionsInformation<T> connectionInformationProvider, IDtmTreeNodeProxy child)
        {
            return (new EtherNetIpConnectionsTreeNodeProxy<T>(connectionInformationProvider, child as IEtherNetIpCommunicationTreeNode));
        }

        public override void InitializeChildrenList()
        {
            // With neither side present there is nothing to compare, and the node keeps no
            // children.
            if (Target == null && Source == null)
            {
                return;
            }

            IEtherNetIpTreeNodeConnectionProxy<T> targetProxy = Target as IEtherNetIpTreeNodeConnectionProxy<T>;
            IEtherNetIpTreeNodeConnectionProxy<T> sourceProxy = Source as IEtherNetIpTreeNodeConnectionProxy<T>;
            // Inactive slaves are dropped on both sides. A side whose proxy is not an EtherNet/IP
            // proxy yields null here rather than an empty sequence.
            var localTargetSlaveInfos = targetProxy?.LocaleSlaves.Where(x => x.IsActive);
            var localSourceSlaveInfos = sourceProxy?.LocaleSlaves.Where(x => x.IsActive);
            // If only one side exists, its list is used as it is; otherwise the comparer decides
            // which target and source entries count as the same slave.
            var union = localTargetSlaveInfos == null ? localSourceSlaveInfos :
                localSourceSlaveInfos == null ? localTargetSlaveInfos : localTargetSlaveInfos.Union(localSourceSlaveInfos, new EtherNetIpLocalSlaveDeviceInfoComparer());
            if (union != null)
            {
                AddChildren(union, localTargetSlaveInfos, localSourceSlaveInfos);
            }
        }

        private void AddChildren(IEnumerable<IEtherNetIpLocalSlaveDeviceInfo> mergedChildDtm, IEnumerable<IEtherNetIpLocalSlaveDeviceInfo> targetChildrenDtms,
            IEnumerable<IEtherNetIpLocalSlaveDeviceInfo> sourceChildrenDtms)
        {
            // The Where queries are materialized once here so the per-child lookups below do not
            // re-run the filter for every child.
            IList<IEtherNetIpLocalSlaveDeviceInfo> targetList = targetChildrenDtms as IList<IEtherNetIpLocalSlaveDeviceInfo> ?? targetChildrenDtms?.ToList();
            IList<IEtherNetIpLocalSlaveDeviceInfo> sourceList = sourceChildrenDtms as IList<IEtherNetIpLocalSlaveDeviceInfo> ?? sourceChildrenDtms?.ToList();
            foreach (var child in mergedChildDtm)
            {
                // Lookup is by DeviceIndex. SingleOrDefault returns null when a side lacks the
                // index and throws if a side lists the index twice. For example, if the comparer
                // matches by index, active target indices 1 and 2 with source indices 2 and 3 give
                // children 1 (source null), 2 (both sides) and 3 (target null).
                IEtherNetIpLocalSlaveDeviceInfo sourceDtm = sourceList?.SingleOrDefault(d => d.DeviceIndex == child.DeviceIndex);
                IEtherNetIpLocalSlaveDeviceInfo targetDtm = targetList?.SingleOrDefault(d => d.DeviceIndex == child.DeviceIndex);
                var newChild = new EtherNetIpLocalSlaveDeviceConnectionMergeNode<T>(this, Target, Source, targetDtm, sourceDtm);
                Children.Add(newChild);
            }
        }
    }
}
