using System.Windows.Controls;

namespace BelneVel.RuntimeTools.ControllerComponent
{
    /// <summary>
    /// Editor of a custom controller component; its data context is the view model it is created with.
    /// </summary>
    public partial class ControllerComponentEditor : UserControl
    {
        public ControllerComponentEditor(ControllerComponentEditorViewModel viewModel)
        {
            this.InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
