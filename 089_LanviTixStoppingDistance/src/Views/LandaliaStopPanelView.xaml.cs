/*
 * Code-behind for the stop panel view; its constructor only loads the layout defined in XAML.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace LanviTix.StoppingDistance.Views
{
    /// <summary>
    /// Interaktionslogik für LandaliaStopPanelView.xaml
    /// </summary>
    public partial class LandaliaStopPanelView : UserControl
    {
        public LandaliaStopPanelView()
        {
            this.InitializeComponent();
        }
    }
}
