/*
 * Code-behind for a WPF user control that only builds its XAML-defined content.
 */
using System.Windows.Controls;

namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.SpaceConfiguration
{
    public partial class CommonSpaceDataView : UserControl
    {
        public CommonSpaceDataView()
        {
            InitializeComponent();
        }
    }
}
