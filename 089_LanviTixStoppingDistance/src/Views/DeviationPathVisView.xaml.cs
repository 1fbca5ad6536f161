/*
 * Code-behind for the deviation path view; its constructor only builds the layout declared in
 * XAML.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace LanviTix.StoppingDistance.Views
{
    /// <summary>
    /// Kommunikationslogik für DeviationPathVisView.xaml
    /// </summary>
    public partial class DeviationPathVisView : UserControl
    {
        public DeviationPathVisView()
        {
            this.InitializeComponent();
        }
    }
}
