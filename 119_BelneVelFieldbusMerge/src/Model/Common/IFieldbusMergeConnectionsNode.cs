namespace BelneVel.FieldbusMerge.Model.Common
{
    using System;

    using Syritia.Fdt.Container;

    using FieldbusMerge.Interfaces;

    /// <summary>
    ///     Provides a fieldbus connection node information.
    /// </summary>
    public interface IFieldbusMergeConnectionsNode : IFieldbusMergeNode
    {
        /// <summary>
        ///     Gets a lambda expression for returning a partner dtm proxy.
        /// </summary>
        Func<string, bool, bool, IDtmProxy> EGetPartner { get; }

        /// <summary>
        ///     Gets a value indicating whether this instance has connections.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance has connections; otherwise, <c>false</c>.
        /// </value>
        bool HasConnections { get; }
    }
}
