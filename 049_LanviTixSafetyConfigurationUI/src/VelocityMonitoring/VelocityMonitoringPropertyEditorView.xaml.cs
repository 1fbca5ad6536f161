/*
 * Code-behind for the velocity monitoring editor; it only loads the XAML layout.
 */
using System.Windows.Controls;

namespace LanviTix.SafetyConfiguration.UI.VelocityMonitoring
{
    public partial class VelocityMonitoringPropertyEditorView : UserControl
    {
        public VelocityMonitoringPropertyEditorView()
        {
            InitializeComponent();
        }
    }
}
