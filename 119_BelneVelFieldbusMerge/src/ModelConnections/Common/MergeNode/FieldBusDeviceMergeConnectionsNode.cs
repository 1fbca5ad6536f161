/*
 * Builds one node of a merge tree that compares a device's signal connections in a target project
 * and a source project. The constructor wires a connections merge service to the parent's partner
 * lookup. GetMergeAction picks an action from how many connections each side holds, and
 * GetMergeActionTask turns that action into at most one task that shares the same service.
 * InitializeChildrenList pairs child nodes present on both sides and recurses, so the subtree is
 * built depth first.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.ModelConnections.Common.MergeService;
using BelneVel.FieldbusMerge.ModelConnections.Common.MergeTasks;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.Merge;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.ModelConnections.Common.MergeNode
{
    internal class FieldBusDeviceMergeConnectionsNode<T>
        : BaseFieldbusMergeServicedConnectionsNode<T>
        where T : ISignal
    {
        /// <summary>
        /// Set only by the constructor and read only by Icon; the root passes true for raw Ethernet
        /// devices, and nested device nodes pass false.
        /// </summary>
        private readonly bool parentConnection;

        internal FieldBusDeviceMergeConnectionsNode(
            IFieldbusMergeConnectionsNode parent,
            IDtmTreeNodeProxy targetDtm,
            IDtmTreeNodeProxy sourceDtm,
            bool parentConnection)
            : base(parent, targetDtm, sourceDtm)
        {
            this.parentConnection = parentConnection;
            // The service is given the parent's EGetPartner, so every node in a subtree resolves
            // partner devices through the same lookup that the root installed.
            mergeService = new FieldBusMergeConnectionsService<T>(
                parent.EGetPartner,
                this,
                SignalResourcesMerger);
        }

        public override Icon Icon
        {
            get
            {
                if (parentConnection)
                    return Resources.WindowIOmapping;
                return base.Icon;
            }
        }

        /// <summary>
        /// Connection counts override the base decision. For example, if the configurations differ,
        /// the source has 0 connections and the target has 3, the result is Delete. If both sides
        /// have 0, the result is None. If the target has 0 and the source has connections or is not
        /// a connection proxy, the result is Add.
        /// </summary>
        public override MergeAction GetMergeAction()
        {
            var connectionProxySource = Source as IDtmTreeNodeConnectionProxy<T>;
            // Unchanged configurations yield None before any connection list is enumerated.
            if (!AreConfigurationsDifferent)
                return MergeAction.None;

            var connectionProxyTarget = Target as IDtmTreeNodeConnectionProxy<T>;
            if (connectionProxySource != null &&
                !connectionProxySource.Connections.Any())
            {
                if (connectionProxyTarget == null ||
                    !connectionProxyTarget.Connections.Any())
                    return MergeAction.None;
                return MergeAction.Delete;
            }

            if (connectionProxyTarget != null &&
                !connectionProxyTarget.Connections.Any())
                return MergeAction.Add;

            return base.GetMergeAction();
        }

        public override IEnumerable<IDtmMergeActionTask>
            GetMergeActionTask()
        {
            // This is an iterator, so the action is computed only when the caller enumerates, and
            // at most one task is produced.
            var mergeAction = GetMergeAction();
            if (mergeAction != MergeAction.None)
                yield return
                    new
                        FieldBusMergeConnectionsTask
                            (SignalMerger, mergeAction, Target, Source, mergeService);
        }

        public override void InitializeChildrenList()
        {
            // When both sides are missing there is nothing to pair, and Children stays empty.
            if (Target == null && Source == null)
                return;

            var targetChildrenDtms = Target?.Nodes;

            var sourceChildrenDtms = Source?.Nodes;

            // When one side has no node list, the other list is used as it is; otherwise the union
            // removes entries that the comparer treats as the same by identification and display
            // name.
            var mergedChildDtm = targetChildrenDtms == null
                                     ? sourceChildrenDtms
                                     : sourceChildrenDtms == null
                                         ? targetChildrenDtms
                                         : targetChildrenDtms.Union(
                                             sourceChildrenDtms,
                                             DtmTreeNodeProxy.
                                                 IdentificationDisplayNameComparer);

            if (mergedChildDtm != null)
                GetChildren(
                    mergedChildDtm,
                    targetChildrenDtms,
                    sourceChildrenDtms);
        }

        private void GetChildren(
            IEnumerable<IDtmTreeNodeProxy> mergedChildDtm,
            IEnumerable<IDtmTreeNodeProxy> targetChildrenDtms,
            IEnumerable<IDtmTreeNodeProxy> sourceChildrenDtms)
        {
            foreach (var child in mergedChildDtm)
            {
                // Matching uses Equals on each side's own list, and SingleOrDefault throws if more
                // than one entry matches.
                var targetChild = targetChildrenDtms?.SingleOrDefault(d => d.Equals(child));

                var sourceChild = sourceChildrenDtms?.SingleOrDefault(d => d.Equals(child));

                // Children that exist on only one side get no node, so only paired children are
                // compared.
                if (targetChild == null || sourceChild == null)
                    continue;

                // Each side's child is wrapped with the connection information of its own parent
                // side; the cast yields null when that side is not a connection proxy.
                var targetChildProxy =
                    MakeChild(
                        Target as IDtmTreeNodeConnectionProxy<T>,
                        targetChild);

                var sourceChildProxy =
                    MakeChild(
                        Source as IDtmTreeNodeConnectionProxy<T>,
                        sourceChild);

                var fieldbusConnectionsNode =
                    new FieldBusDeviceMergeConnectionsNode<T>(
                        this,
                        targetChildProxy,
                        sourceChildProxy,
                        false);
                // The child builds its own subtree before it is added, which gives a depth-first
                // construction.
                fieldbusConnectionsNode.InitializeChildrenList();
                Children.Add(fieldbusConnectionsNode);
            }
        }
    }
}
