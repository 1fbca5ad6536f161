using System.Collections.Generic;

namespace BelneVel.Controls.CodeCompletion
{
    /// <summary>
    /// Interface Describes a Linq Tree
    /// </summary>
    /// <typeparam name="T">Element within the tree</typeparam>
    public interface ILinqTree<T>
    {
        /// <summary>
        /// Gets the children (down hierarchy)
        /// </summary>
        IEnumerable<T> Children();

        /// <summary>
        /// Gets the parent element (up hierarchy)
        /// </summary>
        T Parent { get; }
    }
}
