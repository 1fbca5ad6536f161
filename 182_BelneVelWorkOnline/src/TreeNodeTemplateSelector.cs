using System.Windows;
using System.Windows.Controls;
using BelneVel.WorkOnline.ViewModel;

namespace BelneVel.WorkOnline
{
    /// <summary>
    ///     Template seletctor. This implementation calls the factory which
    ///     created the node to retrieve the data template.
    /// </summary>
    public class TreeNodeTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        ///     Template seletctor. This implementation calls the factory which
        ///     created the node to retrieve the data template.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="container"></param>
        /// <returns></returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var node = item as NodeViewModel;
            if (node != null && node.Factory != null)
            {
                var template = node.Factory.SelectTemplate(node, container);
                if (template != null)
                    return template;
            }

            // A null result lets WPF fall back to its default template lookup for the item.
            return null;
        }
    }
}
