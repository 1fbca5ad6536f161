using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.View;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Misc;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
using BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection;
using BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.ProfilesOnDemand;
using BelneVel.BrisaLio.OptionPackages.ViewModels.BestMatchingProfileInspection;

namespace BelneVel.BrisaLio.OptionPackages.Views.BestMatchingProfileInspection
{
	/// <summary>
	/// Implementation of <see cref="IOnDemandProfileCreationViewManager" />
	/// </summary>
	public class OnDemandProfileCreationViewManager : IOnDemandProfileCreationViewManager
	{
		/// <summary>
		/// The restarter is created from the same view model the view binds to, so the view model
		/// must be non-null before this point and the null check on it comes later.
		/// </summary>
		private readonly IOnDemandApplicationRestarter onDemandApplicationRestarter;
		private readonly IOptionProfileManager optionProfileManager;
		private readonly IProfileSwitchConfigurationAccessor profileSwitchConfigurationAccessor;
		private readonly IProfileActivator silentProfileActivator;
		private readonly IViewFactory viewFactory;

		/// <summary>
		/// Initializes a new instance of the <see cref="OnDemandProfileCreationViewManager" /> class.
		/// </summary>
		/// <param name="viewFactory">The view factory.</param>
		/// <param name="viewModel">The view model</param>
		/// <param name="profileSwitchConfigurationAccessor">The profile switch configuration accessor.</param>
		/// <param name="onDemandApplicationRestarterFactory">The on demand application restarter factory.</param>
		/// <param name="silentProfileActivator">The profile manager</param>
		/// <param name="optionProfileManager"> The <see cref="IOptionProfileManager" /> to get or delete <see cref="OptionProfile" />.</param>
		public OnDemandProfileCreationViewManager([NotNull] IViewFactory viewFactory,
			[NotNull] IOnDemandProfileCreationViewModel viewModel,
			[NotNull] IProfileSwitchConfigurationAccessor profileSwitchConfigurationAccessor,
			[NotNull] IOnDemandApplicationRestarterFactory onDemandApplicationRestarterFactory,
			[NotNull] IProfileActivator silentProfileActivator,
			[NotNull] IOptionProfileManager optionProfileManager)
		{
			this.viewFactory = viewFactory ?? throw new ArgumentNullException(nameof(viewFactory));
			// A view is created eagerly so that View is never null; View_Closed replaces it after
			// every close.
			View = viewFactory.CreateView<OnDemandProfileCreationView>();

			this.profileSwitchConfigurationAccessor = profileSwitchConfigurationAccessor ?? throw new ArgumentNullException(nameof(profileSwitchConfigurationAccessor));
			if (onDemandApplicationRestarterFactory == null)
				throw new ArgumentNullException(nameof(onDemandApplicationRestarterFactory));
			// The factory is checked by hand because only the restarter it creates is kept, not
			// the factory itself.
			onDemandApplicationRestarter = onDemandApplicationRestarterFactory.Create(viewModel);
			this.silentProfileActivator = silentProfileActivator ?? throw new ArgumentNullException(nameof(silentProfileActivator));
			this.optionProfileManager = optionProfileManager ?? throw new ArgumentNullException(nameof(optionProfileManager));

			ViewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
			View.DataContext = viewModel;

			// Closed is re-subscribed on each replacement view, so the dialog can be shown again
			// after it has been closed.
			View.Closed += View_Closed;
			ViewModel.ProfileCreationFinished += OnProfileCreationFinished;
		}

		#region IOnDemandProfileCreationViewManager Members

		/// <summary>
		/// Gets or sets the screen
		/// </summary>
		public IView View { get; private set; }

		/// <summary>
		/// Gets the view model.
		/// </summary>
		public IOnDemandProfileCreationViewModel ViewModel { get; }

		/// <summary>
		/// Shows the automatic profile creation dialog.
		/// </summary>
		/// <returns>whether the view dialog has been confirmed.</returns>
		public bool ShowAutomaticProfileCreationDialog()
		{
			// This flag is written before the dialog opens so that the stored configuration marks
			// the creation as automatic even when the run ends in a restart.
			SetIsDynamicProfileCreationAutomaticInConfiguration();

			// The continuation runs on a pool thread and reads t.Result, so a faulted creation
			// task rethrows there and never reaches the dialog. The task is not awaited, so
			// ShowDialog blocks while creation runs.
			ViewModel.StartAutomaticOnDemandProfileCreation()
				.ContinueWith(t =>
				{
					HandleFinishInstallationAfterRestart(t.Result);
				})
				.ConfigureAwait(false);

			// ShowDialog returns a nullable bool; both null and false count as not confirmed.
			var result = View.ShowDialog() == true;

			// Activation must come before the restart, and it throws if no creation result was
			// recorded by the time the dialog closes.
			ActivateDynamicProfileIfNeeded();
			RestartApplicationIfNeeded();

			return result;
		}

		/// <summary>
		/// Shows the manual profile creation dialog.
		/// </summary>
		/// <param name="onDemandOptionPackages">The available packages.</param>
		/// <returns>whether the view dialog has been confirmed.</returns>
		public bool ShowManualProfileCreationDialog([NotNull] IEnumerable<BelneVel.DeploymentPackage.OptionPackage.OnDemandOptionPackage> onDemandOptionPackages)
		{
			if (onDemandOptionPackages == null)
				throw new ArgumentNullException(nameof(onDemandOptionPackages));

			// The list is cleared first so that entries from an earlier call do not mix with the
			// new packages.
			ViewModel.OptionPackages.Clear();
			onDemandOptionPackages.ForEach(x => ViewModel.OptionPackages.Add(x));

			ViewModel.StartManualOnDemandProfileCreation()
				.ContinueWith(t =>
				{
					HandleFinishInstallationAfterRestart(t.Result);
				})
				.ConfigureAwait(false);

			var result = View.ShowDialog() == true;
			// The manual path never activates the dynamic profile here; it only restarts when the
			// restarter finds this necessary.
			RestartApplicationIfNeeded();

			return result;
		}

		#endregion

		/// <summary>
		/// Activates the dynamic profile if automatic profile creation is active and no error occurred.
		/// </summary>
		/// <exception cref="InvalidOperationException">The LastProfileCreationResult must not be null!</exception>
		private void ActivateDynamicProfileIfNeeded()
		{
			if (ViewModel.LastProfileCreationResult == null)
				throw new InvalidOperationException("The LastProfileCreationResult must not be null!");

			var configuration = profileSwitchConfigurationAccessor.GetConfiguration();

			// activate the dynamic profile only if dynamically created profile could be installed successfully
			if (ViewModel.LastProfileCreationResult.Result != GeneralCancelableOperationResult.Success ||
				configuration.FinishProfileCreationAfterRestart)
			{
				// Activation is skipped on failure or cancellation, and also when finishing was
				// deferred to the next start.
				return;
			}
			
			// activate the dynamic profile, if a different one is active
			var activeProfile = optionProfileManager.GetProfiles().Single(x => x.IsActive);
			// Single throws unless exactly one profile is active, so zero or several active
			// profiles stop activation with an exception.
			if (activeProfile.Name != FeatureConstants.DynamicProfileName)
			{
				silentProfileActivator.SetOrActivateProfile(FeatureConstants.DynamicProfileName);
			}
		}

		/// <summary>
		/// Handles really finishing the installation after an restart.
		/// </summary>
		/// <param name="profileCreationResult">The profile creation result.</param>
		private void HandleFinishInstallationAfterRestart(OnDemandOptionProfileCreationResult profileCreationResult)
		{
			// The configuration is written only for a successful result that asks for the
			// installation to finish after restart. Every other result leaves the stored flag as
			// it is.
			if (profileCreationResult.Result != GeneralCancelableOperationResult.Success ||
				!profileCreationResult.FinishInstallationAfterRestart)
			{
				return;
			}

			var configuration = profileSwitchConfigurationAccessor.GetConfiguration();
			configuration.FinishProfileCreationAfterRestart = true;
			profileSwitchConfigurationAccessor.WriteConfiguration(configuration);
		}

		/// <summary>
		/// Called when [profile creation finished].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="OnDemandProfileCreationFinishedEventArgs" /> instance containing the event data.</param>
		private void OnProfileCreationFinished(object sender, [NotNull] OnDemandProfileCreationFinishedEventArgs e)
		{
			// The event arguments are not used; the countdown relies on the view model's
			// LastProfileCreationResult.
			StartCountDown();
		}

		/// <summary>
		/// Restarts the application if needed.
		/// </summary>
		private void RestartApplicationIfNeeded()
		{
			onDemandApplicationRestarter.RestartApplicationIfNeeded();
		}

		/// <summary>
		/// Stores whether the profile has to be activated after the restart.
		/// </summary>
		private void SetIsDynamicProfileCreationAutomaticInConfiguration()
		{
			var configuration = profileSwitchConfigurationAccessor.GetConfiguration();
			configuration.IsDynamicProfileCreationAutomatic = true;
			profileSwitchConfigurationAccessor.WriteConfiguration(configuration);
		}

		/// <summary>
		/// Starts the count down.
		/// </summary>
		/// <exception cref="InvalidOperationException">The LastProfileCreationResult must not be null!</exception>
		private void StartCountDown()
		{
			if (ViewModel.LastProfileCreationResult == null)
				throw new InvalidOperationException("The LastProfileCreationResult must not be null!");

			if (ViewModel.LastProfileCreationResult.Result != GeneralCancelableOperationResult.Success)
				return;

			// When a restart is needed but creation is manual, no countdown starts and the user
			// restarts through the button.
			if (ViewModel.RestartNeeded)
			{
				// if a restart is needed, then there is only the auto restart case, since manually by button without count down
				if (IsAutomaticProfileCreationEnabled())
				{
					// With a 5 second duration the button reads "Text (5)" down to "Text (1)", one
					// label per second, and then the dialog closes.
					CreateCountDown(ViewModel.RestartButtonText, 5, createdTextPerSecond =>
					{
						ViewModel.RestartButtonText = createdTextPerSecond;
					});
				}
			}
			else
			{
				// if no restart is needed, then on success close automatically
				CreateCountDown(ViewModel.CloseButtonText, 5, createdTextPerSecond =>
				{
					ViewModel.CloseButtonText = createdTextPerSecond;
				});
			}
		}

		/// <summary>
		/// Determines whether automatic profile creation is enabled.
		/// </summary>
		/// <returns>
		///   <c>true</c> if automatic profile creation is enabled; otherwise, <c>false</c>.
		/// </returns>
		private bool IsAutomaticProfileCreationEnabled()
		{
			return ViewModel.AutomaticProfileCreation;
		}

		/// <summary>
		/// Creates a count down.
		/// </summary>
		/// <param name="initialText">The initial text.</param>
		/// <param name="duration">Duration in seconds</param>
		/// <param name="action">The action.</param>
		private void CreateCountDown(string initialText, int duration, [NotNull] Action<string> action)
		{
			// StartNew with an async lambda returns a nested task that nobody observes, so an
			// exception in the loop or in TryCloseDialog is not reported. The action and the close
			// run off the UI thread.
			Task.Factory.StartNew(async () =>
			{
				// For a duration of 0 or less the loop body never runs, and the dialog closes at
				// once.
				for (var i = duration; i >= 1; i--)
				{
					// initialText is captured once, so each label is built from the original text
					// and the numbers never pile up.
					var createdTextPerSecond = $"{initialText} ({i})";
					action.Invoke(createdTextPerSecond);

					await Task.Delay(TimeSpan.FromSeconds(1)).ConfigureAwait(false);
				}

				ViewModel.CountdownFinished = true;

				TryCloseDialog();
			});
		}

		/// <summary>
		/// Closes the view dialog
		/// </summary>
		private void TryCloseDialog()
		{
			// Closing from the countdown thread, or closing a view that is not shown as a dialog,
			// can throw; any exception is swallowed.
			try
			{
				View.Close();
			}
			catch
			{
				// ignored, works only in screen dialog mode
			}
		}

		/// <summary>
		/// Handles the Closed event of the View control.<br />
		/// View will be closed by cancel button in automatic profile creation dialog when the application will be restarted
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void View_Closed(object sender, EventArgs e)
		{
			//Remove the Closed event handler
			View.Closed -= View_Closed;

			//Create new View (has been disposed)
			View = viewFactory.CreateView<OnDemandProfileCreationView>();

			// The replacement view binds to the same view model, so its state carries over to the
			// next ShowDialog.
			View.DataContext = ViewModel;

			View.Closed += View_Closed;
		}
	}
}
