using System.Collections;

namespace BelneVel.WorkVisualCommonUI.TreeList
{
    /// <summary>
    /// Interface to supply a tree list with data.
    /// </summary>
    public interface ITreeModel
    {
        /// <summary>
        /// Lists all the children of the specified element.
        /// </summary>
        /// <param name="parent">The parent whose children to list.</param>
        /// <returns>List of children.</returns>
        IEnumerable GetChildren(object parent);

        /// <summary>
        /// Determines whether the specified elements has children.
        /// </summary>
        /// <param name="parent">The element to check for children.</param>
        /// <returns>True if it has children.</returns>
        bool HasChildren(object parent);
    }
}
