using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Syritia.Components
{
    /// <summary>
    /// Button that opens its context menu below itself when clicked; the menu offers the variants of the
    /// button's command.
    /// </summary>
    public class DropDownButton : Button
    {
        protected override void OnClick()
        {
            if (ContextMenu == null)
            {
                base.OnClick();
                return;
            }

            ContextMenu.PlacementTarget = this;
            ContextMenu.Placement = PlacementMode.Bottom;
            ContextMenu.DataContext = DataContext;
            ContextMenu.IsOpen = true;
        }
    }
}
