using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager.RolloutManagement
{
    /// <summary>
    /// Asks for the password of each rollout to open whose credentials were saved with it; closes with
    /// DialogResult true on the view model's CloseRequest.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class RestoreTargetCredentialsDialog
    {
        public RestoreTargetCredentialsDialog(RestoreTargetCredentialsViewModel viewModel)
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

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            var passwordBox = (PasswordBox)sender;
            if (passwordBox.DataContext is RestoreTargetViewModel rollout)
            {
                rollout.Password = passwordBox.Password;
            }
        }
    }
}
