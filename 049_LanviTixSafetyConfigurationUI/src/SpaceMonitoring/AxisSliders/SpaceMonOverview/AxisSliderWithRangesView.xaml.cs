namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.AxisSliders.SpaceMonOverview
{
    using System.Windows.Controls;

    /// <inheritdoc />
    /// <summary>
    /// Interaction logic for AxisSliderWithRangesView.xaml
    /// </summary>
    public partial class AxisSliderWithRangesView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AxisSliderWithRangesView"/> class.
        /// </summary>
        public AxisSliderWithRangesView()
        {
            // Loads the XAML layout; the view holds no logic of its own.
            this.InitializeComponent();
        }
    }
}
