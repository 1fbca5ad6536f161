using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Controls;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager.RolloutManagement.View
{
    /// <summary>
    /// The rollout management dialog: the stored rollouts, the settings of the selected one (or of several
    /// together) and the commands on them, all from its <see cref="IRolloutManagementViewModel"/>.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class RolloutManagementView
    {
        public RolloutManagementView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The list's multi-selection is handed to the view model, which decides what is shown for it.
        /// </summary>
        private void OnRolloutSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!(DataContext is IRolloutManagementViewModel viewModel))
            {
                return;
            }

            viewModel.SelectedRollouts.Clear();
            foreach (var rollout in rolloutList.SelectedItems.OfType<IRolloutSettingsViewModel>())
            {
                viewModel.SelectedRollouts.Add(rollout);
            }

            viewModel.UpdateSelectedRollout();
        }
    }
}
