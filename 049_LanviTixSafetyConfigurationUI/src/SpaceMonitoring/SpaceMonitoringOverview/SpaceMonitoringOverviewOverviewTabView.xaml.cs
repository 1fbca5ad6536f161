using System.Windows.Controls;

namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.SpaceMonitoringOverview
{
    /// <summary>
    /// Interaction logic for SpaceMonitoringOverviewOverviewTabView.xaml.
    /// </summary>
    public partial class SpaceMonitoringOverviewOverviewTabView : UserControl
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="SpaceMonitoringOverviewOverviewTabView" /> class.
        /// </summary>
        public SpaceMonitoringOverviewOverviewTabView()
        {
            // Builds the overview tab layout; all data comes from the bound view model.
            this.InitializeComponent();
        }

        #endregion
    }
}
