/*
 * Represents a gateway in the generic merge tree, with its devices compared as children below it.
 * It reports a configuration difference whenever any child does, while its own local configuration
 * never differs. As with the device node, only Add and Remove produce a GenericGatewayMergeTask,
 * and a gateway under a virtual parent is added through VirtualNodeAddTask. InitializeChildrenList
 * pairs the gateway's child nodes, fills gaps with virtual proxies and builds a
 * GenericDeviceMergeNode subtree for each pair.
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
    internal class GenericGatewayMergeNode : BaseFieldbusMergeNode
    {
        internal GenericGatewayMergeNode(IFieldbusMergeNode parent, IDtmTreeNodeProxy target, IDtmTreeNodeProxy source)
            : base(parent, target, source)
        {
        }

        /// <inheritdoc />
        public override bool AreConfigurationsDifferent => Children.Any(x => x.AreConfigurationsDifferent);

        /// <inheritdoc />
        public override bool AreConfigurationsDifferentLocal => false;

        /// <inheritdoc />
        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            // The action comes from the base class; here it only chooses which task to yield, if
            // any.
            MergeAction a = GetMergeAction();
            switch (a)
            {
                case MergeAction.Add:
                    // A virtual parent means the add goes through the placeholder target as a
                    // VirtualNodeAddTask, and no GenericGatewayMergeTask is produced.
                    if (Target.Parent.IsVirtual)
                    {
                        yield return new VirtualNodeAddTask(this.SignalMerger, this.Target as VirtualDtmTreeNodeProxy);
                        break;
                    }

                    yield return new GenericGatewayMergeTask(SignalMerger,a,Target,Source);
                    break;

                case MergeAction.Remove:
                    yield return new GenericGatewayMergeTask(SignalMerger, a, Target, Source);
                    break;
                // Unhandled actions, Change included, throw NotSupportedException when the
                // sequence is enumerated.
                default:
                    throw new NotSupportedException();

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
            // Uses the list that exists, or the union by IdentificationDisplayNameComparer when
            // both do. When neither list exists, children is null and the method returns.
            var children = targetNodes == null ? sourceNodes 
                : (sourceNodes == null ? targetNodes 
                : targetNodes.Union(sourceNodes, DtmTreeNodeProxy.IdentificationDisplayNameComparer));

            if (children == null)
                return;


            foreach (var child in children)
            {
                // Returns null for the side lacking the child and throws if one side holds two
                // equal nodes.
                var targetNode = targetNodes?.SingleOrDefault(d => d.Equals(child));
                var sourceNode = sourceNodes?.SingleOrDefault(d => d.Equals(child));
                IDtmTreeNodeProxy localTargetNode = null;
                if (targetNode!=null)
                    localTargetNode = new GenericDeviceTreeNode(targetNode);
                IDtmTreeNodeProxy localSourceNode = null;
                if (sourceNode != null)
                    localSourceNode = new GenericDeviceTreeNode(sourceNode);
                // Every child is a GenericDeviceMergeNode. The side that lacks the child gets a
                // VirtualDtmTreeNodeProxy tied to this gateway's matching side and the existing
                // counterpart.
                var newChild = new GenericDeviceMergeNode(this, 
                               localTargetNode ?? new VirtualDtmTreeNodeProxy(Target, localSourceNode),
                               localSourceNode ?? new VirtualDtmTreeNodeProxy(Source, localTargetNode));
                // The child subtree is built recursively before the child is added.
                newChild.InitializeChildrenList();
                Children.Add(newChild);
            }

        }
    }
}
