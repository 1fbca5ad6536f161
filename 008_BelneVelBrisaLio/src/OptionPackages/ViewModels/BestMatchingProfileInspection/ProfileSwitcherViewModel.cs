/*
 * Backs a dialog for choosing and switching option profiles: it tracks whether a dynamic on-demand
 * profile exists, runs a package availability check before that profile is created or updated, and
 * edits three profile-switch settings kept by the configuration service. Both constructors resolve
 * their collaborators, load the stored settings into currentConfiguration through
 * ReadConfiguration and subscribe to changes of Profiles, which Dispose undoes. The three setting
 * properties update one another and call DetermineIsDirty, which compares them with
 * currentConfiguration; SaveCommand writes them back into that same object and clears IsDirty.
 * CheckPackagesExistence fills the on-demand package list and stores the last check result.
 * CreateDynamicProfileButtonTooltip derives its text from the checking flag, that result, the
 * package states and the button's enabled state, so the setters of the flag and the button also
 * raise a change for the tooltip.
 */
namespace BelneVel.BrisaLio.OptionPackages.ViewModels.BestMatchingProfileInspection;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Common.ApplicationServices;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Controls.MessageBox;
using BelneVel.Controls.MessageBoxWithCounter;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Misc;
using BelneVel.CoreUtil.MultiThreading;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
using BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement;
using BelneVel.BrisaLio.OptionPackages.Commands.ProfilesOnDemand;
using BelneVel.BrisaLio.OptionPackages.Logic;
using BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection;
using BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.ProfilesOnDemand;
using BelneVel.BrisaLio.OptionPackages.Logic.Commands;

public class ProfileSwitcherViewModel : Common.WorkVisual.ViewModel, IProfileSwitcherViewModel, IDisposable
{
    private readonly ISyritiaConfigurationService configurationService;

    private readonly IMatchingProfileChecker matchingProfileChecker;
    private readonly IOnDemandPackageChecker onDemandPackageChecker;
    private readonly IOnDemandPackageCollectionFactory onDemandPackageCollectionFactory;
    /// <summary>
    /// Cleared and refilled by CheckPackagesExistence and exposed read-only as
    /// OnDemandOptionPackages; the tooltip logic searches it for the first package in a failed
    /// state.
    /// </summary>
    private readonly ObservableCollection<OnDemandOptionPackage> onDemandOptionPackagesCollection = new();
    private readonly IOptionProfileManager optionProfileManager;

    private readonly ISolutionPackageProvider solutionPackageProvider;
    /// <summary>
    /// Snapshot of the stored settings taken by ReadConfiguration. DetermineIsDirty compares
    /// against it and SaveConfiguration overwrites its fields in place, so it must be set before
    /// any of the setting setters run, or DetermineIsDirty dereferences null.
    /// </summary>
    private ProfileSwitchConfiguration currentConfiguration;
    private bool enableCreateDynamicProfileButton;
    private bool isAutomaticDynamicProfileCreationEnabled;

    private bool isAutomaticSwitchEnabled;

    private bool isDirty;

    /// <summary>
    /// Set at construction and refreshed by Profiles_CollectionChanged under the static strategy;
    /// it chooses between the create and update wording of the button text and tooltip.
    /// </summary>
    private bool isDynamicProfileExist;

    private bool isPackageCheckingInProgress;

    /// <summary>
    /// Null until a package check completes. While it is non-null,
    /// CreateDynamicProfileButtonTooltip takes its text from this result rather than from the
    /// button state.
    /// </summary>
    private OnDemandOptionProfileCreationResult lastDynamicProfileCreationResult;

    private OperationExecutionResult<OnDemandPackageCheckResult> lastPackageCheckResult;

    private bool neverShowAgain;

    private int packageCheckingProgress;

    private ProfileData selectedProfile;
    private bool isAutomaticDynamicProfileCreationEnabledCheckBoxEnabled;
    /// <summary>
    /// Driven by NeverShowAgain: it is cleared when inspection is disabled and set again otherwise.
    /// </summary>
    private bool enableAutoActivationSetting;

    public ProfileSwitcherViewModel(
        [NotNull] IServiceProvider serviceProvider,
        [NotNull] ISolutionPackageProvider solutionPackageProvider,
        [NotNull] ILandaliaMessageBoxWithCounterLauncher messageBoxLauncher,
        [NotNull] IMatchingProfileChecker matchingProfileChecker,
        [NotNull] IOnDemandPackageChecker onDemandPackageChecker,
        [NotNull] IOnDemandPackageCollectionFactory onDemandPackageCollectionFactory,
        [NotNull] ICreateDynamicProfileCommand createDynamicProfileCommand)
        : base(serviceProvider)
    {
        this.solutionPackageProvider = solutionPackageProvider ?? throw new ArgumentNullException(nameof(solutionPackageProvider));

        // The manager comes from the service provider rather than from a parameter. A direct cast
        // throws InvalidCastException on a wrong type, and a null lookup throws
        // ArgumentNullException.
        optionProfileManager = (IOptionProfileManager)serviceProvider.GetService(typeof(IOptionProfileManager))
                               ?? throw new ArgumentNullException(nameof(optionProfileManager));

        // Materialised once so that the dynamic-profile lookup and the active-profile lookup both
        // read the same snapshot.
        var optionProfiles = optionProfileManager.GetProfiles().ToArray();

        var dynamicProfileData = optionProfiles.FirstOrDefault(x => x.Name == FeatureConstants.DynamicProfileName);
        // Single throws unless exactly one profile is marked active. The result is handed to the
        // switch command as the profile that is active when the dialog opens.
        var activeProfile = optionProfiles.Single(x => x.IsActive);
        isDynamicProfileExist = dynamicProfileData != null;
        IsDynamicProfileActive = dynamicProfileData != null && dynamicProfileData.IsActive;

        // Captured once at construction; Profiles_CollectionChanged reuses this snapshot, while
        // CheckPackagesExistence queries the project again.
        OptionDescriptionsInProject = solutionPackageProvider.GetOptionsInCurrentProject();

        this.matchingProfileChecker = matchingProfileChecker ?? throw new ArgumentNullException(nameof(matchingProfileChecker));
        this.onDemandPackageChecker = onDemandPackageChecker ?? throw new ArgumentNullException(nameof(onDemandPackageChecker));
        this.onDemandPackageCollectionFactory = onDemandPackageCollectionFactory
                                                ?? throw new ArgumentNullException(nameof(onDemandPackageCollectionFactory));

        // The command receives this view model, the profile manager, the counter-capable launcher
        // and the currently active profile.
        this.SwitchButtonCommand = new ActivateMatchingProfileCommand(this, optionProfileManager, messageBoxLauncher, activeProfile);

        // Must be resolved before ReadConfiguration, which reads from it. A missing service stops
        // construction instead of leaving the settings unloaded.
        configurationService = ServiceProvider.GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService
                               ?? throw new InvalidOperationException("ConfigurationService could not be loaded");

        // Runs the setting setters, whose DetermineIsDirty calls may leave IsDirty true. For
        // example, a stored configuration with automatic activation on and inspection disabled
        // gives IsAutomaticSwitchEnabled false against a stored true.
        ReadConfiguration();

        this.SaveCommand = new RelayCommand(this.ExecuteSave);

        this.CreateDynamicProfileCommand = createDynamicProfileCommand ?? throw new ArgumentNullException(nameof(createDynamicProfileCommand));
        // Subscribed only after the settings are loaded, because the handler reads
        // currentConfiguration. Dispose removes this subscription.
        this.Profiles.CollectionChanged += this.Profiles_CollectionChanged;

        // Clears whatever dirtiness the initial setter calls produced, so the dialog opens with
        // nothing to save.
        this.IsDirty = false;
    }

    /// <summary>
    /// Constructor of the earlier version, for the switch dialog the component opens itself: the
    /// collaborators of the constructor above come from the site's services where registered and
    /// are otherwise built from the existing classes; the on-demand checker, the package collection
    /// factory and the create command exist only when the site registers them.
    /// </summary>
    public ProfileSwitcherViewModel(
        [NotNull] IServiceProvider serviceProvider,
        [NotNull] ExtendedOptionProfile activeProfile,
        [NotNull] ILandaliaMessageBoxLauncher messageBoxLauncher,
        [NotNull] IOptionProfileManager optionProfileManager)
        : base(serviceProvider)
    {
        if (activeProfile == null)
        {
            throw new ArgumentNullException(nameof(activeProfile));
        }

        if (messageBoxLauncher == null)
        {
            throw new ArgumentNullException(nameof(messageBoxLauncher));
        }

        this.optionProfileManager = optionProfileManager ?? throw new ArgumentNullException(nameof(optionProfileManager));
        // Uses a registered provider when there is one; otherwise it builds one from the
        // registered IAtomsServices, using a direct cast.
        this.solutionPackageProvider = serviceProvider.GetService(typeof(ISolutionPackageProvider)) as ISolutionPackageProvider
                                       ?? new SolutionPackageProvider((IAtomsServices)serviceProvider.GetService(typeof(IAtomsServices)));
        this.matchingProfileChecker = serviceProvider.GetService(typeof(IMatchingProfileChecker)) as IMatchingProfileChecker
                                      ?? new MatchingProfileChecker(optionProfileManager);
        // Stays null when the site does not register a checker.
        this.onDemandPackageChecker = serviceProvider.GetService(typeof(IOnDemandPackageChecker)) as IOnDemandPackageChecker;
        var onDemandPackageFactory = serviceProvider.GetService(typeof(IOnDemandPackageFactory)) as IOnDemandPackageFactory;
        // Prefers a registered collection factory. Otherwise it wraps a registered
        // IOnDemandPackageFactory, and it stays null when neither is registered.
        this.onDemandPackageCollectionFactory = serviceProvider.GetService(typeof(IOnDemandPackageCollectionFactory)) as IOnDemandPackageCollectionFactory
                                                ?? (onDemandPackageFactory != null ? new OnDemandPackageCollectionFactory(onDemandPackageFactory) : null);
        this.CreateDynamicProfileCommand = serviceProvider.GetService(typeof(ICreateDynamicProfileCommand)) as ICreateDynamicProfileCommand;

        // No Single lookup on the active profile is done here, because the active profile arrives
        // as a parameter.
        var dynamicProfileData = optionProfileManager.GetProfiles().FirstOrDefault(x => x.Name == FeatureConstants.DynamicProfileName);
        isDynamicProfileExist = dynamicProfileData != null;
        IsDynamicProfileActive = dynamicProfileData != null && dynamicProfileData.IsActive;

        OptionDescriptionsInProject = solutionPackageProvider.GetOptionsInCurrentProject();

        // Uses the given launcher directly if it already supports the counter. Otherwise it takes
        // a registered counter launcher, and as a last resort it wraps the plain launcher in
        // UntimedMessageBoxLauncher.
        var counterLauncher = messageBoxLauncher as ILandaliaMessageBoxWithCounterLauncher
                              ?? serviceProvider.GetService(typeof(ILandaliaMessageBoxWithCounterLauncher)) as ILandaliaMessageBoxWithCounterLauncher
                              ?? new UntimedMessageBoxLauncher(messageBoxLauncher);
        this.SwitchButtonCommand = new ActivateMatchingProfileCommand(this, optionProfileManager, counterLauncher, activeProfile);

        configurationService = ServiceProvider.GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService
                               ?? throw new InvalidOperationException("ConfigurationService could not be loaded");

        ReadConfiguration();

        this.SaveCommand = new RelayCommand(this.ExecuteSave);
        // Subscribed after ReadConfiguration, as in the other constructor, and reset to clean on
        // the next line for the same reason.
        this.Profiles.CollectionChanged += this.Profiles_CollectionChanged;
        this.IsDirty = false;
    }

    public OnDemandOptionProfileCreationResult LastDynamicProfileCreationResult
    {
        get => this.lastDynamicProfileCreationResult;
        set
        {
            // Equal values return early, so no notifications are raised.
            if (value == this.lastDynamicProfileCreationResult)
            {
                return;
            }

            this.lastDynamicProfileCreationResult = value;
            this.FirePropertyChanged(nameof(this.LastDynamicProfileCreationResult));
            // Also notifies the tooltip, so that bound views query it again.
            this.FirePropertyChanged(nameof(this.CreateDynamicProfileButtonTooltip));
        }
    }

    public BindingList<ProfileData> AllOptionProfiles { get; } = new();

    /// <summary>
    /// Any add, remove or reset on this collection runs Profiles_CollectionChanged.
    /// </summary>
    public ObservableCollection<ProfileData> Profiles { get; } = new();

    public IEnumerable<OnDemandOptionPackage> OnDemandOptionPackages => this.onDemandOptionPackagesCollection;

    public IEnumerable<IOptionDescription> OptionDescriptionsInProject { get; }

    public bool IsAutomaticSwitchEnabled
    {
        get => this.isAutomaticSwitchEnabled;
        set
        {
            if (value == this.isAutomaticSwitchEnabled)
            {
                return;
            }

            // The field is stored before the dependent properties change, so DetermineIsDirty
            // below sees the new value.
            this.isAutomaticSwitchEnabled = value;

            if (!value)
            {
                // Turning automatic switching off also clears and locks the dynamic-creation
                // option. Turning it on only unlocks the checkbox and leaves the option's value as
                // it was.
                IsAutomaticDynamicProfileCreationEnabled = false;
                IsAutomaticDynamicProfileCreationEnabledCheckBoxEnabled = false;
            }
            else
            {
                IsAutomaticDynamicProfileCreationEnabledCheckBoxEnabled = true;
            }

            // Runs after the dependent flags change, so the dirty state accounts for all three
            // settings at once.
            this.DetermineIsDirty();
            this.FirePropertyChanged(nameof(this.IsAutomaticSwitchEnabled));
        }
    }

    public bool IsPackageCheckingInProgress
    {
        get => this.isPackageCheckingInProgress;
        set
        {
            if (value == this.isPackageCheckingInProgress)
            {
                return;
            }

            this.isPackageCheckingInProgress = value;
            this.FirePropertyChanged(nameof(this.IsPackageCheckingInProgress));
            // The tooltip's first check is this flag, so every change of it can change the tooltip
            // text.
            this.FirePropertyChanged(nameof(this.CreateDynamicProfileButtonTooltip));
        }
    }

    public bool IsAutomaticDynamicProfileCreationEnabled
    {
        get => this.isAutomaticDynamicProfileCreationEnabled;
        set
        {
            if (value == this.isAutomaticDynamicProfileCreationEnabled)
            {
                return;
            }

            this.isAutomaticDynamicProfileCreationEnabled = value;
            this.DetermineIsDirty();
            this.FirePropertyChanged(nameof(this.IsAutomaticDynamicProfileCreationEnabled));
        }
    }

    public bool IsAutomaticDynamicProfileCreationEnabledCheckBoxEnabled
    {
        get => this.isAutomaticDynamicProfileCreationEnabledCheckBoxEnabled;
        private set
        {
            if (value == this.isAutomaticDynamicProfileCreationEnabledCheckBoxEnabled)
            {
                return;
            }

            this.isAutomaticDynamicProfileCreationEnabledCheckBoxEnabled = value;
            FirePropertyChanged(() => IsAutomaticDynamicProfileCreationEnabledCheckBoxEnabled);
        }
    }

    public bool IsDirty
    {
        get => this.isDirty;
        set
        {
            // Not guarded by an equality check, so every assignment raises a change notification.
            this.isDirty = value;
            this.FirePropertyChanged(nameof(this.IsDirty));
        }
    }

    public bool NeverShowAgain
    {
        get => this.neverShowAgain;
        set
        {
            // Has no equality guard. Setting true forces automatic switching off, and through that
            // setter the dynamic-creation option too, then locks both related controls; setting
            // false only re-enables the activation setting.
            if (value)
            {
                IsAutomaticSwitchEnabled = false;
                IsAutomaticDynamicProfileCreationEnabled = false;

                EnableAutoActivationSetting = false;
                IsAutomaticDynamicProfileCreationEnabledCheckBoxEnabled = false;
            }
            else
            {
                EnableAutoActivationSetting = true;
            }

            // Stored after the cascading setters have run. Their DetermineIsDirty calls therefore
            // still compared the previous NeverShowAgain, and the call below corrects the result.
            this.neverShowAgain = value;
            this.DetermineIsDirty();

            this.FirePropertyChanged(nameof(this.NeverShowAgain));
            // EnableAutoActivationSetting already raises its own notification when it changes;
            // this repeats it even when the value was unchanged.
            this.FirePropertyChanged(nameof(this.EnableAutoActivationSetting));
        }
    }

    public string CreateDynamicProfileText
    {
        get
        {
            // Either flag selects the update wording. For example, a dynamic profile that exists
            // but is inactive still shows the update text.
            if (IsDynamicProfileActive || isDynamicProfileExist)
            {
                return ProfilesOnDemandTextResourceProvider.UpdateDynamicProfileButtonText;
            }

            return ProfilesOnDemandTextResourceProvider.CreateDynamicProfileButtonText;
        }
    }

    public bool EnableAutoActivationSetting
    {
        get => enableAutoActivationSetting;
        set
        {
            if (value == enableAutoActivationSetting)
            {
                return;
            }

            enableAutoActivationSetting = value;
            FirePropertyChanged(() => EnableAutoActivationSetting);
        }
    }

    public ICommand SaveCommand { get; }

    public ICommand CreateDynamicProfileCommand { get; }

    public string CreateDynamicProfileButtonTooltip
    {
        get
        {
            // Checked in priority order: a running check, then a stored check result, then a
            // disabled button.
            if (this.IsPackageCheckingInProgress)
            {
                return ProfilesOnDemandTextResourceProvider.CreateMatchingProfileButtonPackageCheckingIsInProgressTooltip;
            }

            if (this.lastPackageCheckResult != null)
            {
                return this.GetCreateDynamicProfileButtonTooltipFromPackageCheckResult();
            }

            if (!this.EnableCreateDynamicProfileButton)
            {
                return ProfilesOnDemandTextResourceProvider.DynamicExactMatchingProfileAlreadyExist;
            }

            // Reached only when the button is enabled and no check result has been stored yet.
            throw new InvalidOperationException("Invalid object state in ProfileSwitcherViewModel.");
        }
    }

    public ProfileData SelectedProfile
    {
        get => this.selectedProfile;
        set
        {
            // Has no equality guard, so reassigning the same profile still notifies.
            this.selectedProfile = value;
            this.FirePropertyChanged(nameof(this.SelectedProfile));
        }
    }

    public ICommand SwitchButtonCommand { get; }

    public bool EnableCreateDynamicProfileButton
    {
        get => this.enableCreateDynamicProfileButton;
        set
        {
            if (value == this.enableCreateDynamicProfileButton)
            {
                return;
            }

            this.enableCreateDynamicProfileButton = value;
            this.FirePropertyChanged(nameof(this.EnableCreateDynamicProfileButton));
            this.FirePropertyChanged(nameof(this.CreateDynamicProfileButtonTooltip));
        }
    }

    /// <summary>
    /// Set only by the constructors, so it reflects the state when the dialog opened.
    /// </summary>
    public bool IsDynamicProfileActive { get; }

    public int PackageCheckingProgress
    {
        get => this.packageCheckingProgress;
        set
        {
            if (value == this.packageCheckingProgress)
            {
                return;
            }

            this.packageCheckingProgress = value;
            this.FirePropertyChanged(nameof(this.PackageCheckingProgress));
            // Notifies the tooltip on each progress step, so bound views query it again.
            this.FirePropertyChanged(nameof(this.CreateDynamicProfileButtonTooltip));
        }
    }

    public async Task CheckPackagesExistence()
    {
        // The button is disabled and the list emptied before any awaiting, so the user cannot
        // create a profile from stale results while the check runs.
        this.IsPackageCheckingInProgress = true;
        this.EnableCreateDynamicProfileButton = false;
        this.onDemandOptionPackagesCollection.Clear();
        try
        {
            // Reads the project's options afresh instead of using OptionDescriptionsInProject.
            var optionsInCurrentProject = this.solutionPackageProvider.GetOptionsInCurrentProject().ToArray();
            var onDemandOptionPackages = this.onDemandPackageCollectionFactory.Create(optionsInCurrentProject).ToArray();
            var exactMatchingProfileAlreadyExist =
                this.matchingProfileChecker.GetExactMatchingProfiles(optionsInCurrentProject)
                    .Any(x => x.Name == FeatureConstants.DynamicProfileName);

            var profileSwitchConfiguration = ReadProfileSwitchConfiguration();
            // Under the static strategy an existing exact match named as the dynamic profile ends
            // the method here. The button stays disabled, the list stays empty and
            // lastPackageCheckResult keeps any earlier value; the finally block still clears the
            // progress flag.
            if (exactMatchingProfileAlreadyExist && profileSwitchConfiguration.UpdateStrategy == OnDemandOptionPackageUpdateStrategy.Static)
            {
                return;
            }

            var result = await this.onDemandPackageChecker
                             .CheckPackages(onDemandOptionPackages, new SimpleProgress<int>(this.OnCheckProgressChanged))
                             .ConfigureAwait(true);
            this.lastPackageCheckResult = result;
            // A base result other than AllPackagesAvailable disables creation under every
            // strategy.
            var enableCreating = result.Result == OnDemandPackageCheckResult.AllPackagesAvailable;

            if (profileSwitchConfiguration.UpdateStrategy == OnDemandOptionPackageUpdateStrategy.Dynamic)
            {
                // Under the dynamic strategy at least one package must not be Failed, and every
                // package must be NotAvailable, Unpacked or Failed. For example, states Unpacked
                // and Failed enable the button, two Failed packages do not, and an empty package
                // list never does because Any is false.
                enableCreating = enableCreating && onDemandOptionPackages.Any(x => x.InstallationState != OnDemandPackageInstallationState.Failed)
                                     && onDemandOptionPackages.All(demandOptionPackage => demandOptionPackage.InstallationState
                                                                                          == OnDemandPackageInstallationState.NotAvailable
                                                                                          || demandOptionPackage.InstallationState
                                                                                          == OnDemandPackageInstallationState.Unpacked
                                                                                          || demandOptionPackage.InstallationState
                                                                                          == OnDemandPackageInstallationState.Failed);
            }

            // This setter raises the tooltip change while the list is still empty. The later
            // change raised from the finally block is the one that sees the filled list.
            this.EnableCreateDynamicProfileButton = enableCreating;

            onDemandOptionPackages.ForEach(this.onDemandOptionPackagesCollection.Add);
        }
        finally
        {
            // Runs on every exit path, including exceptions and the early return, so the progress
            // flag is always cleared.
            this.IsPackageCheckingInProgress = false;
        }
    }

    private void DetermineIsDirty()
    {
        // The dialog is dirty when any of the three settings differs from the stored snapshot. For
        // example, with automatic activation stored as true, unchecking it makes IsDirty true and
        // checking it again makes it false.
        this.IsDirty = this.IsAutomaticSwitchEnabled != this.currentConfiguration.IsAutomaticActivationEnabled ||
                       NeverShowAgain != this.currentConfiguration.IsBestProfileInspectionDisabled ||
                       IsAutomaticDynamicProfileCreationEnabled != this.currentConfiguration.IsAutomaticOnDemandProfileCreationEnabled;
    }

    private void ExecuteSave(object obj)
    {
        // SaveConfiguration writes into currentConfiguration itself, so later comparisons in
        // DetermineIsDirty are made against the saved values.
        this.SaveConfiguration();
        this.IsDirty = false;
    }

    private string GetCreateDynamicProfileButtonTooltipFromPackageCheckResult()
    {
        // Both lookups run over the list as it currently stands; while the list is empty they
        // return null and the guarded cases below fall through to the generic texts.
        var firstPackageCheckFailedOn =
            OnDemandOptionPackages.FirstOrDefault(x => x.InstallationState == OnDemandPackageInstallationState.QueryManifestFileFailed);
        var firstPackageUnpackingFailed = OnDemandOptionPackages.FirstOrDefault(x => x.InstallationState == OnDemandPackageInstallationState.UnpackingFailed);
        switch (this.lastPackageCheckResult.Result)
        {
            case OnDemandPackageCheckResult.AllPackagesAvailable:
                // When every package is available but the button is disabled, the text explains
                // why: it depends on the strategy read freshly from configuration.
                if (this.EnableCreateDynamicProfileButton)
                {
                    if (IsDynamicProfileActive || isDynamicProfileExist)
                    {
                        return ProfilesOnDemandTextResourceProvider.UpdateDynamicProfileButtonTooltip;
                    }

                    return ProfilesOnDemandTextResourceProvider.CreateDynamicProfileButtonTooltip;
                }
                else
                {
                    var profileSwitchConfiguration = ReadProfileSwitchConfiguration();
                    if (profileSwitchConfiguration.UpdateStrategy == OnDemandOptionPackageUpdateStrategy.Dynamic)
                    {
                        return ProfilesOnDemandTextResourceProvider.LatestExactMatchingProfileAlreadyExist;
                    }

                    return ProfilesOnDemandTextResourceProvider.DynamicExactMatchingProfileAlreadyExist;
                }

            // The when guards make the first matching case win. A package that failed to unpack
            // supplies its own state message, cast to string; otherwise the generic not-available
            // text is used.
            case OnDemandPackageCheckResult.OptionPackagesNotAvailable when firstPackageUnpackingFailed != null:
                MessageLogger.WriteError("General", "NotAllPackagesAvailableMessage", "BelneVel.BrisaLio.Properties.Resources",
                    Array.Empty<object>());
                return (string)firstPackageUnpackingFailed.StateMessage;
            case OnDemandPackageCheckResult.OptionPackagesNotAvailable:
                MessageLogger.WriteError("General", "NotAllPackagesAvailableMessage", "BelneVel.BrisaLio.Properties.Resources",
                    Array.Empty<object>());
                return ProfilesOnDemandTextResourceProvider.CreateDynamicProfileButtonNotAllPackagesAvailableTooltip;
            case OnDemandPackageCheckResult.AccessDenied:
                MessageLogger.WriteError("General", "CreateDynamicProfileButtonPackageCheckFailedAccessDeniedTooltip",
                    "BelneVel.BrisaLio.Properties.Resources", Array.Empty<object>());
                return ProfilesOnDemandTextResourceProvider.CreateDynamicProfileButtonPackageCheckFailedAccessDeniedTooltip;
            // A package whose manifest query failed supplies its own message; without such a
            // package the generic failure text is returned.
            case OnDemandPackageCheckResult.OperationFailed when firstPackageCheckFailedOn != null:
                MessageLogger.WriteError("General", "CreateDynamicProfileButtonPackageCheckFailedTooltip",
                    "BelneVel.BrisaLio.Properties.Resources", Array.Empty<object>());
                return (string)firstPackageCheckFailedOn.StateMessage;
            case OnDemandPackageCheckResult.OperationFailed:
                MessageLogger.WriteError("General", "CreateDynamicProfileButtonPackageCheckFailedTooltip",
                    "BelneVel.BrisaLio.Properties.Resources", Array.Empty<object>());
                return ProfilesOnDemandTextResourceProvider.CreateDynamicProfileButtonPackageCheckFailedTooltip;
            // An interrupted check has no text and is treated like an unknown result, so reading
            // the tooltip in that state throws.
            case OnDemandPackageCheckResult.OperationInterrupted:
            default:
                throw new InvalidOperationException("Invalid object state in ProfileSwitcherViewModel.");
        }
    }

    private void OnCheckProgressChanged(int packageCheckProgress)
    {
        // The progress object given to CheckPackages delivers each reported value here, and the
        // setter forwards it to the bound view.
        this.PackageCheckingProgress = packageCheckProgress;
    }

    private void Profiles_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // Uses the strategy from the configuration snapshot taken at load or save, not a fresh
        // read. Under the static strategy it refreshes whether the dynamic profile exists.
        if (this.currentConfiguration.UpdateStrategy == OnDemandOptionPackageUpdateStrategy.Static)
        {
            var dynamicProfileData = optionProfileManager.GetProfiles().ToArray()
                .FirstOrDefault(x => x.Name == FeatureConstants.DynamicProfileName);
            isDynamicProfileExist = dynamicProfileData != null;

            // This comparison ignores case, unlike the exact == match in CheckPackagesExistence.
            var exactMatchingProfileAlreadyExist = matchingProfileChecker.GetExactMatchingProfiles(OptionDescriptionsInProject)
                .Any(x => x.Name.Equals(FeatureConstants.DynamicProfileName, StringComparison.InvariantCultureIgnoreCase));

            // This path can only disable the button, never enable it; enabling happens only
            // through a package check.
            if (exactMatchingProfileAlreadyExist)
            {
                this.EnableCreateDynamicProfileButton = false;
            }
        }

        // Both texts depend on isDynamicProfileExist, so they are refreshed on every collection
        // change whatever the strategy.
        this.FirePropertyChanged(nameof(this.CreateDynamicProfileButtonTooltip));
        this.FirePropertyChanged(nameof(this.CreateDynamicProfileText));
    }

    private void ReadConfiguration()
    {
        // The snapshot is stored before any setter runs, because every setter calls
        // DetermineIsDirty, which reads it.
        this.currentConfiguration = ReadProfileSwitchConfiguration();

        this.IsAutomaticSwitchEnabled = this.currentConfiguration.IsAutomaticActivationEnabled;
        // The order matters. A true value here turns off the automatic switch assigned just before
        // it, and the dynamic-creation flag is then assigned from storage as it stands.
        this.NeverShowAgain = this.currentConfiguration.IsBestProfileInspectionDisabled;
        this.IsAutomaticDynamicProfileCreationEnabled = this.currentConfiguration.IsAutomaticOnDemandProfileCreationEnabled;
    }

    private ProfileSwitchConfiguration ReadProfileSwitchConfiguration()
    {
        // The as cast yields null both for a missing section and for a section of another type.
        var config =
            this.configurationService.ReadConfiguration(ProfileSwitchConfiguration.SectionName) as ProfileSwitchConfiguration;
        if (config == null)
        {
            // The fallback disables best-profile inspection. Loading it sets NeverShowAgain true,
            // which turns automatic switching off and locks the activation setting.
            config = new ProfileSwitchConfiguration { IsBestProfileInspectionDisabled = true, };
        }

        return config;
    }

    private void SaveConfiguration()
    {
        this.currentConfiguration.IsAutomaticOnDemandProfileCreationEnabled = this.IsAutomaticDynamicProfileCreationEnabled;
        this.currentConfiguration.IsBestProfileInspectionDisabled = this.NeverShowAgain;
        this.currentConfiguration.IsAutomaticActivationEnabled = this.IsAutomaticSwitchEnabled;
        // Writes the same object that serves as the comparison snapshot.
        this.configurationService.WriteConfiguration(ProfileSwitchConfiguration.SectionName, this.currentConfiguration);
    }

    /// <summary>
    /// Exposes the base class's service provider through the interface.
    /// </summary>
    IServiceProvider IProfileSwitcherViewModel.ServiceProvider => ServiceProvider;

    /// <summary>
    /// Releases the subscription to the profile list made by the constructors.
    /// </summary>
    public void Dispose()
    {
        this.Profiles.CollectionChanged -= this.Profiles_CollectionChanged;
    }

    /// <summary>
    /// Launcher of the earlier version handed to the switch command: it has no counter, so the
    /// timed prompt is shown with the same buttons and waits for the user's answer.
    /// </summary>
    private sealed class UntimedMessageBoxLauncher : ILandaliaMessageBoxWithCounterLauncher
    {
        private readonly ILandaliaMessageBoxLauncher launcher;

        public UntimedMessageBoxLauncher(ILandaliaMessageBoxLauncher launcher)
        {
            this.launcher = launcher;
        }

        public LandaliaMessageBoxResult Show(string message, LandaliaMessageBoxMessageType type) => this.launcher.Show(message, type);

        public LandaliaMessageBoxResult Show(string message, string title, LandaliaMessageBoxMessageType type) => this.launcher.Show(message, title, type);

        public LandaliaMessageBoxResult Show(string message, string title, LandaliaMessageBoxMessageType type, string automationId) =>
            this.launcher.Show(message, title, type, automationId);

        public LandaliaMessageBoxResult Show(string message, string title, LandaliaMessageBoxMessageType type, LandaliaMessageBoxButton button) =>
            this.launcher.Show(message, title, type, button);

        public LandaliaMessageBoxResult Show(string message, string title, LandaliaMessageBoxMessageType type, string yesButtonText, string noButtonText, string cancelButtonText) =>
            this.launcher.Show(message, title, type, yesButtonText, noButtonText, cancelButtonText);

        /// <summary>
        /// The duration and countdown button are discarded, and only the message, title, type and
        /// button are forwarded to the wrapped launcher.
        /// </summary>
        public LandaliaMessageBoxResult Show(string message, string title, LandaliaMessageBoxMessageType type, LandaliaMessageBoxButton button, TimeSpan duration, LandaliaMessageBoxButtons countdownButton) =>
            this.launcher.Show(message, title, type, button);
    }
}
