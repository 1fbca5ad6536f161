using System.Windows;

namespace BelneVel.Editors.Common.Sidebars.IconBar
{
    /// <summary>
    ///     Marks an <see cref="ISidebarElement" /> whose position is rendered not according to the <see cref="ISidebarElement.Line" />.
    /// </summary>
    public interface IPositionBasedSidebarElement : ISidebarElement
    {
        /// <summary>
        /// When this is false, the element is placed by its line as usual.
        /// </summary>
        bool RenderAtPosition { get; }

        /// <summary>
        /// Returns where to draw the icon, worked out from the bar size and the image size.
        /// </summary>
        Rect ProvidePosition(Size renderSize, int imageSize);
    }
}
