using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BelneVel.Technology.InlineFormHandling
{
    /// <summary>
    /// One button of the soft key row under an inline form: its data context is a <see cref="SoftKeyViewModel"/>,
    /// whose text it shows and whose command a click runs. Without a data context it shows nothing.
    /// </summary>
    public class SoftkeyButton : Button
    {
        public SoftkeyButton()
        {
            this.Focusable = false;
            this.MinHeight = 32;
            this.Margin = new Thickness(1);
            this.SetBinding(ContentProperty, new Binding(nameof(SoftKeyViewModel.Text)));
            this.SetBinding(CommandProperty, new Binding(nameof(SoftKeyViewModel.Command)));
            this.SetBinding(ToolTipProperty, new Binding(nameof(SoftKeyViewModel.Text)));
        }
    }
}
