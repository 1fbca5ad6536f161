/*
 * Code-behind for the reset and execute view; the constructor just loads its XAML layout.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace LanviTix.StoppingDistance.Views
{
    /// <summary>
    /// Interaction logic for ResetExecuteView.xaml
    /// </summary>
    public partial class ResetExecuteView : UserControl
    {
        public ResetExecuteView()
        {
            this.InitializeComponent();
        }
    }
}
