/*
 * Input handling for a sidebar element: mouse down and up, showing a context menu, dropping on a
 * line, and flags for drag and context menu support.
 */
using System.Windows.Input;

namespace BelneVel.Editors.Common.Sidebars.IconBar
{
    public interface ISidebarElementInputHandler
    {
        bool AllowDrag { get; }

        bool HasContextMenu { get; }

        void Drop(int lineNumber);

        void MouseDown(MouseButtonEventArgs e);

        void MouseUp(MouseButtonEventArgs e);

        void ShowContextMenu(MouseButtonEventArgs e);
    }
}
