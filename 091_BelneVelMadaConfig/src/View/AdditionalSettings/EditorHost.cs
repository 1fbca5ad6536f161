using System.Windows.Controls;
using BelneVel.MadaConfig.ViewModel;

namespace BelneVel.MadaConfig.View.AdditionalSettings
{
    /// <summary>
    /// The control the additional settings editor window shows; its content is bound to the editor's view model.
    /// </summary>
    public class EditorHost : UserControl
    {
        public EditorHost(VMAdditionalSettingsEditor viewModel)
        {
            this.DataContext = viewModel;
            this.Content = viewModel;
        }
    }
}
