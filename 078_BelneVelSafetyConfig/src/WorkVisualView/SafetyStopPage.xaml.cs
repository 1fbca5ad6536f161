/*
 * Code-behind for the safety stop page, which only loads the content defined in its XAML and adds
 * no logic.
 */
using System.Windows.Controls;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    /// <summary>
    /// Interaction logic for SafetyStopPage.xaml
    /// </summary>
    [ExcludeFromAutomaticTest]
    public partial class SafetyStopPage : UserControl
    {
        public SafetyStopPage()
        {
            InitializeComponent();
        }
    }
}
