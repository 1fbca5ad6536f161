using BelneVel.WorkVisual.Trace.Analysis.util.DataSets;
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.WorkVisual.Trace.Analysis.View
{
    /// <summary>
    /// The <see cref="UnitTemplateSelector"/> class serves to select the view for a specific <see cref="FullChannelDataSet"/>
    /// </summary>
    public class UnitTemplateSelector : DataTemplateSelector
    {
        private const string ComboBoxResourceKey = "UnitComboBox";
        private const string DefaultResourceKey = "UnitTextBox";

        /// <summary>
        /// Selects a <see cref="DataTemplate"/> for the specific <see cref="FullChannelDataSet"/>
        /// </summary>
        /// <param name="item">The data object for which to select the template.</param>
        /// <param name="container">The data-bound object.</param>
        /// <returns>Returns a <see cref="DataTemplate"/> or null. The default value is null.</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FullChannelDataSet channelModel = item as FullChannelDataSet;
            // A combo box is used only when there is more than one unit to pick from; a null or
            // single-entry unit list gets the plain text template.
            if (channelModel != null && channelModel.Unit != null && channelModel.Unit.Count > 1)
            {
                return GetDataTemplate(container, ComboBoxResourceKey);
            }
            return GetDataTemplate(container, DefaultResourceKey);
        }

        private DataTemplate GetDataTemplate(DependencyObject container, string resourceKey)
        {
            // FindResource searches up from the container and throws if the key is not found in
            // any reachable resources.
            return (container as FrameworkElement).FindResource(resourceKey) as DataTemplate;
        }

    }
}
