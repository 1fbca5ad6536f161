/*
 * Code-behind for the safety stop tab view; its constructor only loads the XAML-defined component
 * tree.
 */
using System.Windows.Controls;

namespace LanviTix.SafetyConfiguration.UI.AxisMonitoring
{
    /// <summary>
    /// Interaction logic for AxisMonitoringSafetyStopTabView.xaml
    /// </summary>
    public partial class AxisMonitoringSafetyStopTabView : UserControl
    {
        public AxisMonitoringSafetyStopTabView()
        {
            InitializeComponent();
        }
    }
}
