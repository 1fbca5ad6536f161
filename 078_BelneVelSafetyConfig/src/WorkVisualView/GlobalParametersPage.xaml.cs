/*
 * Resets all parameters to defaults after a Yes/No confirmation. The handler reaches the main view
 * model through the page's GlobalParametersViewModel, takes the dialog texts from its localized
 * strings and shows a wait cursor while the reset runs.
 */
using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.Repositories;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.WorkVisualImpl;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WinForms = System.Windows.Forms;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    [ExcludeFromAutomaticTest]
    public partial class GlobalParametersPage : UserControl
    {
        public GlobalParametersPage()
        {
            InitializeComponent();
        }

        private void OnResetAllToDefaultsButtonClick(object sender, RoutedEventArgs e)
        {
            // Null when the DataContext is not a GlobalParametersViewModel or has no main model;
            // the click then does nothing.
            var viewModel = (DataContext as GlobalParametersViewModel)?.MainViewModel;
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
                // set cusor to an hour glass
                var oldCursor = WinForms.Cursor.Current;
                WinForms.Cursor.Current = WinForms.Cursors.WaitCursor;

                // The finally block restores the previous cursor even if the reset throws; the
                // exception still propagates.
                try
                {
                    // perform reset
                    viewModel.ResetAllToDefaults();
                }
                finally
                {
                    // restore old cursor
                    WinForms.Cursor.Current = oldCursor;
                }
            }
        }
    }
}
