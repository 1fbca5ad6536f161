/*
 * Contract for a store of signal connections of type T. Connections and collision groups of
 * signals are added into it, then read back by predicate or as group information for one signal,
 * or removed by a node predicate.
 */
namespace BelneVel.FieldbusMerge
{
    using System;
    using System.Collections.Generic;

    using PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

    public interface IProjectConnectionsInformation<T>
    {
        void AddConnection(IConnection<T> conn);

        void AddGroupsWithCollision(IList<IGroup> groups, IList<T> notGroupedSignals);

        IEnumerable<IConnection<T>> FilterConnections(Predicate<IConnection<T>> filter);

        SignalGroupInfo<T> GetGroupInfo(T signal);

        void RemoveNodeConnections(Predicate<T> filter);
    }
}
