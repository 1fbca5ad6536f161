using System.Windows;
using System.Windows.Controls;

namespace LanviTix.Utils.LockConditions
{
    public class ToolTipHeaderTemplateSelector : DataTemplateSelector
    {
        public DataTemplate HeaderStyle { get; set; }

        /// <summary>
        /// String headers get HeaderStyle. Any other header falls back to the default selection of
        /// the base class.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is string)
            {
                return HeaderStyle;
            }

            return base.SelectTemplate(item, container);
        }
    }
}
