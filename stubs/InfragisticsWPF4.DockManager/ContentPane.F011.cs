// Stand-in for the commercial docking library (not served here): only the members this code calls.
using System.Windows;
using System.Windows.Input;

namespace Infragistics.Windows.DockManager
{
    public partial class ContentPane
    {
        public PaneCloseAction CloseAction { get; set; } = PaneCloseAction.HidePane;

        /// <summary>Carries out the command on the pane: Close hides or removes it as <see cref="CloseAction"/> says.</summary>
        public bool ExecuteCommand(RoutedCommand command)
        {
            if (command == ContentPaneCommands.Close)
            {
                this.Visibility = Visibility.Collapsed;
                if (this.CloseAction == PaneCloseAction.RemovePane && this.Parent is System.Windows.Controls.Panel panel)
                {
                    panel.Children.Remove(this);
                }

                return true;
            }

            return false;
        }
    }
}
