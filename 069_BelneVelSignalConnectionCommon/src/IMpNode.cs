using System.Collections.Generic;

using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Describes a node of the multiprog structure.
    /// </summary>
    public interface IMpNode : ITreeItem
    {
        /// <summary>
        /// Gets the logical name.
        /// </summary>
        string LogicalName { get; }

        /// <summary>
        /// Gets the owner of the node.
        /// </summary>
        IMpConnectionData Owner { get; }

        /// <summary>
        /// Gets the parent node.
        /// </summary>
        IMpNode Parent { get; }

        /// <summary>
        /// Gets the sub nodes.
        /// </summary>
        IEnumerable<IMpNode> SubNodes { get; }

        /// <summary>
        /// Gets the variables.
        /// </summary>
        IList<IIOSignal> Signals { get; }

        /// <summary>
        /// Gets the variables.
        /// </summary>
        IList<IMpVariable> Variables { get; }

        /// <summary>
        /// Gets a value indicating whether that the node supports variables.
        /// </summary>
        bool SupportVariables { get; }
    }
}
