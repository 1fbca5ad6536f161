// Stand-in for the commercial docking library (not served here): only the members this code calls.
using System.Windows.Input;

namespace Infragistics.Windows.DockManager
{
    /// <summary>The commands a content pane carries out.</summary>
    public static class ContentPaneCommands
    {
        public static readonly RoutedCommand Close = new RoutedCommand(nameof(Close), typeof(ContentPaneCommands));
    }
}
