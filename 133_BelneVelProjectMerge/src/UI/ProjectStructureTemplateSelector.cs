/*
 * Chooses between two project-structure templates: ComparisonResultAdapterProjectStructureTemplate
 * for comparison result adapters and ProjectStructureTemplate for other items. Lookup uses
 * TryFindResource, so a missing resource returns null instead of throwing, as does a container
 * that is not a FrameworkElement.
 */
using BelneVel.Diff.ViewModels.Adapter;
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.ProjectMerge.UI
{
    public class ProjectStructureTemplateSelector : DataTemplateSelector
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
                return element.TryFindResource("ComparisonResultAdapterProjectStructureTemplate") as DataTemplate;
            }
            else
            {
                return element.TryFindResource("ProjectStructureTemplate") as DataTemplate;
            }
        }
    }
}
