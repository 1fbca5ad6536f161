/*
 * Code-behind for the tool property page; only the XAML content is loaded, and there is no further
 * logic.
 */
using System.Windows.Controls;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    /// <summary>
    /// Interaction logic for ToolPropertyPage83.xaml
    /// </summary>
    [ExcludeFromAutomaticTest]
    public partial class ToolPropertyPage83 : UserControl
    {
        public ToolPropertyPage83()
        {
            InitializeComponent();
        }
    }
}
