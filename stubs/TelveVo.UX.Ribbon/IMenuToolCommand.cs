// Stand-in for the 3D host ribbon (part of the host program, not available here): only the members this code calls.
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
