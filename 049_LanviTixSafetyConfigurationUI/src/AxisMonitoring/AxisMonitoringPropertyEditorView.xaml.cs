/*
 * Code-behind for the axis monitoring property editor view; its constructor only loads the
 * XAML-defined component tree.
 */
using System.Windows.Controls;

namespace LanviTix.SafetyConfiguration.UI.AxisMonitoring
{
    /// <summary>
    /// Interaction logic for AxisMonitoringPropertyEditorView.xaml
    /// </summary>
    public partial class AxisMonitoringPropertyEditorView : UserControl
    {
        public AxisMonitoringPropertyEditorView()
        {
            InitializeComponent();
        }
    }
}
