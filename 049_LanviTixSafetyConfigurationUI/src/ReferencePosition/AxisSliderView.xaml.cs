/*
 * Code-behind for the axis slider user control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace LanviTix.SafetyConfiguration.UI.ReferencePosition
{
    public partial class AxisSliderView : UserControl
    {
        public AxisSliderView()
        {
            InitializeComponent();
        }
    }
}
