using System;
using System.Collections.Generic;

namespace BelneVel.Diff.DataContracts
{
    /// <summary>
    /// The interface of the comparison result.
    /// </summary>
    public interface IComparisonResult : IDisposable
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Gets the object path.
        /// </summary>
        string ObjectPath { get; }

        /// <summary>
        /// Gets the actual object.
        /// </summary>
        object ActualObject { get; }

        /// <summary>
        /// Gets the compare object.
        /// </summary>
        object CompareObject { get; }

        /// <summary>
        /// Gets the selected object.
        /// </summary>
        object SelectedObject { get; set; }

        /// <summary>
        /// Determines whether this instance has visible changes.
        /// </summary>
        /// <returns><c>true</c> if this instance has visible changes; otherwise, <c>false</c>.</returns>
        bool HasVisibleChanges { get; }

        /// <summary>
        /// Determines whether this instance has changes.
        /// </summary>
        /// <returns><c>true</c> if this instance has changes; otherwise, <c>false</c>.</returns>
        bool HasChanges { get; }

        /// <summary>
        /// Gets a value indicating whether the child elements have visible changes.
        /// </summary>
        bool ChildrenHaveVisibleChanges { get; }

        /// <summary>
        /// Gets a value indicating whether the child elements have changes.
        /// </summary>
        bool ChildrenHaveChanges { get; }

        /// <summary>
        /// Gets the type of the change.
        /// </summary>
        ChangeType ChangeType { get; }

        /// <summary>
        /// Gets or sets the parent result.
        /// </summary>
        IComparisonResult ParentResult { get; set; }

        /// <summary>
        /// Gets the sub results.
        /// </summary>
        ICollection<IComparisonResult> SubResults { get; }

        /// <summary>
        /// Gets the visible sub results.
        /// </summary>
        IEnumerable<IComparisonResult> VisibleSubResults { get; }

        /// <summary>
        /// Determines whether this instance was removed.
        /// </summary>
        /// <returns><c>true</c> if this instance was removed; otherwise, <c>false</c>.</returns>
        bool WasRemoved { get; }

        /// <summary>
        /// Determines whether this instance has access right granted.
        /// </summary>
        /// <returns><c>true</c> if this instance access right granted; otherwise, <c>false</c>.</returns>
        bool AccessRightGranted { get; }

        /// <summary>
        /// Determine whether any child has access right granted.
        /// </summary>
        /// <returns><c>true</c> if any child has access right granted; otherwise, <c>false</c>.</returns>
        bool AnyChildHasAccessRightGranted { get; }

        /// <summary>
        /// Determines whether [is actual object selected] [the specified object].
        /// </summary>
        /// <returns><c>true</c> if [is actual object selected] [the specified object]; otherwise, <c>false</c>.</returns>
        bool? IsActualObjectSelected { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is root element.
        /// </summary>
        bool IsRootElement { get; }

        /// <summary>
        /// Gets the name of the display.
        /// </summary>
        string DisplayNameCompareObject { get; }

        /// <summary>
        /// Gets the display name source.
        /// </summary>
        string DisplayNameActualObject { get; }
    }
}
