/*
 * Turns a target and a source DTM tree node into the top-level view models of a merge tree. A root
 * merge node is created for the pair and given the injected signal merger, then builds its own
 * child list. Each direct child becomes a view model with no parent. The root itself is not part
 * of the result.
 */
#region Using Directives

using System.Collections.Generic;

using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeNodes;
using BelneVel.FieldbusMerge.ViewModel;

#endregion Using Directives

namespace BelneVel.FieldbusMerge
{
    class FieldbusMergeNodesBuilder
    {
        private IFieldBusSignalMerger signalMerger;
        public FieldbusMergeNodesBuilder(IFieldBusSignalMerger signalMerger)
        {
            this.signalMerger = signalMerger;
        }


        public IList<FieldbusMergeNodeViewModel> GetNodes(IDtmTreeNodeProxy targetNode,
                                                          IDtmTreeNodeProxy sourceNode)
        {
            // create the root node of the modelled tree
            RootFieldbusMergeNode rootFieldbusMergeNode = this.GetRootFieldbusMergeNode(targetNode, sourceNode);

            // create all the other ( as children linked ) nodes until the leafs of the modelled tree
            IList<FieldbusMergeNodeViewModel> result = new List<FieldbusMergeNodeViewModel>();
            foreach (IFieldbusMergeNode childNode in rootFieldbusMergeNode.Children)
            {
                FieldbusMergeNodeViewModel child = new FieldbusMergeNodeViewModel(childNode, null);
                result.Add(child);
            }

            return result;
        }

        /// <summary>
        /// The signal merger is assigned in the object initializer, so it is already in place when
        /// InitializeChildrenList builds the children on the next step.
        /// </summary>
        private RootFieldbusMergeNode GetRootFieldbusMergeNode(IDtmTreeNodeProxy targetNode, IDtmTreeNodeProxy sourceNode)
        {
            RootFieldbusMergeNode rootFieldbusMergeNode = new RootFieldbusMergeNode(
                targetNode,
                sourceNode
                       )
            {
                SignalMerger = this.signalMerger
            };

            rootFieldbusMergeNode.InitializeChildrenList();
            return rootFieldbusMergeNode;
        }
    }
}
