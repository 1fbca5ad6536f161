using System.Collections.Generic;

namespace BelneVel.Editors.Merge
{
    /// <summary>
    /// Represents an element to merge containing an optional
    /// destination and source node.
    /// </summary>
    public interface IMergeElement
    {
        /// <summary>
        /// Gets the destination node.
        /// </summary>
        IMergeNode Destination { get; }

        /// <summary>
        /// Gets or sets the child elements of this instance.
        /// </summary>
        IList<IMergeElement> InnerElements { get; set; }

        /// <summary>
        /// Gets the manager of this instance.
        /// </summary>
        IMergeManager Manager { get; }

        /// <summary>
        /// Gets the source node.
        /// </summary>
        IMergeNode Source { get; }

        /// <summary>
        /// Gets the type of this ielement.
        /// </summary>
        ElementType Type { get; }
    }
}
