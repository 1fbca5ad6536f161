/*
 * Code-behind that only loads the control's XAML content; it has no state, event handlers or logic
 * of its own.
 */
using BelneVel.CoreUtil.Attributes;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Repositories;
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    [ExcludeFromAutomaticTest]
    public partial class AxisMonitoringPage82 : UserControl
    {
        public AxisMonitoringPage82()
        {
            InitializeComponent();
        }
    }
}
