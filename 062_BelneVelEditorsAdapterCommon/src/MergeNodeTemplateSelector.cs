/*
 * Chooses the data template for merge tree items. Declaration nodes and value nodes get their
 * configured templates when those are set. Any other item, or a node whose template is unset, is
 * looked up as a resource keyed by its runtime type.
 */
namespace BelneVel.EditorsAdapter.Common
{
    using System.Windows;
    using System.Windows.Controls;

    using BelneVel.EditorsAdapter.Common.FileImport;

    public class MergeNodeTemplateSelector : DataTemplateSelector
    {
        #region Properties

        public DataTemplate DeclarationMergeTemplate { get; set; }

        public DataTemplate ValueMergeNodeTemplate { get; set; }

        #endregion

        #region Methods

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is DeclarationMergeNodeBase && this.DeclarationMergeTemplate != null)
            {
                return this.DeclarationMergeTemplate;
            }

            if (item is ValueMergeNode && this.ValueMergeNodeTemplate != null)
            {
                return this.ValueMergeNodeTemplate;
            }

            var element = container as FrameworkElement;
            if (element != null && item != null)
            {
                // Returns null when no such resource exists or it is not a DataTemplate.
                return element.TryFindResource(item.GetType()) as DataTemplate;
            }

            return base.SelectTemplate(item, container);
        }

        #endregion
    }
}
