/*
 * Code-behind for the stop type view; the constructor just builds its XAML content.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace LanviTix.StoppingDistance.Views
{
    /// <summary>
    /// Interaktionslogik für StopTypeView.xaml
    /// </summary>
    public partial class StopTypeView : UserControl
    {
        public StopTypeView()
        {
            InitializeComponent();
        }
    }
}
