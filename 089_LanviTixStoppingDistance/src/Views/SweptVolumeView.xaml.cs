/*
 * Code-behind for the swept volume view; the constructor just loads its XAML layout.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace LanviTix.StoppingDistance.Views
{
    /// <summary>
    /// Interaktionslogik für SweptVolumeView.xaml
    /// </summary>
    public partial class SweptVolumeView : UserControl
    {
        public SweptVolumeView()
        {
            this.InitializeComponent();
        }
    }
}
