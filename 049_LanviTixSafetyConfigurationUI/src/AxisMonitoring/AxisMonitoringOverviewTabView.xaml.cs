/*
 * Code-behind for a WPF user control; the constructor only loads the XAML-defined layout through
 * InitializeComponent and adds no other logic.
 */
using System.Windows.Controls;

namespace LanviTix.SafetyConfiguration.UI.AxisMonitoring
{
    /// <summary>
    /// Interaction logic for AxisMonitoringOverviewTabView.xaml
    /// </summary>
    public partial class AxisMonitoringOverviewTabView : UserControl
    {
        public AxisMonitoringOverviewTabView()
        {
            InitializeComponent();
        }
    }
}
