using System.Windows.Forms;
using BelneVel.MadaConfig.ViewModel;

namespace BelneVel.MadaConfig.View.AdditionalSettings
{
    /// <summary>
    /// The control the additional settings editor window shows (a control of the WinForms shell's editor frames),
    /// holding the editor's view model.
    /// </summary>
    public class EditorHost : UserControl
    {
        public EditorHost(VMAdditionalSettingsEditor viewModel)
        {
            this.Name = "EditorHost";
            this.ViewModel = viewModel;
        }

        /// <summary>
        /// Gets the view model of the editor.
        /// </summary>
        public VMAdditionalSettingsEditor ViewModel { get; }
    }
}
