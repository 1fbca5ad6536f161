using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;

using JetBrains.Annotations;

using BelneVel.Atoms.Device;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.BrisaLio.OptionPackages.Commands.ProfilesOnDemand;
using BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.ProfilesOnDemand;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels.BestMatchingProfileInspection
{
    /// <summary>
    /// View model of the profile switcher; it raises PropertyChanged so bound controls update.
    /// </summary>
    public interface IProfileSwitcherViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// AllOptionProfiles is a BindingList while Profiles is an ObservableCollection, so the two
        /// are separate collections notified in different ways.
        /// </summary>
        BindingList<ProfileData> AllOptionProfiles { get; }

        string CreateDynamicProfileButtonTooltip { get; }

        ICommand CreateDynamicProfileCommand { get; }

        string CreateDynamicProfileText { get; }

        bool EnableAutoActivationSetting { get; }

        /// <summary>
        /// Settable so the view model can turn creation off while a check or creation runs.
        /// </summary>
        bool EnableCreateDynamicProfileButton { get; set; }

        bool IsAutomaticDynamicProfileCreationEnabled { get; set; }

        /// <summary>
        /// Read-only enable states derive from other settings; set the underlying flags instead.
        /// </summary>
        bool IsAutomaticDynamicProfileCreationEnabledCheckBoxEnabled { get; }

        bool IsAutomaticSwitchEnabled { get; set; }

        /// <summary>
        /// Marks unsaved changes so SaveCommand can store them.
        /// </summary>
        bool IsDirty { get; set; }

        /// <summary>
        /// Checks if the dynamic profile is active
        /// </summary>
        bool IsDynamicProfileActive { get; }

        /// <summary>
        /// IsPackageCheckingInProgress and PackageCheckingProgress are updated by
        /// CheckPackagesExistence, which throws InvalidOperationException when checking is not
        /// possible.
        /// </summary>
        bool IsPackageCheckingInProgress { get; set; }

        /// <summary>
        /// Null until a dynamic profile has been created.
        /// </summary>
        [CanBeNull]
        OnDemandOptionProfileCreationResult LastDynamicProfileCreationResult { get; set; }

        /// <summary>
        /// Once set, later calls can suppress the switcher view.
        /// </summary>
        bool NeverShowAgain { get; set; }

        /// <summary>
        /// All installed OnDemand-Packages
        /// </summary>
        IEnumerable<OnDemandOptionPackage> OnDemandOptionPackages { get; }

        IEnumerable<IOptionDescription> OptionDescriptionsInProject { get; }

        int PackageCheckingProgress { get; set; }

        /// <exception cref="InvalidOperationException">Checking wasn't possible.</exception>
        Task CheckPackagesExistence();

        ObservableCollection<ProfileData> Profiles { get; }

        /// <summary>
        /// Save command that stores the option profile data in the module configuration
        /// </summary>
        ICommand SaveCommand { get; }

        /// <summary>
        /// Gets or sets the selected option profile.
        /// </summary>
        ProfileData SelectedProfile { get; set; }

        /// <summary>
        /// Exposes the service provider so callers can resolve further services.
        /// </summary>
        IServiceProvider ServiceProvider { get; }

        /// <summary>
        /// This command will be executed, when an option profile should be activated
        /// </summary>
        ICommand SwitchButtonCommand { get; }

    }
}
