// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Windows;

namespace TelveVo.UX.Shared
{
    /// <summary>The host's ribbon: the active tab's name and the contextual tab groups shown.</summary>
    public partial interface IRibbonViewModel
    {
        string ActiveTab { get; }

        void ShowOrHideContextualtabGroup(string key, bool show);

        /// <summary>Raised when the ribbon's application menu opens.</summary>
        event RoutedEventHandler ApplicationMenuOpened;

        /// <summary>Raised when the ribbon's application menu closes.</summary>
        event RoutedEventHandler ApplicationMenuClosed;
    }
}
