/*
 * Chooses how each proposal row is drawn: items whose state is Add, Replace or Delete get their
 * own template, and any other state gets a default template, all looked up as resources from the
 * row's container.
 */
using System.Windows;
using System.Windows.Controls;
using BelneVel.MadaConfiguration.Connections;

namespace BelneVel.MadaConfiguration.WorkVisual.AutoConfiguration
{
    public class ProposalTemplateSelector : DataTemplateSelector
    {
        #region Public Methods and Operators

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;
            var proposal = item as ProposalItem;

            // Items that are not proposals, or containers that cannot search resources, fall back
            // to the base selector. FindResource throws when a key is missing, so all four
            // template keys must be reachable from the container.
            if (element == null || proposal == null)
            {
                return base.SelectTemplate(item, container);
            }

            switch (proposal.State)
            {
                case ProposalItemState.Add:
                    return (DataTemplate)element.FindResource("addTemplate");
                case ProposalItemState.Replace:
                    return (DataTemplate)element.FindResource("replaceTemplate");
                case ProposalItemState.Delete:
                    return (DataTemplate)element.FindResource("deleteTemplate");
                default:
                    return (DataTemplate)element.FindResource("defaultTemplate");
            }
        }

        #endregion
    }
}
