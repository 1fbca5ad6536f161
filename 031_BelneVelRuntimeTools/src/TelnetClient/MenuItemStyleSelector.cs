/*
 * Picks the WPF style for each menu entry by its configuration type, looking up a named resource
 * from the container. Null items, non-FrameworkElement containers and unknown types get the base
 * selector's style.
 */
using System.Windows;
using System.Windows.Controls;
using BelneVel.RuntimeTools.TelnetClient.Configuration;

namespace BelneVel.RuntimeTools.TelnetClient
{
    public class MenuItemStyleSelector : StyleSelector
    {
        #region Methods

        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item == null)
            {
                return base.SelectStyle(item, container);
            }

            var feContainer = container as FrameworkElement;

            if (feContainer == null)
            {
                return base.SelectStyle(item, container);
            }

            if (item is Configuration.MenuItem)
            {
                // FindResource searches upward from the container and throws if the key is absent;
                // the as cast gives null for a resource that is not a Style.
                return feContainer.FindResource("MenuItemStyle") as Style;
            }

            if (item is Configuration.Separator)
            {
                return feContainer.FindResource("SeperatorMenuItemStyle") as Style;
            }

            if (item is ACommandMenuItem)
            {
                return feContainer.FindResource("CommandMenuItemStyle") as Style;
            }

            return base.SelectStyle(item, container);
        }

        #endregion
    }
}
