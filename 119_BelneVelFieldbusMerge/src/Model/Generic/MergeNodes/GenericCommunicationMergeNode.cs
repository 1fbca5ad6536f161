/*
 * Pairs a target and a source DTM tree node at the communication level of the generic merge tree
 * and decides which merge task that pair needs. GetMergeAction derives the action from which side
 * is virtual. GetMergeActionTask wraps that action in a single EtherCatCommunicationMergeTask.
 * InitializeChildrenList must run before the tree is used. It matches the child nodes of both
 * sides, wraps each real one in a GenericDeviceTreeNode, uses a VirtualDtmTreeNodeProxy for a side
 * that lacks the child, and builds a GenericDeviceMergeNode subtree for every pair.
 */
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeNodes;

using BelneVel.FieldbusMerge.Model.EtherCat.MergeTasks;


using BelneVel.FieldbusMerge.Model.Generic.TreeNodes;

using BelneVel.Merge;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.FieldbusMerge.Model.Generic.MergeNodes
{
    internal class GenericCommunicationMergeNode : BaseFieldbusMergeNode
    {
        public GenericCommunicationMergeNode(IFieldbusMergeNode parent, IDtmTreeNodeProxy targetDtm, IDtmTreeNodeProxy sourceDtm)
            : base(parent, targetDtm, sourceDtm)
        {
        }

        /// <inheritdoc />
        public override bool AreConfigurationsDifferent => false;

        /// <inheritdoc />
        public override bool AreConfigurationsDifferentLocal => false;

        /// <inheritdoc />
        public override MergeAction GetMergeAction()
        {
            // Source is tested first, so a pair where both sides are virtual yields Remove. A
            // virtual source means the node exists only in the target.
            if (Source.IsVirtual)
                return MergeAction.Remove;
            if (Target.IsVirtual)
                return MergeAction.Add;
            if (!AreConfigurationsDifferent)
                return MergeAction.None;
            
            return MergeAction.Change;
        }

        /// <inheritdoc />
        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            // Exactly one task is yielded per node, even when the action is None. The action is
            // computed when the iterator is enumerated, not when the method is called.
            yield return new EtherCatCommunicationMergeTask(SignalMerger, GetMergeAction(), Target, Source);
        }

        public override void InitializeChildrenList()
        {
            if (Target == null && Source == null)
                return;

            IEnumerable<IDtmTreeNodeProxy> targetNodes = Target?.Nodes;
            IEnumerable<IDtmTreeNodeProxy> sourceNodes = Source?.Nodes;
            // Picks the child set. It uses the source nodes when only the source has a list and
            // the target nodes when only the target has one. When neither has a list the result is
            // null. Otherwise it takes the union, with duplicates removed by
            // IdentificationDisplayNameComparer.
            var children = targetNodes == null && sourceNodes != null ? sourceNodes
                : (sourceNodes == null ? targetNodes
                : targetNodes.Union(sourceNodes, DtmTreeNodeProxy.IdentificationDisplayNameComparer));

            if (children == null)
                return;

            foreach (var child in children)
            {
                // Matching uses the node's own Equals rather than the union comparer.
                // SingleOrDefault returns null when this side lacks the child and throws if a side
                // holds two equal nodes.
                var targetNode = targetNodes?.SingleOrDefault(d => d.Equals(child));
                var sourceNode = sourceNodes?.SingleOrDefault(d => d.Equals(child));

                IDtmTreeNodeProxy localTargetNode = null;
                if (targetNode != null)
                    localTargetNode = new GenericDeviceTreeNode(targetNode);
                IDtmTreeNodeProxy localSourceNode = null;
                if (sourceNode != null)
                    localSourceNode = new GenericDeviceTreeNode(sourceNode);
                // A missing side is replaced by a virtual proxy built from this node's Target or
                // Source and the real counterpart. Every child therefore has two non-null sides,
                // and its GetMergeAction can tell Add from Remove.
                var newChild = new GenericDeviceMergeNode(this, 
                               localTargetNode ?? new VirtualDtmTreeNodeProxy(Target, localSourceNode),
                               localSourceNode ?? new VirtualDtmTreeNodeProxy(Source, localTargetNode));
                // Recursion is depth-first: the child's whole subtree is built before the child is
                // added here.
                newChild.InitializeChildrenList();
                this.Children.Add(newChild);
            }
        }
    }
}
