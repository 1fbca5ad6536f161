/*
 * Chooses a data template for coupling-parameter items from resources found by climbing the visual
 * tree. It starts at the container's parent and returns the first ancestor dictionary that holds
 * "EmptyItemsTemplate". A non-AxisCouplingParametersViewModel item, or one with no Items, gets the
 * empty template; any other item gets "SingleConnectionTemplate".
 */
using BelneVel.MadaConfiguration.ViewModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BelneVel.MadaConfiguration.WorkVisual
{
    public class CouplingTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            ResourceDictionary resources = GetResources(container);

            if (resources == null)
                return null;

            AxisCouplingParametersViewModel axisCouplingParametersViewModel = item as AxisCouplingParametersViewModel;
            if (axisCouplingParametersViewModel == null || !axisCouplingParametersViewModel.Items.Any())
                return resources["EmptyItemsTemplate"] as DataTemplate;

            return resources["SingleConnectionTemplate"] as DataTemplate;
        }

        private ResourceDictionary GetResources(DependencyObject container)
        {
            var element = container as FrameworkElement;

            if (element == null)
                return null;

            var parent = VisualTreeHelper.GetParent(element) as FrameworkElement;

            if (parent == null)
                return null;

            // Only "EmptyItemsTemplate" is tested, so the matching dictionary must also hold
            // "SingleConnectionTemplate". If no ancestor has it, the recursion ends with null at
            // the root.
            if (parent.Resources.Count > 0 && parent.Resources.Contains("EmptyItemsTemplate"))
                return parent.Resources;

            return GetResources(parent);
        }
    }
}
