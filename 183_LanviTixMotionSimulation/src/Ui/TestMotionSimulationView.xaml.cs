/*
 * Code-behind for a WPF user control; InitializeComponent loads its XAML content.
 */
using System.Windows.Controls;

namespace LanviTix.MotionSimulation.Ui
{
    public partial class TestMotionSimulationView : UserControl
    {
        public TestMotionSimulationView()
        {
            InitializeComponent();
        }
    }
}
