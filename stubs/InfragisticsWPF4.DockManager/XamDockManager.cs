// Stand-in for the commercial docking library (not served here): only the members this code calls.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.DockManager
{
    /// <summary>Hosts the content panes of a window.</summary>
    public class XamDockManager : ContentControl
    {
        private readonly List<ContentPane> panes = new List<ContentPane>();

        public event RoutedPropertyChangedEventHandler<ContentPane> ActivePaneChanged;

        public ContentPane ActivePane { get; private set; }

        /// <summary>The panes in the asked order; here the order in which they were added.</summary>
        public IEnumerable<ContentPane> GetPanes(PaneNavigationOrder order) => panes.Where(p => order == PaneNavigationOrder.ActivationOrder || p.Visibility == Visibility.Visible).ToList();

        public void AddPane(ContentPane pane)
        {
            pane.DockManager = this;
            panes.Add(pane);
        }

        internal void SetActivePane(ContentPane pane)
        {
            var old = ActivePane;
            ActivePane = pane;
            ActivePaneChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<ContentPane>(old, pane));
        }
    }
}
