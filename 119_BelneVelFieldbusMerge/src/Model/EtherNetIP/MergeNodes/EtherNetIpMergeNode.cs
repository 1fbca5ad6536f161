/*
 * Builds the merge subtree for one EtherNet/IP adapter. The subtree holds a configuration node for
 * the communication device, a local slave group when the target is a real node, and one device
 * node per child DTM found on either side. Child DTMs are paired by display name; a child present
 * on one side only gets a virtual node on the other, built from this node's Target or Source, so
 * every device node receives two non-null proxies. The adapter has no local configuration, so its
 * difference state is true when any child differs.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeNodes;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.FieldbusMerge.Model.EtherNetIP.TreeNodes;
using BelneVel.FieldbusMerge.Model.Profinet.MergeTasks;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.EtherNetIP.MergeNodes
{
    internal class EtherNetIpMergeNode : BaseConfigurationFieldbusMergeNode
    {
        /// <summary>
        /// Pairs child DTMs by display name, both for the union and for the per-side lookups, so a
        /// renamed device shows up as one removed and one added entry.
        /// </summary>
        private static IEqualityComparer<IDtmTreeNodeProxy> DTmComparer { get; } = new DisplayNameEqualityComparer();

        public EtherNetIpMergeNode(BaseFieldbusMergeNode parent, IDtmTreeNodeProxy targetDtm, IDtmTreeNodeProxy sourceDtm)
            : base(parent, targetDtm, sourceDtm)
        {
        }

        public override bool AreConfigurationsDifferent => Children.Any(x => x.AreConfigurationsDifferent);
        public override bool AreConfigurationsDifferentLocal => false;
        public override Icon Icon => null;

        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            var mergeActionAction = GetMergeAction();
            // Only Change forwards the children's tasks; every other action, None included, yields
            // a single ProfinetDeviceMergeTask for this node.
            if (mergeActionAction == MergeAction.Change)
            {
                foreach (var childrenActionTask in this.ChildrenActionTasks)
                {
                    yield return childrenActionTask;
                }
            }
            else
            {
                yield return new ProfinetDeviceMergeTask(SignalMerger, mergeActionAction, Target, Source);
            }
        }

        public override void InitializeChildrenList()
        {
            if ((Target == null) && (Source == null))
            {
                return;
            }

            var communicationNode = new EtherNetIpConfigMergeNode(this, Target, Source);
            Children.Add(communicationNode);

            // The local slave group is skipped when the target is missing or virtual, and its
            // slave children are built before it is added.
            if (this.Target != null && !this.Target.IsVirtual)
            {
                var localSlaveGroupNode = new EtherNetIpLocalSlaveGroupMergeNode(this, Target, Source);
                localSlaveGroupNode.InitializeChildrenList();
                Children.Add(localSlaveGroupNode);
            }

            var targetChildrenDtms = Target?.Nodes;
            var sourceChildrenDtms = Source?.Nodes;

            IEnumerable<IDtmTreeNodeProxy> childrenTags;
            if (targetChildrenDtms == null)
            {
                childrenTags = sourceChildrenDtms;
            }
            else if (sourceChildrenDtms == null)
            {
                childrenTags = targetChildrenDtms;
            }
            else
            {
                // For example, target children A and B with source children B and C give A, B and
                // C, with B taken from the target list.
                childrenTags = targetChildrenDtms.Union(sourceChildrenDtms, DTmComparer);
            }

            if (childrenTags != null)
            {
                AddChildren(childrenTags, targetChildrenDtms, sourceChildrenDtms);
            }
        }

        private void AddChildren(IEnumerable<IDtmTreeNodeProxy> mergedChildDtm,
            IEnumerable<IDtmTreeNodeProxy> targetChildrenDtms, IEnumerable<IDtmTreeNodeProxy> sourceChildrenDtms)
        {
            var targetList = targetChildrenDtms as IList<IDtmTreeNodeProxy> ?? targetChildrenDtms.ToList();
            var sourceList = sourceChildrenDtms as IList<IDtmTreeNodeProxy> ?? sourceChildrenDtms.ToList();

            foreach (var child in mergedChildDtm)
            {
                var target = targetList.SingleOrDefault(d => DTmComparer.Equals(d, child));
                var source = sourceList.SingleOrDefault(d => DTmComparer.Equals(d, child));

                IDtmTreeNodeProxy childTarget = null;
                IDtmTreeNodeProxy childSource = null;

                if (target != null)
                {
                    childTarget = new EtherNetIpDeviceTreeNode(target);
                }

                if (source != null)
                {
                    childSource = new EtherNetIpDeviceTreeNode(source);
                }

                // The virtual target is built from the already wrapped source child, and only
                // afterwards is the virtual source built from the target child. Because each entry
                // comes from the union, at most one of these two branches runs.
                if (childTarget == null)
                {
                    childTarget = new VirtualDtmTreeNodeProxy(Target, childSource);
                }

                if (childSource == null)
                {
                    childSource = new VirtualDtmTreeNodeProxy(Source, childTarget);
                }
                var newChild = new EtherNetIpDtmMergeNode(this, childTarget, childSource);
                newChild.InitializeChildrenList();
                Children.Add(newChild);
            }
        }
    }
}
