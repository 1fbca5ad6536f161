using System;
using System.Windows.Media;

namespace BelneVel.Editors.Common.Contracts
{
    /// <summary>
    /// Defines a marker which can be used to annotate code regions with several lines.
    /// </summary>
    [Obsolete("Use the TextMarker class instead")]
    public interface ITextMarker
    {
        /// <summary>
        /// Raised when the marker is removed from the document.
        /// </summary>
        event EventHandler Deleted;

        /// <summary>
        /// Gets the end offset.
        /// </summary>
        int EndOffset { get; }

        /// <summary>
        /// Gets the priority.
        /// </summary>
        int Priority { get; }

        /// <summary>
        /// Gets a value, indicating whether the current instance has been removed from the document.
        /// </summary>
        bool IsDeleted { get; }

        /// <summary>
        /// Gets the length of this marker.
        /// </summary>
        int Length { get; }

        /// <summary>
        /// Gets the color of this marker.
        /// </summary>
        Color Color { get; set; }

        /// <summary>
        /// Gets the marker type.
        /// </summary>
        TextMarkerType MarkerType { get; set; }

        /// <summary>
        /// Gets the start offset.
        /// </summary>
        int StartOffset { get; }

        /// <summary>
        /// Gets or sets the tag which is associated with this marker instance.
        /// </summary>
        object Tag { get; set; }

        /// <summary>
        /// Gets the id.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets or sets the tool tip.
        /// </summary>
        object ToolTip { get; set; }

        /// <summary>
        /// Deletes this marker from the document.
        /// </summary>
        void Delete();
    }
}
