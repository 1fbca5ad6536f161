using System.Windows;
using System.Windows.Controls;

namespace LanviTix.Utils.LockConditions
{
    public class ToolTipContentTemplateSelector : DataTemplateSelector
    {
        public DataTemplate StringStyle { get; set; }

        
        /// <summary>
        /// Strings get StringStyle. Any other content falls back to the default selection of the
        /// base class.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is string)
            {
                return StringStyle;
            }

            return base.SelectTemplate(item, container);
        }
    }
}
