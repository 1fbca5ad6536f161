/*
 * Resets all parameters to defaults after a Yes/No confirmation, using the DataContext itself as
 * the ISafetyConfigBaseVM that supplies the dialog texts and performs the reset.
 */
using BelneVel.CoreUtil.Attributes;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Repositories;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using System.Windows;
using System.Windows.Controls;
using WinForms = System.Windows.Forms;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    [ExcludeFromAutomaticTest]
    public partial class GlobalParametersPage82 : UserControl
    {
        public GlobalParametersPage82()
        {
            InitializeComponent();
        }

        private void OnResetAllToDefaultsButtonClick(object sender, RoutedEventArgs e)
        {
            // Any other DataContext type makes the click a no-op.
            var viewModel = DataContext as ISafetyConfigBaseVM;
            if (viewModel == null)
            {
                return;
            }

            // confirm choice
            var result = WinForms.MessageBox.Show(viewModel.Resources.Strings["ResetAllToDefaultsQuestion"],
                viewModel.Resources.Strings["ResetAllToDefaults"],
                System.Windows.Forms.MessageBoxButtons.YesNo);

            // reset only if confirmed
            if (result == System.Windows.Forms.DialogResult.Yes)
            {
                // Unlike the handler in GlobalParametersPage, no wait cursor is shown while the
                // reset runs.
                viewModel.ResetAllToDefaults();
            }
        }
    }
}
