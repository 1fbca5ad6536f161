/*
 * Code-behind for the store parameter view; its constructor only loads the XAML layout.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace LanviTix.StoppingDistance.Views
{
    /// <summary>
    /// Interaktionslogik für StoreParameterView.xaml
    /// </summary>
    public partial class StoreParameterView : UserControl
    {
        public StoreParameterView()
        {
            InitializeComponent();
        }
    }
}
