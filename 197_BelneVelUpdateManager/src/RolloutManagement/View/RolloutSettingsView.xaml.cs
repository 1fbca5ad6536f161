/*
 * Code-behind for the modal rollout settings dialog. It sets the view model as DataContext and
 * closes with DialogResult true when the view model raises CloseRequest.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager.RolloutManagement.View
{
    [ExcludeFromCodeCoverage]
    public partial class RolloutSettingsView
    {
        public RolloutSettingsView(RolloutSettingsViewModel viewModel)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }

            // Subscribing before InitializeComponent ensures a close request raised while the
            // window is built is not missed; DialogResult requires the window to be shown with
            // ShowDialog.
            viewModel.CloseRequest += (sender, e) =>
            {
                DialogResult = true;
                Close();
            };
            DataContext = viewModel;

            InitializeComponent();
        }
    }
}
