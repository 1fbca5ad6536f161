/*
 * Merges filtered connections between Sunrise IO nodes the same way the KRC service does, with the
 * object store property named by SunrisePropertyName as an extra piece of state. A connection
 * difference replaces the target's filtered set with re-parented source connections. Here the
 * resources merger only checks and transfers that property. TransportInformation moves it whenever
 * it differs on a copy, and unconditionally on a reverse copy. HasSameInformation reports a
 * difference on a property mismatch before it compares any connections.
 */
using System;
using System.Linq;
using BelneVel.CoreUtil.Logging;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.ModelConnections.Sunrise.MergeService
{
    internal class FieldBusSunriseMergeConnectionsService<T> : IConnectionMergeService where T : ISignal
    {
        /// <summary>
        /// Key of the object store property compared and transferred alongside the connections. The
        /// merger's property methods take only this name, not the source or target node.
        /// </summary>
        public const string SunrisePropertyName = "Sunrise IO Data";

        private readonly MergeConnectionFilterHelper<T> connectionFilterHelper;
        private readonly FieldBusConnectionsComparer<T> fieldBusConnectionsComparer;
        private readonly FieldBusMergeConnectionsResourcesMerger<T> fieldBusMergeConnectionsResourcesMerger;
        private readonly Func<string, bool, bool, Syritia.Fdt.Container.IDtmProxy> getPartner;
        private readonly IMessageLogger logger;


        public FieldBusSunriseMergeConnectionsService( Func<string, bool, bool, Syritia.Fdt.Container.IDtmProxy> getPartner,
            IFieldBusConnectionFilterProvider<T> connectionFilterProvider,
            ISignalResourcesMerger<T> signalResourcesMerger)
        {
            this.connectionFilterHelper = new MergeConnectionFilterHelper<T>(connectionFilterProvider);
            
            this.getPartner = getPartner;
            // This adapter name differs from the KRC service's. In this class the resources merger
            // is used only for the object store property, never for per-signal resources.
            this.fieldBusMergeConnectionsResourcesMerger = new FieldBusMergeConnectionsResourcesMerger<T>( "SignalConnection.Adapter.SunriseIOAdapter", connectionFilterProvider.IsSourceBaseSignal, connectionFilterProvider.IsTargetBaseSignal, signalResourcesMerger );
            this.fieldBusConnectionsComparer = new FieldBusConnectionsComparer<T>(signalResourcesMerger);

            this.logger = new MessageLogger( "General", "BelneVel.FieldbusMerge.Properties.Resources" );
        }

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
                                    // Removing the target's filtered connections first makes the
                                    // copy a replacement, after which TransferConnections adds the
                                    // re-parented source set.
                                    tConnection.ConnectionInformationProvider.RemoveNodeConnections( this.connectionFilterHelper.ConnectionFilterProvider.IsTargetBaseSignal );
                                    this.TransferConnections( sConnection, tConnection );
                                    this.logger.AddInfo( "TransferedKrcConnections" );
                                }
                            }

                            // This check sits outside the result test, so it runs even when the
                            // connections are equal. Example: identical connections with a
                            // differing property still transfer the property.
                            if ( !this.fieldBusMergeConnectionsResourcesMerger.HaseSameObjectStroreProperty( SunrisePropertyName ) )
                                this.fieldBusMergeConnectionsResourcesMerger.TransferObjectStroreProperty( SunrisePropertyName );
                        }
                    
                        break;
                    
                    case MergeAction.Reverse_Copy_Child_Into_Parent:
                        if ( target is IDtmTreeNodeConnectionProxy<T> target1 )
                        {
                            // Clears the target's filtered connections, the same as the KRC
                            // reverse copy.
                            target1.ConnectionInformationProvider.RemoveNodeConnections( this.connectionFilterHelper.ConnectionFilterProvider.IsTargetBaseSignal );
                            this.logger.AddInfo( "RemoveKrcConnections" );
                            
                            // Unlike the copy branch, the property is transferred here without
                            // first checking whether it differs.
                            this.fieldBusMergeConnectionsResourcesMerger.TransferObjectStroreProperty( SunrisePropertyName );
                        }
                        break;
                    
                    default:
                        return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Two non-connection nodes count as equal, and a single non-connection side counts as
        /// different.
        /// </summary>
        public bool HasSameInformation( IActiveDtmTreeNode  source, IActiveDtmTreeNode  target )
        {
            var krcNode1 = source as IDtmTreeNodeConnectionProxy<T>;
            var krcNode2 = target as IDtmTreeNodeConnectionProxy<T>;
            if ( krcNode1 == null && krcNode2 == null )
                return  true;

            if ( krcNode1 == null || krcNode2 == null )
                return false;

            // The property is checked before the connections, so a mismatch returns false without
            // running the comparer.
            if ( !this.fieldBusMergeConnectionsResourcesMerger.HaseSameObjectStroreProperty( SunrisePropertyName ) )
                return  false;
            
            var result= this.GetDiferenceInformation(krcNode1, krcNode2 );
            return (result == FieldBusConnectionsComparerResult.Equal );
        }

        /// <summary>
        /// Returns true as soon as the source, checked first, or the target has a filtered
        /// connection. The object store property plays no part here.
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
            // The source list is the left argument and the target list the right. Equal and
            // Connection are the only results that callers treat specially.
            return this.fieldBusConnectionsComparer.HasSameConnections( leftConnections, rightConnections );
        }

        /// <summary>
        /// Merges the groups of the filtered source connections into the target provider first. It
        /// then adds each source connection, re-parented from the source DTM proxy to the target
        /// one using getPartner.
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
