/*
 * Hosts a Windows Forms control inside WPF docking content, filling the host and optionally
 * recoloured from two WPF brushes. The constructor subscribes to the ribbon view model's
 * application-menu events. When the menu opens, the host hides itself unless it sits directly in a
 * document or floating pane, and when the menu closes it shows itself again. Those subscriptions
 * are dropped once the host loses its parent. Hiding matters because content in a WindowsFormsHost
 * is painted above any WPF element that overlaps it.
 */
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using Infragistics.Windows.DockManager;
using TelveVo.UX.Shared;
using Color = System.Drawing.Color;

namespace LanviTix.WoVIntegration.Mediators
{
    public class DockAwareWindowsFormsHost : WindowsFormsHost
    {
        private readonly IDockAwareWindowManager dockManager;
        private readonly IRibbonViewModel windowManager;

        public DockAwareWindowsFormsHost(Control formsControl, SolidColorBrush backBrush, SolidColorBrush foreBrush, IRibbonViewModel windowManager, IDockAwareWindowManager dockManager)
        {
            this.windowManager = windowManager;
            this.dockManager = dockManager;

            formsControl.Dock = DockStyle.Fill;
            // Theme readonly control
            if (foreBrush != null && backBrush != null)
            {
                // Each WPF color is copied channel by channel (alpha, red, green, blue) into a
                // System.Drawing.Color. Both brushes must be non-null, otherwise the control keeps
                // its own colors.
                SetColorsForControl(formsControl,
                    Color.FromArgb(backBrush.Color.A, backBrush.Color.R, backBrush.Color.G, backBrush.Color.B),
                    Color.FromArgb(foreBrush.Color.A, foreBrush.Color.R, foreBrush.Color.G, foreBrush.Color.B));
            }
            Child = formsControl;

            windowManager.ApplicationMenuClosed += OnApplicationMenuClosed;
            windowManager.ApplicationMenuOpened += OnApplicationMenuOpened;
        }

        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);
            // Unsubscribing once detached stops the window manager's events from holding a
            // reference to this host.
            if (Parent == null)
            {
                this.windowManager.ApplicationMenuClosed -= this.OnApplicationMenuClosed;
                this.windowManager.ApplicationMenuOpened -= this.OnApplicationMenuOpened;
            }
        }

        private static void SetColorsForControl(Control theControl, Color backColor, Color foreColor)
        {
            theControl.BackColor = backColor;
            theControl.ForeColor = foreColor;

            // Recurses depth-first, so every nested child control gets the same pair of colors.
            foreach (var control in theControl.Controls)
            {
                SetColorsForControl((Control)control, backColor, foreColor);
            }
        }

        private void OnApplicationMenuClosed(object o, RoutedEventArgs args)
        {
            Visibility = Visibility.Visible;
        }

        private void OnApplicationMenuOpened(object o, RoutedEventArgs e)
        {
            // A host that is not visible is left untouched.
            if (!this.IsVisible)
            {
                return;
            }

            // Looks for the pane that is this host's direct parent. If the host is not a pane's
            // child, pane stays null and the host is hidden.
            ContentPane pane = dockManager.DockManager.GetPanes(PaneNavigationOrder.ActivationOrder)
                .FirstOrDefault(p => p == Parent);

            if (pane == null || (pane.PaneLocation != PaneLocation.Document && pane.PaneLocation != PaneLocation.Floating))
            {
                // Hidden rather than Collapsed keeps the host's layout space, so the surrounding
                // layout does not shift while the menu is open.
                Visibility = Visibility.Hidden;
            }
        }
    }
}
