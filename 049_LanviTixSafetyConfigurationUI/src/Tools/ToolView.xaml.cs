using System.Windows.Controls;

namespace LanviTix.SafetyConfiguration.UI.Tools
{
    /// <summary>
    /// Interaction logic for ToolView.xaml
    /// </summary>
    public partial class ToolView : UserControl
    {
        /// <summary>
        /// Loads the empty XAML layout; the control has no code-behind logic.
        /// </summary>
        public ToolView() => InitializeComponent();
    }
}
