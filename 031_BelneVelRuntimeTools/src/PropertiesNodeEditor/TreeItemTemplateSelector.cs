/*
 * Chooses a tree item's template by model type: PropertiesNodeModel and PropertyModel get the
 * resources keyed PropertiesNodeDataTemplate and PropertyDataTemplate, which FindResource looks up
 * from the container upward and throws if missing. Any other item uses the default selection, and
 * a container that is not a FrameworkElement gets null.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.RuntimeTools.PropertiesNodeEditor
{
    public class TreeItemTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement element = container as FrameworkElement;

            if (element == null)
            {
                return null;
            }
            if (item is PropertiesNodeModel)
            {
                return (DataTemplate)element.FindResource("PropertiesNodeDataTemplate");
            }
            if (item is PropertyModel)
            {
                return (DataTemplate)element.FindResource("PropertyDataTemplate");
            }
            return base.SelectTemplate(item, container);
        }
    }
}
