/*
 * Code-behind for the add-on view; the constructor only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace LanviTix.WoVIntegration.AddOnWrappers
{
    /// <summary>
    /// Interaction logic for AllOptionsAddOnView.xaml
    /// </summary>
    public partial class AllOptionsAddOnView : UserControl
    {
        public AllOptionsAddOnView()
        {
            InitializeComponent();
        }
    }
}
