namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.SpaceConfiguration
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for CartesianSpaceDataView.xaml
    /// </summary>
    public partial class CartesianSpaceDataView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CartesianSpaceDataView" /> class.
        /// </summary>
        public CartesianSpaceDataView() => InitializeComponent();
    }
}
