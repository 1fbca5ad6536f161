/*
 * Backs the on-demand profile creation dialog. It exposes the packages involved, busy and
 * countdown state, button texts, cancel and retry commands, and restart and package-removal state.
 * It starts automatic or manual creation asynchronously, and either start throws
 * InvalidOperationException when creation is not possible. It keeps the last creation result and
 * raises ProfileCreationFinished. DialogShouldClose maps an OptionProfileCreationButton to a close
 * decision, and it throws when the automatic mode is unset, the button has no mapping, or creation
 * was aborted.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

using JetBrains.Annotations;

using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.Enums;
using BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.ProfilesOnDemand;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels.BestMatchingProfileInspection
{
    public interface IOnDemandProfileCreationViewModel
    {
        /// <summary>
        /// The automatic or manual mode must be set before DialogShouldClose is called; otherwise
        /// that method throws InvalidOperationException.
        /// </summary>
        bool AutomaticProfileCreation { get; set; }

        ICommand CancelDynamicProfileCreationCommand { get; }

        string CloseButtonText { get; set; }

        bool CountdownFinished { get; set; }

        /// <exception cref="InvalidOperationException"><see cref="AutomaticProfileCreation"/> is not set.</exception>
        /// <exception cref="ArgumentException">No mapping found for the button.</exception>
        /// <exception cref="InvalidOperationException">The profile creation is has been aborted.</exception>
        bool DialogShouldClose(OptionProfileCreationButton button);
        bool IsBusy { get; set; }
        bool IsLatestVersionUpdateStrategy { get; }

        /// <summary>
        /// The value may be null, as the CanBeNull annotation marks, so check it before reading.
        /// </summary>
        [CanBeNull]
        OnDemandOptionProfileCreationResult LastProfileCreationResult { get; }

        /// <summary>
        /// This flag and the integer PackageRemovalProgress together expose the package removal
        /// step to the view.
        /// </summary>
        bool NeedPackageRemoval { get; set; }
        ObservableCollection<OnDemandOptionPackage> OptionPackages { get; }

        int PackageRemovalProgress { get; set; }

        string RestartButtonText { get; set; }
        bool RestartNeeded { get; set; }

        ICommand RetryDynamicProfileCreationCommand { get; }

        /// <summary>
        /// Direct method for cancelling, for callers that do not go through
        /// CancelDynamicProfileCreationCommand.
        /// </summary>
        void CancelProfileCreation();

        /// <exception cref="InvalidOperationException">Profile creation wasn't possible.</exception>
        Task<OnDemandOptionProfileCreationResult> StartAutomaticOnDemandProfileCreation();

        /// <exception cref="InvalidOperationException">Profile creation wasn't possible.</exception>
        Task<OnDemandOptionProfileCreationResult> StartManualOnDemandProfileCreation();

        event EventHandler<OnDemandProfileCreationFinishedEventArgs> ProfileCreationFinished;
    }
}
