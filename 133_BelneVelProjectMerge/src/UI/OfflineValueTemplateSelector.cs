/*
 * Chooses the template for offline values. Comparison result adapters get
 * ActualValueTemplateWithCheckBox and other items get OfflineValueTemplate. If the container is
 * not a FrameworkElement, null is returned.
 */
using BelneVel.Diff.ViewModels.Adapter;
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.ProjectMerge.UI
{
    internal class OfflineValueTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement element = container as FrameworkElement;

            if (element == null)
            {
                return null;
            }
            if (item is ComparisonResultAdapterBase)
            {
                return element.TryFindResource("ActualValueTemplateWithCheckBox") as DataTemplate;
            }
            else
            {
                // FindResource throws when OfflineValueTemplate cannot be found, whereas the
                // adapter branch returns null.
                return element.FindResource("OfflineValueTemplate") as DataTemplate;
            }
        }
    }
}
