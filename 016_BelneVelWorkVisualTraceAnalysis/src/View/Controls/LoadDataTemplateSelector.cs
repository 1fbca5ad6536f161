/*
 * Picks the template for an item: a non-null Load gets LoadDataAvailableTemplate, and null gets
 * NoLoadDataAvailableTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using BelneVel.WorkVisual.Trace.Analysis.util;


namespace BelneVel.WorkVisual.Trace.Analysis.View.Controls
{
    public class LoadDataTemplateSelector: DataTemplateSelector
    {
        public DataTemplate LoadDataAvailableTemplate { get; set; }
        public DataTemplate NoLoadDataAvailableTemplate { get; set; }

        /// <summary>
        /// The cast throws InvalidCastException for a non-null item that is not a Load.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return (Load) item != null
                ? LoadDataAvailableTemplate
                : NoLoadDataAvailableTemplate;
        }
    }
}
