/*
 * Code-behind for the simulation configuration view; its constructor only loads the XAML layout.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace LanviTix.StoppingDistance.Views
{
    /// <summary>
    /// Interaction logic for SimuConfigView.xaml
    /// </summary>
    public partial class SimuConfigView : UserControl
    {
        public SimuConfigView()
        {
            this.InitializeComponent();
        }
    }
}
