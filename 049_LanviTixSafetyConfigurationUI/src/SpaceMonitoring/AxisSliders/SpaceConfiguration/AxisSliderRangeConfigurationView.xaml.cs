/*
 * WPF user control code-behind that only loads its XAML layout by calling InitializeComponent when
 * constructed.
 */
using System.Windows.Controls;

namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.AxisSliders.SpaceConfiguration
{
    public partial class AxisSliderRangeConfigurationView : UserControl
    {
        public AxisSliderRangeConfigurationView()
        {
            InitializeComponent();
        }
    }
}
