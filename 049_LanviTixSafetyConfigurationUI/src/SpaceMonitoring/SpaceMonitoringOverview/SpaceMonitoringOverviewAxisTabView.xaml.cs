using System.Windows.Controls;

namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.SpaceMonitoringOverview
{
    /// <summary>
    /// Interaction logic for SpaceMonitoringOverviewAxisTabView.xaml.
    /// </summary>
    public partial class SpaceMonitoringOverviewAxisTabView : UserControl
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SpaceMonitoringOverviewAxisTabView" /> class.
        /// </summary>
        public SpaceMonitoringOverviewAxisTabView()
        {
            // Builds the axis tab layout; all data comes from the bound view model.
            InitializeComponent();
        }

        #endregion
    }
}
