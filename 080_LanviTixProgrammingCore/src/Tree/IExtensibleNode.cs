namespace LanviTix.ProgrammingCore.Tree
{
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    ///     Represent a node within the simulation tree.
    /// </summary>
    public interface IExtensibleNode : INotifyPropertyChanged
    {
        /// <summary>
        ///     Gets the parent.
        /// </summary>
        IExtensibleNode Parent { get; }

        /// <summary>
        ///     Gets the source.
        /// </summary>
        object Source { get; }

        /// <summary>
        ///     Gets the children.
        /// </summary>
        IEnumerable<IExtensibleNode> Children { get; }

        /// <summary>
        ///     Gets a value indicating whether this instance has children.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance has children; otherwise, <c>false</c>.
        /// </value>
        bool HasChildren { get; }

        /// <summary>
        ///     Gets a value indicating whether this instance is expandable.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is expandable; otherwise, <c>false</c>.
        /// </value>
        bool IsExpandable { get; }

        /// <summary>
        ///     Gets a value indicating whether this instance is expanded.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is expanded; otherwise, <c>false</c>.
        /// </value>
        bool IsExpanded { get; }
    }
}
