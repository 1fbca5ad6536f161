// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;
using Infragistics.Windows.DockManager;
using Infragistics.Windows.DockManager.Events;
using System.Windows;

namespace TelveVo.UX.Shared
{
    /// <summary>The host's window manager that docks the registered screens.</summary>
    public partial interface IDockAwareWindowManager
    {
        event EventHandler<PaneClosingEventArgs> DockPaneClosing;
        XamDockManager DockManager { get; }
        IList<IDockableScreen> DockPanels { get; }
        void SetScreenVisibility(IDockableScreen screen, bool visibility);

        /// <summary>Shows a screen as a document in the host's document area.</summary>
        void ShowDocumentHostContent(string title, object content);

        /// <summary>Shows the view model's view in a floating window of the size, under the key.</summary>
        void ShowFloatingWindow(string key, object viewModel, Size size);

        /// <summary>Raised when a docked screen is shown or hidden.</summary>
        event EventHandler ScreenVisibilityChanged;

        /// <summary>Shows the screens in dock panes where each one asks to be placed.</summary>
        void ShowDockPanels(IList<IDockableScreen> screens);
    }
}
