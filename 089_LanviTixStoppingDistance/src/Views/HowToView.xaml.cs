/*
 * Code-behind for the how-to view; the constructor just loads its XAML content.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace LanviTix.StoppingDistance.Views
{
    /// <summary>
    /// Interaktionslogik für HowToView.xaml
    /// </summary>
    public partial class HowToView : UserControl
    {
        public HowToView()
        {
            this.InitializeComponent();
        }
    }
}
