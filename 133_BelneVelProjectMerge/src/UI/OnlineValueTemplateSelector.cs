/*
 * Chooses the template for online values. Comparison result adapters get
 * CompareValueTemplateWithCheckBox and other items get OnlineValueTemplate. A missing resource, or
 * a container that is not a FrameworkElement, yields null and so no template.
 */
using BelneVel.Diff.ViewModels.Adapter;
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.ProjectMerge.UI
{
    public class OnlineValueTemplateSelector : DataTemplateSelector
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
                return element.TryFindResource("CompareValueTemplateWithCheckBox") as DataTemplate;
            }
            else
            {
                return element.TryFindResource("OnlineValueTemplate") as DataTemplate;
            }
        }
    }
}
