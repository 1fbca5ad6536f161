/*
 * Code-behind for the tool property editor view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace LanviTix.SafetyConfiguration.UI.Tools
{
    public partial class ToolPropertyEditorView : UserControl
    {
        public ToolPropertyEditorView() => InitializeComponent();
    }
}
