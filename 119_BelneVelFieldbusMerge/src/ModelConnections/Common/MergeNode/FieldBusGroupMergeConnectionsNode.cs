/*
 * Grouping node that mirrors one level of the device tree. It pairs target and source child nodes
 * by identification and display name, then recurses: a paired child with sub-nodes becomes another
 * group node, and a leaf becomes a device node. It has no data of its own, so its local difference
 * is always false and the overall difference comes from its children. An optional nodeProvider
 * adds extra children first and is handed down to every nested group. Merge tasks are produced
 * only when the merge action is ReplaceById.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.ModelConnections.Common.MergeNode
{

    internal class FieldBusGroupMergeConnectionsNode<T> : BaseFieldbusMergeConnectionsNode<T> where T : ISignal
    {
        /// <summary>
        /// Receives this node, Target and Source, and returns extra child nodes that are added
        /// before the tree-derived ones.
        /// </summary>
        private readonly Func<IFieldbusMergeConnectionsNode, IDtmTreeNodeProxy, IDtmTreeNodeProxy,IEnumerable<IFieldbusMergeConnectionsNode>> nodeProvider;
        
        internal FieldBusGroupMergeConnectionsNode(
            IFieldbusMergeConnectionsNode parent,
            IDtmTreeNodeProxy targetDtm,
            IDtmTreeNodeProxy sourceDtm,
            Func<IFieldbusMergeConnectionsNode, IDtmTreeNodeProxy, IDtmTreeNodeProxy, IEnumerable<IFieldbusMergeConnectionsNode>> nodeProvider)
            : base(parent,  targetDtm, sourceDtm)
        {
            this.nodeProvider = nodeProvider;
        }

        public override bool AreConfigurationsDifferent
        {
            get
            {
                return Children.Any(x => x.AreConfigurationsDifferent);
            }
        }

        public override bool AreConfigurationsDifferentLocal
        {
            get
            {
                return false;
            }
        }

        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            // For any other action this node yields nothing, including its children's tasks.
            if (GetMergeAction() == Merge.MergeAction.ReplaceById)
            {
                foreach (var task in ChildrenActionTasks)
                {
                    yield return task;
                }
            }
        }

        public override void InitializeChildrenList()
        {
            // With neither side present, the node stays without children.
            if (Target == null && Source == null)
            {
                return;
            }
            if (nodeProvider != null)
            {
                foreach (IFieldbusMergeConnectionsNode nodes in nodeProvider(this, Target, Source))
                {
                    Children.Add(nodes);
                }
            }
            var targetChildrenDtms = Target?.Nodes;
            var sourceChildrenDtms = Source?.Nodes;
            // If one side is null, the other side's list is used as is. Otherwise Union drops
            // duplicates by identification and display name, target items first. Example: target
            // [A,B] and source [B,C] give [A,B,C].
            IEnumerable<IDtmTreeNodeProxy> mergedChildDtm = targetChildrenDtms == null ? sourceChildrenDtms : sourceChildrenDtms == null ? targetChildrenDtms : targetChildrenDtms.Union(sourceChildrenDtms, DtmTreeNodeProxy.IdentificationDisplayNameComparer);
            if (mergedChildDtm != null)
            {
                GetChildren(mergedChildDtm, targetChildrenDtms, sourceChildrenDtms);
            }
        }

        private void GetChildren(IEnumerable<IDtmTreeNodeProxy> mergedChildDtm, IEnumerable<IDtmTreeNodeProxy> targetChildrenDtms, IEnumerable<IDtmTreeNodeProxy> sourceChildrenDtms)
        {
            foreach (var child in mergedChildDtm)
            {
                // Matching here uses the proxy's Equals. SingleOrDefault throws
                // InvalidOperationException if a side holds two equal nodes.
                var targetChild = targetChildrenDtms?.SingleOrDefault(d => d.Equals(child));
                var sourceChild = sourceChildrenDtms?.SingleOrDefault(d => d.Equals(child));
                // A child present on only one side gets no node.
                if (targetChild != null && sourceChild != null)
                {
                    // MakeChild reads the parent proxy's ConnectionInformationProvider, so Target
                    // and Source must be connection proxies here.
                    var target = MakeChild(Target as IDtmTreeNodeConnectionProxy<T>, targetChild);
                    var source = MakeChild(Source as IDtmTreeNodeConnectionProxy<T>, sourceChild);
                    // If either side has sub-nodes the pair becomes a nested group, otherwise a
                    // device node. Example: target child with two sub-nodes and source child with
                    // none still give a group.
                    if (target.Nodes.Any() || source.Nodes.Any())
                    {
                        var connectionDeviceNode = new FieldBusGroupMergeConnectionsNode<T>(this, target, source, nodeProvider);
                        // Children are built right away, so the whole subtree exists once the root
                        // has initialized.
                        connectionDeviceNode.InitializeChildrenList();
                        Children.Add(connectionDeviceNode);
                    }
                    else
                    {
                        var connectionDeviceNode = new FieldBusDeviceMergeConnectionsNode<T>(this, target, source, false);
                        connectionDeviceNode.InitializeChildrenList();
                        Children.Add(connectionDeviceNode);
                    }
                }
            }
        }
    }
}
