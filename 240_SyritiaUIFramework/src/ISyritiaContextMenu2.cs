using System.Windows.Forms;

namespace Syritia.UIFramework
{
    /// <summary>
    /// A configured context menu.
    /// </summary>
    public interface ISyritiaContextMenu2
    {
        ISyritiaContextMenuItemCollection Items { get; }

        ISyritiaContextMenuItem CreateMenuItem();

        /// <summary>
        /// Creates an item for the named command; "-" or null gives a separator.
        /// </summary>
        ISyritiaContextMenuItem CreateMenuItem(string commandName);

        void Show(Control control, double x, double y);
    }
}
