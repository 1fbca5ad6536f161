/*
 * Code-behind for the panel's WPF view; it only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace UX.LanviTix.ProcessLayer.kLibModules.OptimizeCollisionList.UI
{
    /// <summary>
    /// Interaction logic for KLibOptimizeCollisionListView.xaml
    /// </summary>
    public partial class KLibOptimizeCollisionListView : UserControl
    {
        public KLibOptimizeCollisionListView()
        {
            InitializeComponent();
        }
    }
}
