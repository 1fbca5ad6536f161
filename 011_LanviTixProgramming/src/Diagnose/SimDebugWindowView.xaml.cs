using System.Windows.Controls;

namespace LanviTix.Programming.Diagnose
{
    /// <summary>
    /// Interaction logic for SimDebugWindowView.xaml
    /// </summary>
    public partial class SimDebugWindowView : UserControl
    {
        public SimDebugWindowView()
        {
            // Only loads the XAML; the view model takes the rich text box once the view has
            // loaded.
            InitializeComponent();
        }
    }
}
