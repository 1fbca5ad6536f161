using System;
using System.Windows.Media;

namespace BelneVel.Editors.Common.Sidebars.IconBar
{
    /// <summary>
    /// An icon drawn in the sidebar at a line.
    /// </summary>
    public interface ISidebarElement
    {
        /// <summary>
        /// Raised when the element changes so that the sidebar can redraw.
        /// </summary>
        event EventHandler Changed;

        int Column { get; }

        ImageSource Image { get; }

        int Line { get; }

        /// <summary>
        /// Whether the icon is still drawn when its line is inside a collapsed fold.
        /// </summary>
        bool RenderWhenHiddenByFold { get; }

        /// <summary>
        /// Gets the sidebar.
        /// The service sets the sidebar its the element is added.
        /// </summary>
        /// <value>The sidebar.</value>
        ISidebar Sidebar { get; set; }

        /// <summary>
        /// Decides which element is on top when several share a line.
        /// </summary>
        int ZOrder { get; }

        void Remove();
    }
}
