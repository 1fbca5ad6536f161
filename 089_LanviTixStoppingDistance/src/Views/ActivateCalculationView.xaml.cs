/*
 * Code-behind for the activate calculation view; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace LanviTix.StoppingDistance.Views
{
    /// <summary>
    /// Interaktionslogik für ActivateCalculationView.xaml
    /// </summary>
    public partial class ActivateCalculationView : UserControl
    {
        public ActivateCalculationView()
        {
            this.InitializeComponent();
        }
    }
}
