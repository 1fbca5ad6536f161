/*
 * Code-behind for the tools page, which only loads the layout defined in XAML and has no logic of
 * its own.
 */
using System.Windows.Controls;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    /// <summary>
    /// Interaction logic for ToolPage83.xaml
    /// </summary>
    [ExcludeFromAutomaticTest]
    public partial class ToolPage83 : UserControl
    {
        public ToolPage83()
        {
            InitializeComponent();
        }
    }
}
