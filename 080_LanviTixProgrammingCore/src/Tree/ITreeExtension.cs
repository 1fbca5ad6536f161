namespace LanviTix.ProgrammingCore.Tree
{
    using System;

    /// <summary>
    ///     Represent a tree extension.
    /// </summary>
    public interface ITreeExtension : IDisposable
    {
        /// <summary>
        ///     Gets the priority, 0 is the lowest possible value, NumericPriorities.MaxValue is the largest possible value.
        /// </summary>
        int Priority { get; }

        /// <summary>
        ///     Adds the node.
        /// </summary>
        /// <param name="context">The context.</param>
        void AddNode(ITreeExtensionContext context);

        /// <summary>
        ///     Removes the node with the specified source.
        /// </summary>
        /// <param name="node">The node.</param>
        void RemoveNode(IExtensibleNode node);
    }
}
