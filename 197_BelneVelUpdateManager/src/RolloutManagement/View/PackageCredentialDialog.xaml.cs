/*
 * Code-behind for the modal dialog that edits package credentials. It takes the view model as
 * DataContext and closes with DialogResult true when the view model raises CloseRequest. It copies
 * the view model's combined password into the PasswordBox, which WPF does not let you bind. When
 * the user types a new name into the user-name box, that name is added to the view model's list.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Update.Core.Credentials;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager.RolloutManagement.View
{
    [ExcludeFromCodeCoverage]
    public partial class PackageCredentialDialog
    {
        internal PackageCredentialDialog(PackageCredentialDialogViewModel viewModel)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }

            // Setting DialogResult throws InvalidOperationException unless the window was opened
            // with ShowDialog, so this dialog must be shown modally.
            viewModel.CloseRequest += (sender, e) =>
            {
                DialogResult = true;
                Close();
            };

            // DataContext is set before InitializeComponent so the XAML bindings resolve against
            // the view model as soon as they are created.
            DataContext = viewModel;
            ViewModel = viewModel;

            InitializeComponent();
        }

        private PackageCredentialDialogViewModel ViewModel { get; }

        private void OnLoaded(object sender, RoutedEventArgs args)
        {
            userNameComboBox.Focus();
        }

        /// <summary>
        /// Setting PasswordBox.Password raises PasswordChanged again. The inequality check stops
        /// that loop once the box holds the view model's value.
        /// </summary>
        private void OnPasswordChanged(object sender, EventArgs e)
        {
            if (passwordBox.Password != ViewModel.Password)
            {
                passwordBox.Password = ViewModel.Password;
            }
        }

        /// <summary>
        /// Blank text and names already in the list (compared case-sensitively) are ignored. A new
        /// name is added to UserNames, which raises no change notification, so the ComboBox items
        /// are refreshed by hand after the new name is selected.
        /// </summary>
        private void UserNameComboBox_OnLostFocus(object sender, RoutedEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            if (comboBox.Text.IsNullOrWhiteSpace())
            {
                return;
            }

            var newUserName = comboBox.Text;
            if (ViewModel.UserNames.Contains(newUserName))
            {
                return;
            }

            ViewModel.UserNames.Add(newUserName);
            comboBox.SelectedItem = newUserName;
            comboBox.Items.Refresh();
        }
    }
}
