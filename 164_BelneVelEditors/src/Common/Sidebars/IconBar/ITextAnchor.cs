using System;

namespace BelneVel.Editors.Common.Sidebars.IconBar
{
    /// <summary>
    ///     Defines an anchor in a code editor window.
    /// </summary>
    public interface ITextAnchor
    {
        /// <summary>
        /// Raised when the anchor is deleted together with its text.
        /// </summary>
        event EventHandler Deleted;

        /// <summary>
        ///     Gets the column.
        /// </summary>
        int Column { get; }

        /// <summary>
        /// A deleted anchor no longer moves with the document.
        /// </summary>
        bool IsDeleted { get; }

        /// <summary>
        ///     Gets the line.
        /// </summary>
        int Line { get; }

        /// <summary>
        /// Line and column together as one value.
        /// </summary>
        Location Location { get; }

        /// <summary>
        ///     Gets or sets the movement type.
        /// </summary>
        AnchorMovementType MovementType { get; set; }

        /// <summary>
        ///     Gets the offset.
        /// </summary>
        int Offset { get; }

        /// <summary>
        ///     Gets or sets whether the anchor survives when its surrounding text got deleted.
        /// </summary>
        bool SurviveDeletion { get; set; }
    }
}
