/*
 * Opens a WPF context menu given any number of context menu names, optionally with the mouse
 * button event behind the request.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace BelneVel.Editors.Common.Contracts
{
    public interface IContextMenuHandler
    {
        void OpenContextMenu(ContextMenu contextMenu, MouseButtonEventArgs e, params string[] contextMenuNames);

        void OpenContextMenu(ContextMenu contextMenu, params string[] contextMenuNames);
    }
}
