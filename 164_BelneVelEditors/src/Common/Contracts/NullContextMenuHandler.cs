using System.Windows.Controls;
using System.Windows.Input;

namespace BelneVel.Editors.Common.Contracts
{
    /// <summary>
    /// A do-nothing handler for editors that show no context menu; both overloads ignore their
    /// arguments.
    /// </summary>
    public class NullContextMenuHandler : IContextMenuHandler
    {
        #region Implementation of IContextMenuHandler

        /// <summary>
        /// Shows the specified context menu at the mouse position.
        /// </summary>
        /// <param name="contextMenu">The context menu.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        /// <param name="contextMenuNames">The context menu names.</param>
        public void OpenContextMenu(ContextMenu contextMenu, MouseButtonEventArgs e, params string[] contextMenuNames)
        {
        }

        /// <summary>
        /// Shows the specified context menu in the center of the currently focused element.
        /// </summary>
        /// <param name="contextMenu">The context menu.</param>
        /// <param name="contextMenuNames">The context menu names.</param>
        public void OpenContextMenu(ContextMenu contextMenu, params string[] contextMenuNames)
        {
        }

        #endregion Implementation of IContextMenuHandler
    }
}
