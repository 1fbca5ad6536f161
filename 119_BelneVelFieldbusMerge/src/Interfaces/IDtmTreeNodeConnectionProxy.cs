namespace BelneVel.FieldbusMerge.Interfaces
{
    using System.Collections.Generic;

    using PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

    /// <summary>
    ///     A proxy interface for fieldbus connections
    /// </summary>
    /// <typeparam name="T">where T is <see cref="ISignal" /></typeparam>
    public interface IDtmTreeNodeConnectionProxy<T> : IDtmTreeNodeProxy
    {
        /// <summary>
        ///     Gets the ConnectionInformation Provider
        /// </summary>
        IProjectConnectionsInformation<T> ConnectionInformationProvider { get; }

        /// <summary>
        ///     Gets the connections
        /// </summary>
        IEnumerable<IConnection<T>> Connections { get; }

        /// <summary>
        ///     Gets an enumeration of IDtmTreeNodeConnectionProxy
        /// </summary>
        IEnumerable<IDtmTreeNodeConnectionProxy<T>> ConnectionsNodes { get; }
    }
}
