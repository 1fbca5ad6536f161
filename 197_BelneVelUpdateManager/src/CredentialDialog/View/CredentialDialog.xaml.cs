/*
 * Hosts the credential dialog: the view model's CloseRequest, raised by its set-credentials
 * command once the user name is not blank, ends the dialog with a true DialogResult.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using BelneVel.Controls.DialogBase;
using BelneVel.UpdateManager.CredentialDialog.ViewModel;
using BelneVel.UpdateManager.Utils;

namespace BelneVel.UpdateManager.CredentialDialog.View
{
    /// <summary>
    /// <see cref="DialogBase"/> to collect credentials.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class CredentialDialog : DialogBase
    {
        internal CredentialDialog(CredentialDialogViewModel viewModel)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }
            viewModel.CloseRequest += (sender, e) =>
                                      {
                                          DialogResult = true;
                                          Close();
                                      };
            DataContext = viewModel;
            InitializeComponent();
        }

        /// <summary>
        /// Only forwards to the base handler, adding no behavior of its own.
        /// </summary>
        [SonarSuppression("S1309", "S1185")]
        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
        }

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs args)
        {
            // Focus starts on the user name, the one field the set-credentials command requires.
            userNameComboBox.Focus();
        }
    }
}
