/*
 * Chooses a tooltip template by key from the resources of the container's visual parent. It picks
 * "emptyToolTipTemplate" when the item is not an AccessRightsViewModel or has no access rights,
 * otherwise "normalToolTipTemplate".
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BelneVel.MadaConfiguration.WorkVisual.View.AccessRights
{
    public class ToolTipTemplateSelector : DataTemplateSelector
    {
        private ResourceDictionary resources;
        public ResourceDictionary Resources
        {
            get { return resources; }
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The dictionary is looked up only until it is found and then cached for later calls;
            // without a FrameworkElement container or parent, null is returned and no template is
            // chosen.
            if (Resources == null)
            {
                var element = container as FrameworkElement;
                if (element == null)
                    return null;

                var fe = VisualTreeHelper.GetParent(element) as FrameworkElement;
                if (fe != null)
                    resources = fe.Resources;

                if (Resources == null)
                    return null;
            }

            var accessRightsViewModel = item as AccessRightsViewModel;
            if (accessRightsViewModel == null || !accessRightsViewModel.AccessRights.Any())
            {
                return Resources["emptyToolTipTemplate"] as DataTemplate;
            }

            return Resources["normalToolTipTemplate"] as DataTemplate;
        }
    }
}
