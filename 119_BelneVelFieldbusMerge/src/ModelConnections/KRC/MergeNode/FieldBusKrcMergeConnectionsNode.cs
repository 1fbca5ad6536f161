/*
 * Represents one target/source pair of connection nodes in the merge tree, limited to the
 * connections the filter provider selects. The constructor builds a filter helper and a KRC merge
 * service over the same provider, so the presence check, merge decision and applied task all see
 * the same subset of connections. GetMergeAction picks a copy direction when one side is empty,
 * GetMergeActionTask wraps any non-equal action in one task, and GetDifferences fills a diff
 * builder with both filtered lists.
 */
using System;
using System.Collections.Generic;
using BelneVel.CoreUtil.Logging;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.ModelConnections.Common;
using BelneVel.FieldbusMerge.ModelConnections.Common.MergeNode;
using BelneVel.FieldbusMerge.ModelConnections.Common.MergeTasks;
using BelneVel.FieldbusMerge.ModelConnections.KRC.MergeService;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.Merge;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using BelneVel.FieldbusMerge.Utils;
using System.Linq;

namespace BelneVel.FieldbusMerge.ModelConnections.KRC.MergeNode
{
    internal class FieldBusKrcMergeConnectionsNode<T> : BaseFieldbusMergeServicedConnectionsNode<T> where T : ISignal
    {
        private readonly MergeConnectionFilterHelper<T> connectionFilterHelper;

        internal FieldBusKrcMergeConnectionsNode( IFieldbusMergeConnectionsNode  parent, IDtmTreeNodeProxy  targetDtm, IDtmTreeNodeProxy  sourceDtm, IFieldBusConnectionFilterProvider<T> connectionFilterProvider ) : 
            base( parent, targetDtm, sourceDtm )
        {
            this.connectionFilterHelper = new MergeConnectionFilterHelper<T>(connectionFilterProvider);
            // parent.EGetPartner becomes the partner lookup the service passes to ReParent when it
            // copies connections into the target.
            this.mergeService = new FieldBusKrcMergeConnectionsService<T>( parent.EGetPartner, connectionFilterProvider, this.SignalResourcesMerger );
        }

        public override bool HasConnections
        {
            get
            {
                // True once either side has a filtered connection. False when both sides are empty
                // or neither node is a connection proxy.
                return this.mergeService.HasAnyInformation(this.Source, this.Target);
            }
        }

        public override System.Drawing.Icon  Icon 
        {
            get
            {
                return this.connectionFilterHelper.ConnectionFilterProvider.Icon;
            }
        }

        public override string Name 
        {
            get
            {
                return this.connectionFilterHelper.ConnectionFilterProvider.Name;
            }
        }

        public override MergeAction GetMergeAction()
        {
            // Equality is checked first, so an empty side only decides the action when the
            // configurations differ. Example: empty source and non-empty target gives
            // Reverse_Copy_Child_Into_Parent, which the KRC service handles by removing the
            // target's filtered connections.
            if ( !AreConfigurationsDifferent )
                return MergeAction.Equal;

            if ( this.Source is IDtmTreeNodeConnectionProxy<T> sourceConnection )
            {
                if ( !connectionFilterHelper.GetSourceConnections( sourceConnection ).Any() )
                    return MergeAction.Reverse_Copy_Child_Into_Parent;
            }

            // Reached only when the source has filtered connections or is not a connection proxy.
            // An empty target then means the source's connections are copied in.
            if ( this.Target is IDtmTreeNodeConnectionProxy<T> targetConnection )
            {
                if ( !connectionFilterHelper.GetTargetConnections( targetConnection ).Any() )
                    return MergeAction.Copy_Child_Into_Parent;
            }

            return base.GetMergeAction();
        }

        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            var action = this.GetMergeAction();
            if ( action != MergeAction.Equal )
            {
                // The task gets the target before the source, plus the same service instance this
                // node built.
                yield return new FieldBusMergeConnectionsTask(this.SignalMerger, action, this.Target, this.Source, this.mergeService);
            }
        }

        /// <summary>
        /// Does nothing. No child nodes are built for this node.
        /// </summary>
        public override void InitializeChildrenList()
        {
        }

        protected override FieldbusDiffBuilderForConnection<T> GetDifferences(
            IDtmTreeNodeConnectionProxy<T> target,
            IDtmTreeNodeConnectionProxy<T> source,
            ISignalResourceProvider<T> signalResourceProvider,
            Predicate<DifferenceInformationType> filter)
        {
            var builder = new FieldbusDiffBuilderForConnection<T>(
                this.connectionFilterHelper.ConnectionFilterProvider.IsTargetBaseSignal,
                this.connectionFilterHelper.ConnectionFilterProvider.IsSourceBaseSignal,
                signalResourceProvider,
                filter);

            // Target connections form the left list and source connections the right, in the same
            // order as the target and source base-signal predicates given to the builder.
            var leftConnections = this.connectionFilterHelper.GetTargetConnections(target).ToList();
            var rightConnections = this.connectionFilterHelper.GetSourceConnections(source).ToList();
            builder.BuildDifferences( leftConnections, rightConnections );
            return builder;
        }
    }
}
