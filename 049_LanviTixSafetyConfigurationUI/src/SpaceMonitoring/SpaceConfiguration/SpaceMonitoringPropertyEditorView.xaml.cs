namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.SpaceConfiguration
{
    using System.Windows.Controls;

    /// <inheritdoc />
    /// <summary>
    /// Interaction logic for SpaceMonitoringPropertyEditorView.xaml
    /// </summary>
    public partial class SpaceMonitoringPropertyEditorView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SpaceMonitoringPropertyEditorView"/> class.
        /// </summary>
        public SpaceMonitoringPropertyEditorView()
        {
            // The view is bound to SpaceMonitoringPropertyEditorViewModel through the surrounding
            // UI framework.
            this.InitializeComponent();
        }
    }
}
