/*
 * Code-behind for a WPF user control whose constructor only loads the control's XAML-defined
 * content through InitializeComponent.
 */
using System.Windows.Controls;

namespace LanviTix.SafetyConfiguration.UI.CellSpace
{
    public partial class CellSpacePropertyEditorView : UserControl
    {
        public CellSpacePropertyEditorView()
        {
            InitializeComponent();
        }
    }
}
