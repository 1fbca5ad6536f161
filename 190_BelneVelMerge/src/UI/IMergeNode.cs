using System.Collections.Generic;
using System.ComponentModel;

using JetBrains.Annotations;

namespace BelneVel.Merge.UI
{
    /// <summary>
    /// One node of the merge tree. A change to MergeAction or SourceSelected must raise
    /// PropertyChanged, because the overlay redraws only on those two properties.
    /// </summary>
    public interface IMergeNode : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets icon for object.
        /// </summary>
        object Icon { get; }

        /// <summary>
        /// Get or set isVisibe.
        /// </summary>
        bool IsVisible { get; set; }

        /// <summary>
        /// Get or set isSelected.
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        /// Get or set isExpanded.
        /// </summary>
        bool IsExpanded { get; set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the status message and <see cref="NotificationType">notification type</see>.
        /// </summary>
        [CanBeNull]
        MergeStatus MergeStatus { get; }

        /// <summary>
        /// Get merge action (none, add, change, delete).
        /// </summary>
        MergeAction MergeAction { get; }

        /// <summary>
        /// Get or set selection of node by user in UI.
        /// </summary>
        bool? SourceSelected { get; set; }

        /// <summary>
        /// Gets the parent merge node in tree.
        /// </summary>
        IMergeNode Parent { get; }

        /// <summary>
        /// Returns true if node has any children.
        /// </summary>
        bool HasChildren { get; }

        /// <summary>
        /// Gets the children of a merge node. Typically used for TreeView.
        /// </summary>
        IReadOnlyCollection<IMergeNode> Children { get; }
    }
}
