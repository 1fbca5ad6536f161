/*
 * Picks out the connections of a tree node where one signal is a base signal and the other signal
 * has a partner device. It uses the filter provider's source rules for the source node and its
 * target rules for the target node. The predicate is passed to the node's own connection
 * information provider.
 */
using System;
using System.Collections.Generic;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.ModelConnections;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.Utils
{
    class MergeConnectionFilterHelper<T> where T : ISignal
    {
        public readonly IFieldBusConnectionFilterProvider<T> ConnectionFilterProvider;

        public MergeConnectionFilterHelper(IFieldBusConnectionFilterProvider<T> connectionFilterProvider)
        {
            ConnectionFilterProvider = connectionFilterProvider;
        }

        public IEnumerable<IConnection<T>> GetSourceConnections(IDtmTreeNodeConnectionProxy<T> sourceConnection)
        {
            return sourceConnection.ConnectionInformationProvider.FilterConnections(FilterSource());
        }

        public IEnumerable<IConnection<T>> GetTargetConnections(IDtmTreeNodeConnectionProxy<T> targetConnection)
        {
            return targetConnection.ConnectionInformationProvider.FilterConnections(FilterTarget());
        }

        private Predicate<IConnection<T>> FilterSource()
        {
            // && binds tighter than ||, so the test holds for either orientation: Signal1 as base
            // with Signal2 on a partner device, or the reverse.
            return x => ConnectionFilterProvider.IsSourceBaseSignal(x.Signal1) && ConnectionFilterProvider.HasSourcePartnerDevice(x.Signal2) ||
                        ConnectionFilterProvider.IsSourceBaseSignal(x.Signal2) && ConnectionFilterProvider.HasSourcePartnerDevice(x.Signal1);
        }

        private Predicate<IConnection<T>> FilterTarget()
        {
            return x => ConnectionFilterProvider.IsTargetBaseSignal(x.Signal1) && ConnectionFilterProvider.HasTargetPartnerDevice(x.Signal2) ||
                        ConnectionFilterProvider.IsTargetBaseSignal(x.Signal2) && ConnectionFilterProvider.HasTargetPartnerDevice(x.Signal1);
        }
    }
}
