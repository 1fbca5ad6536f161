// Stand-in for the commercial docking library (not served here): only the members this code calls.
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace Infragistics.Windows.DockManager
{
    /// <summary>A pane of the dock manager with its header; its DataContext is the screen it shows.</summary>
    public partial class ContentPane : HeaderedContentControl
    {
        internal XamDockManager DockManager { get; set; }

        /// <summary>Makes this pane the active one of its dock manager.</summary>
        public bool Activate()
        {
            DockManager?.SetActivePane(this);
            return DockManager != null;
        }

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

        /// <summary>Where the pane is: docked, in the document area, floating ...</summary>
        public PaneLocation PaneLocation { get; set; }

        /// <summary>Whether the user may dock the pane elsewhere.</summary>
        public bool AllowDocking { get; set; } = true;
    }
}
