/*
 * Applies a chosen merge action to the filtered connections of a source and target node, and
 * answers the comparison questions the KRC node asks. TransportInformation replaces the target's
 * filtered set with re-parented source connections when the comparer reports a connection
 * difference. It transfers signal resources on any difference, and on a reverse copy it only
 * clears the target. HasSameInformation and HasAnyInformation back the node's decisions, while
 * GetDiferenceInformation and TransferConnections are shared helpers. Each method reads
 * connections through the one filter helper built from the injected provider.
 */
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using BelneVel.CoreUtil.Logging;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;
using System;
using System.Linq;

namespace BelneVel.FieldbusMerge.ModelConnections.KRC.MergeService
{
    internal class FieldBusKrcMergeConnectionsService<T> : IConnectionMergeService where T : ISignal
    {
        private readonly MergeConnectionFilterHelper<T> connectionFilterHelper;
        private readonly FieldBusConnectionsComparer<T> fieldBusConnectionsComparer;
        private readonly FieldBusMergeConnectionsResourcesMerger<T> fieldBusMergeConnectionsResourcesMerger;
        /// <summary>
        /// Partner lookup handed to ReParent for each connection copied into the target.
        /// </summary>
        private readonly Func<string, bool, bool, Syritia.Fdt.Container.IDtmProxy> getPartner;
        private readonly IMessageLogger logger;


        public FieldBusKrcMergeConnectionsService( Func<string, bool, bool, Syritia.Fdt.Container.IDtmProxy> getPartner,
            IFieldBusConnectionFilterProvider<T> connectionFilterProvider,
            ISignalResourcesMerger<T> langTextMergerService)
        {
            this.connectionFilterHelper = new MergeConnectionFilterHelper<T>(connectionFilterProvider);
            
            this.getPartner = getPartner;
            // The resources merger gets the source base-signal predicate first and the target one
            // second, along with the adapter name and the injected signal resources merger.
            this.fieldBusMergeConnectionsResourcesMerger = new FieldBusMergeConnectionsResourcesMerger<T>( "KrcIoAdapter", connectionFilterProvider.IsSourceBaseSignal, connectionFilterProvider.IsTargetBaseSignal, langTextMergerService );
            this.fieldBusConnectionsComparer = new FieldBusConnectionsComparer<T>(langTextMergerService);

            this.logger = new MessageLogger("General", "BelneVel.FieldbusMerge.Properties.Resources");
        }

        /// <summary>
        /// Only connection-proxy sources are handled, and only for the three actions in the switch.
        /// Anything else leaves both nodes unchanged.
        /// </summary>
        public bool TransportInformation( MergeAction  action, IActiveDtmTreeNode  source, IActiveDtmTreeNode  target )
        {
            if ( source is IDtmTreeNodeConnectionProxy<T> sConnection )
            {
                switch ( action )
                {
                    case MergeAction.CopyToTarget:
                    case MergeAction.Copy_Child_Into_Parent:
                        if ( target is IDtmTreeNodeConnectionProxy<T> tConnection )
                        {
                            FieldBusConnectionsComparerResult result =
                                this.GetDiferenceInformation( sConnection, tConnection );
                            if ( result != FieldBusConnectionsComparerResult.Equal )
                            {
                                if ( result == FieldBusConnectionsComparerResult.Connection )
                                {
                                    // The target's filtered connections are removed before
                                    // copying, so the copy replaces them rather than adding to
                                    // them.
                                    tConnection.ConnectionInformationProvider.RemoveNodeConnections( this.connectionFilterHelper.ConnectionFilterProvider.IsTargetBaseSignal );
                                    this.TransferConnections( sConnection, tConnection );
                                    this.logger.AddInfo( "TransferedKrcConnections" );
                                }

                                // Resources are transferred on any non-equal result, including
                                // differences in texts only. The argument lists are built from
                                // sConnection and tConnection.
                                this.fieldBusMergeConnectionsResourcesMerger.TransferResources( this.connectionFilterHelper.GetSourceConnections( sConnection ), this.connectionFilterHelper.GetTargetConnections( tConnection ) );
                            }
                        }
                    
                        break;
                    
                    // Reverse copy only removes the target's filtered connections. Nothing is
                    // copied and no resources are transferred.
                    case MergeAction.Reverse_Copy_Child_Into_Parent:
                        if ( target is IDtmTreeNodeConnectionProxy<T> target1 )
                        {
                            target1.ConnectionInformationProvider.RemoveNodeConnections( this.connectionFilterHelper.ConnectionFilterProvider.IsTargetBaseSignal );
                            this.logger.AddInfo( "RemoveKrcConnections" );
                        }
                        break;
                    
                    default:
                        return false;
                }
            }

            return false;
        }

        public bool HasSameInformation( IActiveDtmTreeNode  source, IActiveDtmTreeNode  target )
        {
            var krcNode1 = source as IDtmTreeNodeConnectionProxy<T>;
            var krcNode2 = target as IDtmTreeNodeConnectionProxy<T>;
            // Two non-connection nodes count as equal, while a single non-connection side counts
            // as different. Example: a connection-proxy source with a plain target gives false
            // without calling the comparer.
            if ( krcNode1 == null && krcNode2 == null )
                return  true;

            if ( krcNode1 == null || krcNode2 == null )
                return false;
            
            var result= this.GetDiferenceInformation(krcNode1, krcNode2 );
            return (result == FieldBusConnectionsComparerResult.Equal );
        }

        /// <summary>
        /// Checks the source first and returns true as soon as either side has at least one
        /// filtered connection.
        /// </summary>
        public bool HasAnyInformation( IActiveDtmTreeNode  source, IActiveDtmTreeNode  target )
        {
            if ( source is IDtmTreeNodeConnectionProxy<T> krcNode1 )
            {
                if ( this.connectionFilterHelper.GetSourceConnections( krcNode1 ).Any() )
                {
                    return true;
                }
            }

            if ( target is IDtmTreeNodeConnectionProxy<T> krcNode2 )
            {
                if ( this.connectionFilterHelper.GetTargetConnections( krcNode2 ).Any() )
                {
                    return true;
                }
            }

            return false;
        }

        private FieldBusConnectionsComparerResult GetDiferenceInformation( IDtmTreeNodeConnectionProxy<T> sourceConnection,
            IDtmTreeNodeConnectionProxy<T> targetConnection )
        {
            if ( sourceConnection == null && targetConnection == null )
                return FieldBusConnectionsComparerResult.Equal;

            // A single null side counts as a connection difference rather than as equal.
            if ( sourceConnection == null || targetConnection == null )
                return  FieldBusConnectionsComparerResult.Connection;

            var leftConnections = this.connectionFilterHelper.GetSourceConnections(sourceConnection);
            var rightConnections = this.connectionFilterHelper.GetTargetConnections(targetConnection);
            // The source list is the left argument and the target list the right. Only Equal and
            // Connection get special handling from callers here.
            return this.fieldBusConnectionsComparer.HasSameConnections( leftConnections, rightConnections );
        }

        /// <summary>
        /// Adds each filtered source connection to a GroupMerger built over the source provider,
        /// and merges those groups into the target provider before any connection is added. It then
        /// adds every source connection to the target, re-parented from the source DTM proxy to the
        /// target one.
        /// </summary>
        private void TransferConnections( IDtmTreeNodeConnectionProxy<T> sourceConnection, IDtmTreeNodeConnectionProxy<T> targetConnection )
        {
            if ( sourceConnection != null )
            {
                var merger = new GroupMerger<T>( sourceConnection.ConnectionInformationProvider );
                foreach ( var connection in this.connectionFilterHelper.GetSourceConnections(sourceConnection) )
                {
                    merger.AddConnection( connection );
                }

                merger.MergeGroups( targetConnection.ConnectionInformationProvider );

                // The filtered source list is enumerated a second time here, through the same
                // provider filter as the group loop.
                foreach ( var connection in this.connectionFilterHelper.GetSourceConnections(sourceConnection) )
                {
                    targetConnection.ConnectionInformationProvider.AddConnection( connection.ReParent(
                        sourceConnection.DtmProxy,
                        targetConnection.DtmProxy,
                        this.getPartner ) );
                }
            }
        }
    }
}
