/*
 * Represents one device in the generic merge tree, pairing a target and a source node and turning
 * their difference into merge tasks. Configurations never count as different here, so only adding
 * or removing the device produces work. GetMergeActionTask relies on the action from the base
 * class and on the virtual placeholders that InitializeChildrenList creates for children present
 * on only one side. Children are built recursively, so the whole device subtree exists once that
 * call returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeNodes;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;

using BelneVel.FieldbusMerge.Model.Generic.MergeTasks;

using BelneVel.FieldbusMerge.Model.Generic.TreeNodes;

using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.Generic.MergeNodes
{
    internal class GenericDeviceMergeNode : BaseFieldbusMergeNode
    {
        public GenericDeviceMergeNode(IFieldbusMergeNode parent, IDtmTreeNodeProxy target,
            IDtmTreeNodeProxy source)
            : base(parent, target, source)
        {
        }

        /// <inheritdoc />
        public override bool AreConfigurationsDifferent => false;

        /// <inheritdoc />
        public override bool AreConfigurationsDifferentLocal => false;

        /// <inheritdoc />
        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            var a = GetMergeAction();
            switch (a)
            {
                case MergeAction.Add:
                    // When the target's parent is also a virtual placeholder, the node is added
                    // through a VirtualNodeAddTask on the placeholder target instead of a
                    // GenericDeviceMergeTask.
                    if (Target.Parent.IsVirtual)
                    {
                        yield return new VirtualNodeAddTask(SignalMerger,  Target as VirtualDtmTreeNodeProxy);
                        break;
                    }
                    yield return new GenericDeviceMergeTask(SignalMerger, a, Target, Source);
                    break;
                case MergeAction.Remove:
                    yield return new GenericDeviceMergeTask(SignalMerger, a, Target, Source);
                    break;
                // Any action other than Add, Remove or None, such as Change, throws
                // NotSupportedException. Because this is an iterator, the exception is thrown only
                // when the caller enumerates the sequence.
                default:
                    throw new NotSupportedException();

                // None yields no task, so an unchanged device adds nothing to the merge.
                case MergeAction.None:
                    break;
            }

        }

        /// <inheritdoc />
        public override void InitializeChildrenList()
        {
            if (Target == null && Source == null)
                return;

            IEnumerable<IDtmTreeNodeProxy> targetNodes = Target?.Nodes;
            IEnumerable<IDtmTreeNodeProxy> sourceNodes = Source?.Nodes;
            // Uses whichever list exists, or the union by IdentificationDisplayNameComparer when
            // both do. When neither list exists, children is null and the method returns below.
            var children = targetNodes == null ? sourceNodes
                : (sourceNodes == null ? targetNodes
                    : targetNodes.Union(sourceNodes, DtmTreeNodeProxy.IdentificationDisplayNameComparer));

            if (children == null)
                return;

            foreach (var child in children)
            {
                // SingleOrDefault returns null when this side lacks the child, which later leads
                // to a virtual placeholder. Two equal nodes on one side make it throw.
                var targetNode = targetNodes?.SingleOrDefault(d => d.Equals(child));
                var sourceNode = sourceNodes?.SingleOrDefault(d => d.Equals(child));
                IDtmTreeNodeProxy localTargetNode = null;
                if (targetNode != null)
                    localTargetNode = new GenericDeviceTreeNode(targetNode);
                IDtmTreeNodeProxy localSourceNode = null;
                if (sourceNode != null)
                    localSourceNode = new GenericDeviceTreeNode(sourceNode);
                var newChild = new GenericDeviceMergeNode(this,
                    localTargetNode ?? new VirtualDtmTreeNodeProxy(Target, localSourceNode),
                    localSourceNode ?? new VirtualDtmTreeNodeProxy(Source, localTargetNode));
                // The child's own subtree is completed before the child is added to this node.
                newChild.InitializeChildrenList();
                this.Children.Add(newChild);
            }
        }
    }
}
