/*
 * Picks the header template for find-usages results by resource key. Any other item, or a
 * container that is not a FrameworkElement, gets null, and WPF then falls back to its default
 * template.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.Editors.Krl.FindUsage
{
    internal class DefaultHeaderTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (!(item is IFindUsagesResult))
            {
                return null;
            }

            var frameworkElement = container as FrameworkElement;

            if (frameworkElement == null)
            {
                return null;
            }

            // The lookup starts at the container and walks up its resource scopes. A missing key,
            // or a resource that is not a DataTemplate, yields null rather than an exception.
            return frameworkElement.TryFindResource("defaultHeaderTemplate") as DataTemplate;
        }
    }
}
