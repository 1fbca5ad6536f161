using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LanviTix.Properties.Editors
{
    /// <summary>
    /// Gives the combo box's selection box and its drop-down rows different templates.
    /// SelectTemplate walks up the visual tree from the container. If a ComboBoxItem is reached
    /// first, the drop-down template is used. If the ComboBox itself is reached first, or the walk
    /// reaches the root, the selected-item template is used.
    /// </summary>
    public class MultiSelectComboBoxTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? SelectedItemTemplate { get; set; }

        public DataTemplate? DropdownItemsTemplate { get; set; }

        public override DataTemplate? SelectTemplate(object item, DependencyObject container)
        {
            return (IsDropDownItem(container)) ? DropdownItemsTemplate : SelectedItemTemplate;
        }

        private static bool IsDropDownItem(DependencyObject? itemToCheck)
        {
            for (var target = itemToCheck; target != null; target = VisualTreeHelper.GetParent(target)) {
                if (target is ComboBoxItem) {
                    return true;
                }

                if (target is ComboBox) {
                    return false;
                }
            }

            return false;
        }
    }
}
