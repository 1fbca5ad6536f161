/*
 * Implements the command that activates the profile selected in a profile-switcher view model. On
 * execution it saves pending edits, then, when the manager reports that switching from the current
 * profile needs a restart, asks the user to confirm. The command ends by closing the
 * ProfileSwitcher window passed as its parameter with a true dialog result. It raises
 * CanExecuteChanged whenever the profile list or the selection changes, so bound controls refresh
 * their enabled state.
 */
namespace BelneVel.BrisaLio.OptionPackages.Logic.Commands
{
	using System;
	using System.Linq;
	using System.Windows;
	using System.Windows.Input;

	using JetBrains.Annotations;

	using BelneVel.Controls.MessageBox;
	using BelneVel.Controls.MessageBoxWithCounter;
	using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
	using BelneVel.BrisaLio.OptionPackages.ViewModels.BestMatchingProfileInspection;
	using BelneVel.BrisaLio.OptionPackages.Views.BestMatchingProfileInspection;
	using BelneVel.BrisaLio.Properties;

	public class ActivateMatchingProfileCommand : ICommand
	{
		public ActivateMatchingProfileCommand(
			[NotNull] IProfileSwitcherViewModel viewModel,
			[NotNull] IOptionProfileManager optionProfileManager,
			[NotNull] ILandaliaMessageBoxWithCounterLauncher messageBoxLauncher,
			[NotNull] ExtendedOptionProfile currentActiveProfile)
		{
			this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
			this.viewModel.Profiles.CollectionChanged += this.Profiles_CollectionChanged;

			this.optionProfileManager = optionProfileManager ?? throw new ArgumentNullException(nameof(optionProfileManager));
			this.messageBoxLauncher = messageBoxLauncher ?? throw new ArgumentNullException(nameof(messageBoxLauncher));
			this.currentActiveProfile = currentActiveProfile ?? throw new ArgumentNullException(nameof(currentActiveProfile));

			viewModel.PropertyChanged += this.ProfileSwitcherViewModel_PropertyChanged;
		}

		private readonly ExtendedOptionProfile currentActiveProfile;
		private readonly ILandaliaMessageBoxWithCounterLauncher messageBoxLauncher;
		private readonly IOptionProfileManager optionProfileManager;
		private readonly IProfileSwitcherViewModel viewModel;

		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			// Enabled only when the list is non-empty, a profile is selected, and that profile is
			// not already the active one.
			return this.viewModel.Profiles.Any() && this.viewModel.SelectedProfile != null && !this.viewModel.SelectedProfile.Profile.IsActive;
		}

		public void Execute(object parameter)
		{
			if (this.viewModel.IsDirty)
			{
				// Saving before activation keeps edits from being lost; IsDirty is cleared
				// afterwards so the edits are not treated as unsaved.
				this.viewModel.SaveCommand.Execute(null);
				this.viewModel.IsDirty = false;
			}

			if (!this.optionProfileManager.CanActivateProfileWithoutRestart(this.currentActiveProfile, this.viewModel.SelectedProfile.Profile))
			{
				var message = Resources.ProfileSwitcherViewModel_RestartNeeded;
				var title = Resources.ProfileSwitcherViewModel_SwitchProfiles_Title;

				// With automatic switching on, the counter overload also gets a five-second span
				// and Yes; otherwise a plain Yes/No question is shown.
				var result = this.viewModel.IsAutomaticSwitchEnabled
					? this.messageBoxLauncher.Show(
						message,
						title,
						LandaliaMessageBoxMessageType.Question,
						LandaliaMessageBoxButton.YesNo,
						TimeSpan.FromSeconds(5),
						LandaliaMessageBoxButtons.Yes)
					: this.messageBoxLauncher.Show(
						message,
						title,
						LandaliaMessageBoxMessageType.Question,
						LandaliaMessageBoxButton.YesNo);

				// Any answer other than Yes leaves the window open and activates nothing.
				if (result != LandaliaMessageBoxResult.Yes)
				{
					return;
				}
			}

			// Setting DialogResult to true closes a modally shown WPF window; any other parameter
			// closes nothing.
			if (parameter is ProfileSwitcher win)
			{
				win.DialogResult = true;
			}
		}

		private void OnCanExecuteChanged(EventArgs args)
		{
			this.CanExecuteChanged?.Invoke(this, args);
		}

		private void Profiles_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			this.OnCanExecuteChanged(EventArgs.Empty);
		}

		private void ProfileSwitcherViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Other property changes cannot affect CanExecute here, so only selection changes
			// raise the event.
			if (e.PropertyName == nameof(this.viewModel.SelectedProfile))
			{
				this.OnCanExecuteChanged(EventArgs.Empty);
			}
		}
	}
}
