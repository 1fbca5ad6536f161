/*
 * Code-behind for the global parameters page. Its reset button asks a yes/no question in a Windows
 * Forms message box, using texts from the view model's string resources, and calls
 * ResetAllToDefaults only when the answer is Yes.
 */
using System.Windows;
using System.Windows.Controls;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    /// <summary>
    /// Interaktionslogik für GlobalParametersPage83.xaml
    /// </summary>
    [ExcludeFromAutomaticTest]
    public partial class GlobalParametersPage83 : UserControl
    {
        public GlobalParametersPage83()
        {
            InitializeComponent();
        }

        private void OnResetAllToDefaultsButtonClick(object sender, RoutedEventArgs e)
        {
            // If the DataContext is not an ISafetyConfigBaseVM, the click does nothing and no
            // question is shown.
            var viewModel = DataContext as ISafetyConfigBaseVM;
            if (viewModel == null)
                return;

            var result = System.Windows.Forms.MessageBox.Show(
                viewModel.Resources.Strings["ResetAllToDefaultsQuestion"],
                viewModel.Resources.Strings["ResetAllToDefaults"],
                System.Windows.Forms.MessageBoxButtons.YesNo);

            if (result == System.Windows.Forms.DialogResult.Yes)
                viewModel.ResetAllToDefaults();
        }
    }
}
