// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.ObjectModel;

namespace TelveVo.UX.Shared
{
    /// <summary>A ribbon command shown as a button with a drop-down menu.</summary>
    public interface IMenuToolCommand
    {
        ButtonType MenuToolButtonType { get; }

        ObservableCollection<MenuItemBase> MenuItems { get; }

        MenuItemBase SelectedMenuItem { get; set; }

        bool IsChecked { get; set; }
    }
}
