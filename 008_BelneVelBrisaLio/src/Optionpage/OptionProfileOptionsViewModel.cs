/*
 * Backs an options page that edits a list of option package repositories and the profile switch
 * settings. ReadConfiguration loads the stored configuration and each repository's saved
 * credentials into adapter objects. GetValidationErrorMessage then classifies the selected
 * repository's path into the private pathType field. That field drives the enabled state and
 * tooltips of the check and credential controls, the check-packages command and the folder dialog.
 * Saving writes valid, non-duplicate repositories and the settings back through the same loaded
 * configuration object, then stores credentials.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Network;
using BelneVel.CoreUtil.Network.NetworkConnection;
using BelneVel.CoreUtil.Validation;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement;
using BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection;
using BelneVel.BrisaLio.Optionpage.Commands;
using BelneVel.BrisaLio.Properties;

namespace BelneVel.BrisaLio.Optionpage
{
    public class OptionProfileOptionsViewModel : NotifyPropertyChanged, IOptionProfileOptionsViewModel
    {
        /// <summary>
        /// Kept as the concrete RelayCommand, besides the ICommand exposed as CheckPackagesCommand,
        /// so that GetValidationErrorMessage can call RaiseCanExecuteChanged after the button state
        /// changes.
        /// </summary>
        private readonly RelayCommand checkPackagesCommandRelayCommand;
        private readonly IFileSystemAccess fileSystemAccess;

        private readonly INetworkConnectionFactory networkConnectionFactory;
        private readonly ICredentialsProviderFactory credentialsProviderFactory;
        private readonly IOptionPackageRepositoryAccessor optionPackageRepositoryAccessor;
        private readonly IProfileSwitchConfigurationAccessor profileSwitchConfigurationAccessor;
        private readonly IRepositoryLocationAnalyzer repositoryLocationAnalyzer;
        private readonly IUncPathValidator uncPathValidator;
        private string checkPackagesButtonToolTip;
        private string connectionResult;
        private string credentialsInputControlsTooltip;
        private bool enableCheckPackagesButton;
        private bool enableCredentialsInputControls;
        /// <summary>
        /// Backs IsAutomaticActivationEnabled, the setting value itself; the similarly named field
        /// further down backs whether that checkbox can be toggled.
        /// </summary>
        private bool isAutomaticActivationEnabledCheckBoxEnabled;
        private bool isAutomaticDynamicProfileCreationEnabled;
        /// <summary>
        /// Backs IsBestProfileInspectionDisabled, the setting value, not a checkbox enabled state.
        /// </summary>
        private bool isBestProfileInspectionDisabledCheckBoxEnabled;
        private bool showPackageCheckResult;
        /// <summary>
        /// Last classification of the selected repository's path. Only GetErrorMessage writes it;
        /// SetControlsStateBasedOnPathType, CheckPackages and OpenFolder read it. It starts as
        /// Empty, the enum's first member.
        /// </summary>
        private PathType pathType;
        /// <summary>
        /// Configuration object loaded by ReadConfiguration; SaveConfiguration clears and refills
        /// its Repositories list in place and writes this same object back.
        /// </summary>
        private ProfileSwitchConfiguration switchConfiguration;
        /// <summary>
        /// Backing field for IsAutomaticDynamicProfileCreationEnabledCheckBoxEnabled.
        /// </summary>
        private bool isAutomaticDynamicProfileCreationEnabledCheckBoxEnabled;
        /// <summary>
        /// Backs IsAutomaticActivationEnabledCheckboxEnabled, whether the activation checkbox can
        /// be toggled.
        /// </summary>
        private bool isAutomaticActivationEnabledCheckboxEnabled;
        private OptionPackageRepositoryInfoAdapter selectedOptionPackageRepositoryInfo;

        private OnDemandOptionPackageUpdateStrategy updateStrategy;

        /// <summary>
        /// Its CollectionChanged handler, attached in the constructor, keeps IsRepositorySelected
        /// and the check button in step with adds, removes and clears.
        /// </summary>
        public ObservableCollection<OptionPackageRepositoryInfoAdapter> OptionPackageRepositoryInfos { get; } =
            new ObservableCollection<OptionPackageRepositoryInfoAdapter>();

        public OptionProfileOptionsViewModel([NotNull] IFileSystemAccess fileSystemAccess,
                                             [NotNull] IUncPathValidator uncPathValidator,
                                             [NotNull] ICredentialsProviderFactory credentialsProviderFactory,
                                             [NotNull] IProfileSwitchConfigurationAccessor profileSwitchConfigurationAccessor,
                                             [NotNull] IOptionPackageRepositoryAccessor optionPackageRepositoryAccessor,
                                             [NotNull] INetworkConnectionFactory networkConnectionFactory,
                                             [NotNull] IRepositoryLocationAnalyzer repositoryLocationAnalyzer)
        {
            this.fileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException(nameof(fileSystemAccess));
            this.uncPathValidator = uncPathValidator ?? throw new ArgumentNullException(nameof(uncPathValidator));
            this.credentialsProviderFactory = credentialsProviderFactory ?? throw new ArgumentNullException(nameof(credentialsProviderFactory));
            this.profileSwitchConfigurationAccessor =
                profileSwitchConfigurationAccessor ?? throw new ArgumentNullException(nameof(profileSwitchConfigurationAccessor));
            this.optionPackageRepositoryAccessor =
                optionPackageRepositoryAccessor ?? throw new ArgumentNullException(nameof(optionPackageRepositoryAccessor));
            this.networkConnectionFactory = networkConnectionFactory ?? throw new ArgumentNullException(nameof(networkConnectionFactory));
            this.repositoryLocationAnalyzer = repositoryLocationAnalyzer ?? throw new ArgumentNullException(nameof(repositoryLocationAnalyzer));

            // Subscribed before ReadConfiguration, so the Clear and Add calls made while loading
            // already raise IsRepositorySelected changes.
            OptionPackageRepositoryInfos.CollectionChanged += OptionPackageRepositoryInfos_CollectionChanged;

            ReadConfiguration();

            // CanExecute just reads EnableCheckPackagesButton, which raises no CanExecuteChanged
            // by itself; GetValidationErrorMessage raises it after updating the control state.
            checkPackagesCommandRelayCommand = new RelayCommand(_ => CheckPackages(), _ => EnableCheckPackagesButton);
            CheckPackagesCommand = checkPackagesCommandRelayCommand;

            SelectFolderCommand = new RelayCommand(_ => OpenFolder());

            // Each repository command is handed this view model instance; only the add command
            // also receives the credentials provider factory.
            AddRepositoryCommand = new AddNewRepositoryCommand(this, credentialsProviderFactory);

            RemoveRepositoryCommand = new RemoveRepositoryCommand(this);

            MoveRepositoryUpCommand = new MoveRepositoryUpCommand(this);

            MoveRepositoryDownCommand = new MoveRepositoryDownCommand(this);

            ReadConfiguration();

            // Offers every defined value of the update strategy enum as the choices for
            // UpdateStrategy.
            UpdateStrategies = (OnDemandOptionPackageUpdateStrategy[])Enum.GetValues(typeof(OnDemandOptionPackageUpdateStrategy));
        }

        public ICommand SelectFolderCommand { get; }

        /// <summary>
        /// True only when the list is non-empty and a selection exists; when false, GetErrorMessage
        /// returns no message and sets pathType to Empty.
        /// </summary>
        public bool IsRepositorySelected => OptionPackageRepositoryInfos.Any() && SelectedOptionPackageRepositoryInfo != null;

        public OnDemandOptionPackageUpdateStrategy UpdateStrategy
        {
            get => updateStrategy;
            set
            {
                if (value == updateStrategy)
                {
                    return;
                }

                updateStrategy = value;

                FirePropertyChanged();
            }
        }

        public IEnumerable<OnDemandOptionPackageUpdateStrategy> UpdateStrategies { get; }

        public ICommand AddRepositoryCommand { get; }

        public ICommand RemoveRepositoryCommand { get; }

        public ICommand MoveRepositoryUpCommand { get; }

        public ICommand MoveRepositoryDownCommand { get; }

        public OptionPackageRepositoryInfoAdapter SelectedOptionPackageRepositoryInfo
        {
            get => selectedOptionPackageRepositoryInfo;
            set
            {
                // Clearing the selection always disables the check button, even when the selection
                // was already null and the setter returns early below.
                if (value == null)
                {
                    EnableCheckPackagesButton = false;
                }

                if (value == selectedOptionPackageRepositoryInfo)
                {
                    return;
                }

                selectedOptionPackageRepositoryInfo = value;

                FirePropertyChanged();
                // IsRepositorySelected depends on this value, so its change is announced as well.
                FirePropertyChanged(nameof(IsRepositorySelected));
            }
        }

        /// <summary>
        /// Backed by connectionResult; the check methods build this text through repeated appends,
        /// each of which raises a change notification.
        /// </summary>
        public string CheckPackagesResult
        {
            get => connectionResult;
            set
            {
                if (value == connectionResult)
                {
                    return;
                }

                connectionResult = value;

                FirePropertyChanged();
            }
        }

        public ICommand CheckPackagesCommand { get; }

        /// <summary>
        /// SaveConfiguration runs first, so credentials of dropped duplicate or invalid entries are
        /// removed before the remaining credentials are written.
        /// </summary>
        public void SaveConfigurationAndCredentials()
        {
            SaveConfiguration();
            SaveCredentials();
        }

        public void ValidateRepositoryInfos()
        {
            // A blank path is never flagged. A non-blank path is flagged when it is neither an
            // existing local repository nor a UNC path, or when another entry shares it. Two
            // entries whose normalized paths differ only in letter case are both flagged, since
            // each sees a match count of two.
            foreach (OptionPackageRepositoryInfoAdapter info in OptionPackageRepositoryInfos)
            {
                bool isValid = IsValidPath(info.RepositoryPath);
                bool isDuplicated = IsPathDuplicated(info.RepositoryPath);

                info.HasInvalidPath = !string.IsNullOrWhiteSpace(info.RepositoryPath) && (!isValid || isDuplicated);
            }
        }

        public void SetControlsStateBasedOnPathType()
        {
            // All three controls start disabled, so each case below only switches on what it
            // allows.
            ShowPackageCheckResult = false;
            EnableCheckPackagesButton = false;
            EnableCredentialsInputControls = false;

            switch (pathType)
            {
                case PathType.Empty:
                    CheckPackagesButtonToolTip = Resources.NoRepositorySpecified;
                    CredentialsInputControlsTooltip = Resources.NoRepositorySpecified;

                    break;
                case PathType.Invalid:
                    CheckPackagesButtonToolTip = Resources.InvalidUncAndLocalPath;
                    CredentialsInputControlsTooltip = Resources.InvalidUncAndLocalPath;

                    break;
                case PathType.LocalExist:
                    CredentialsInputControlsTooltip = Resources.NoConnectionRequiredForLocalRepository;

                    EnableCheckPackagesButton = true;
                    CheckPackagesButtonToolTip = Resources.CheckPackagesLocalTooltip;

                    break;
                case PathType.NotExistLocal:
                    CheckPackagesButtonToolTip = Resources.LocalDirectoryNotExist;
                    CredentialsInputControlsTooltip = Resources.NoConnectionRequiredForLocalRepository;

                    break;
                // GetErrorMessage sets Unc only after finding a selection, and that selection's
                // credentials are read below.
                case PathType.Unc:
                    EnableCredentialsInputControls = true;
                    CredentialsInputControlsTooltip = null;

                    // A UNC repository can be checked only when both a user name and a password
                    // are filled in; otherwise the tooltip reports the missing credentials.
                    bool enableSending = !string.IsNullOrEmpty(SelectedOptionPackageRepositoryInfo.ServerUserName) &&
                                         !string.IsNullOrEmpty(SelectedOptionPackageRepositoryInfo.ServerPassword);
                    EnableCheckPackagesButton = enableSending;

                    if (enableSending)
                    {
                        CheckPackagesButtonToolTip = Resources.CheckPackagesExternalTooltip;
                    }
                    else
                    {
                        CheckPackagesButtonToolTip = Resources.MissingCredentials;
                    }

                    break;
                default:
                    // Reached only for a PathType value outside the five declared members.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns the validation message for the given path, empty when the path is acceptable. As
        /// side effects it refreshes control state, the command's CanExecute and every entry's
        /// HasInvalidPath flag. GetErrorMessage must run first, because it sets the pathType that
        /// the control-state step reads.
        /// </summary>
        [NotNull]
        [UsedImplicitly]
        public string GetValidationErrorMessage([CanBeNull] string path)
        {
            string errorMessage = GetErrorMessage(path);

            SetControlsStateBasedOnPathType();
            checkPackagesCommandRelayCommand.RaiseCanExecuteChanged();

            ValidateRepositoryInfos();

            return errorMessage;
        }

        /// <summary>
        /// Clears the previous result and shows the result area, then dispatches on pathType.
        /// EnableCheckPackagesButton, and with it CanExecute, is only set true for LocalExist and
        /// for Unc with credentials, so any other type throws.
        /// </summary>
        private void CheckPackages()
        {
            CheckPackagesResult = string.Empty;
            ShowPackageCheckResult = true;

            if (pathType == PathType.Unc)
            {
                CheckPackagesExternal();
            }
            else if (pathType == PathType.LocalExist)
            {
                CheckPackagesLocal();
            }
            else
            {
                throw new InvalidOperationException("Cannot check packages at an invalid path.");
            }
        }

        /// <summary>
        /// Opens a temporary connection to the UNC share with the entered credentials. It then
        /// reports either the number of packages found or why the connection failed, and
        /// disconnects the connection if one was created.
        /// </summary>
        private void CheckPackagesExternal()
        {
            NetworkCredential networkCredential =
                new NetworkCredential(SelectedOptionPackageRepositoryInfo.ServerUserName, SelectedOptionPackageRepositoryInfo.ServerPassword);

            INetworkConnection networkConnection = null;

            try
            {
                networkConnection = networkConnectionFactory.Create(SelectedOptionPackageRepositoryInfo.RepositoryPath, networkCredential);

                NetworkConnectResult connect = networkConnection.Connect(NetworkConnectionType.Temporary);

                if (connect.IsConnected)
                {
                    CheckPackagesResult = Resources.OptionsPage_OptionalProfiles_ConnectionSuccessful;
                    CheckPackagesResult += Environment.NewLine;

                    // Materialized once, so Any and Count do not enumerate the accessor's result
                    // twice. Example: three names give the success text, a new line, then "3 "
                    // followed by the packages-found text.
                    IReadOnlyList<string> packageNames =
                        optionPackageRepositoryAccessor.GetOptionPackageNames(SelectedOptionPackageRepositoryInfo.RepositoryPath).ToArray();
                    if (packageNames.Any())
                    {
                        CheckPackagesResult += $"{packageNames.Count} {Resources.OptionsPage_OptionalProfiles_PackagesFoundOnServer}";
                    }
                    else
                    {
                        CheckPackagesResult += Resources.OptionsPage_OptionalProfiles_NoPackageOnServer;
                    }
                }
                else
                {
                    CheckPackagesResult = Resources.OptionsPage_OptionalProfiles_ConnectionError;
                    CheckPackagesResult += Environment.NewLine;

                    // Connect reports failure through a numeric return code; Win32Exception turns
                    // that code into the system's message text, and a period is appended when the
                    // text lacks one.
                    string errorMessage = new Win32Exception(connect.ReturnValue).Message;
                    if (!errorMessage.EndsWith("."))
                    {
                        errorMessage += ".";
                    }

                    CheckPackagesResult += errorMessage;
                }
            }
            catch (IOException exception)
            {
                // An IOException's own message is shown; any other exception gets a fixed resource
                // text instead of its message.
                CheckPackagesResult = Resources.OptionsPage_OptionalProfiles_ConnectionError;
                CheckPackagesResult += Environment.NewLine;
                CheckPackagesResult += exception.Message;
            }
            catch (Exception)
            {
                CheckPackagesResult = Resources.OptionsPage_OptionalProfiles_ConnectionError;
                CheckPackagesResult += Environment.NewLine;
                CheckPackagesResult += Resources.CreateDynamicProfileButtonPackageCheckFailedTooltip;
            }
            finally
            {
                // Runs after every outcome; the null check covers Create throwing before any
                // connection existed.
                networkConnection?.Disconnect(false);
                ShowPackageCheckResult = true;
            }
        }

        /// <summary>
        /// The local check needs no connection. It appends to the result that CheckPackages has
        /// just cleared to empty, so the text holds only the count or the none-found message.
        /// </summary>
        private void CheckPackagesLocal()
        {
            string[] packageNames = optionPackageRepositoryAccessor.GetOptionPackageNames(SelectedOptionPackageRepositoryInfo.RepositoryPath)
                                                                   .ToArray();

            if (packageNames.Any())
            {
                CheckPackagesResult += $"{packageNames.Length} {Resources.PackageFoundInRepoDirectory}";
            }
            else
            {
                CheckPackagesResult += Resources.NoPackageFoundInRepoDirectory;
            }
        }

        /// <summary>
        /// Checks run in a fixed order, and the first hit sets pathType and the message. No
        /// selection gives Empty with no message, and a blank path gives Empty with the
        /// invalid-path message. A duplicate gives Invalid, and a valid UNC path gives Unc. A valid
        /// local repository gives LocalExist or NotExistLocal, depending on whether the directory
        /// exists, and anything else gives Invalid. Because duplicates are tested before the UNC
        /// check, a UNC path used twice is reported as already defined.
        /// </summary>
        [NotNull]
        private string GetErrorMessage([CanBeNull] string path)
        {
            if (!IsRepositorySelected)
            {
                pathType = PathType.Empty;
                return string.Empty;
            }

            if (string.IsNullOrWhiteSpace(path))
            {
                pathType = PathType.Empty;
                return Resources.InvalidUncAndLocalPath;
            }

            if (IsPathDuplicated(path))
            {
                pathType = PathType.Invalid;
                return Resources.RepositoryPathAlreadyDefined;
            }

            if (uncPathValidator.ValidateUncPath(path))
            {
                pathType = PathType.Unc;
                return string.Empty;
            }

            if (repositoryLocationAnalyzer.IsValidLocalRepository(path))
            {
                if (fileSystemAccess.DirectoryExists(path))
                {
                    pathType = PathType.LocalExist;
                    return string.Empty;
                }

                pathType = PathType.NotExistLocal;
                return Resources.LocalDirectoryNotExist;
            }

            pathType = PathType.Invalid;
            return Resources.InvalidUncAndLocalPath;
        }

        /// <summary>
        /// The count includes the entry that holds the path itself, so more than one match means
        /// another entry shares it. Example: a path held by one entry gives 1 and false; held by
        /// two entries it gives 2 and true.
        /// </summary>
        private bool IsPathDuplicated(string path)
        {
            OptionPackageRepositoryInfoAdapter[] duplicates =
                OptionPackageRepositoryInfos.Where(x => x.RepositoryPath.NormalizePath().Equals(path.NormalizePath(),
                                                    StringComparison.InvariantCultureIgnoreCase))
                                            .ToArray();

            return duplicates.Length > 1;
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so a path is valid when it is a valid local repository
        /// whose directory exists, or when it passes UNC validation on its own. A local path whose
        /// directory is missing is invalid here, although GetErrorMessage classifies it as
        /// NotExistLocal.
        /// </summary>
        private bool IsValidPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return false;
            }

            return repositoryLocationAnalyzer.IsValidLocalRepository(path)
                && fileSystemAccess.DirectoryExists(path)
                   || uncPathValidator.ValidateUncPath(path);
        }

        /// <summary>
        /// Lets the user pick a local folder, starting from the current path only when it was last
        /// classified as an existing local directory. The chosen folder is passed through
        /// GetUncPath before being stored on the selected entry. The check runs immediately if the
        /// command can currently execute.
        /// </summary>
        private void OpenFolder()
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.Description = Resources.SelectLocalRepository;
            dialog.ShowNewFolderButton = true;

            if (pathType == PathType.LocalExist)
            {
                dialog.SelectedPath = SelectedOptionPackageRepositoryInfo.RepositoryPath;
            }

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                string uncPath = dialog.SelectedPath.GetUncPath();
                SelectedOptionPackageRepositoryInfo.RepositoryPath = uncPath;

                if (CheckPackagesCommand.CanExecute(null))
                {
                    CheckPackagesCommand.Execute(null);
                }
            }
        }

        /// <summary>
        /// Re-announces IsRepositorySelected on every add, remove or reset, and disables the check
        /// button once the list is empty or nothing is selected.
        /// </summary>
        private void OptionPackageRepositoryInfos_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            FirePropertyChanged(nameof(IsRepositorySelected));

            if (!IsRepositorySelected)
            {
                EnableCheckPackagesButton = false;
            }
        }

        /// <summary>
        /// Rebuilds the list from the stored configuration; each call clears the list first, so
        /// repeated calls replace the entries rather than append to them.
        /// </summary>
        private void ReadConfiguration()
        {
            switchConfiguration = profileSwitchConfigurationAccessor.GetConfiguration();

            OptionPackageRepositoryInfos.Clear();

            foreach (OptionPackageRepositoryInfo repositoryInfo in switchConfiguration.Repositories)
            {
                // Credentials are looked up by repository name; GetCredentials is called once per
                // field, and when it returns null both fields stay null.
                ICredentialsProvider credentialsProvider = credentialsProviderFactory.Create(repositoryInfo.RepositoryName);

                OptionPackageRepositoryInfoAdapter viewModel =
                    new OptionPackageRepositoryInfoAdapter(this, repositoryInfo, credentialsProviderFactory, OptionPackageRepositoryInfos.Count)
                    {
                        ServerUserName = credentialsProvider.GetCredentials()?.GetCredentials().UserName,
                        ServerPassword = credentialsProvider.GetCredentials()?.GetCredentials().Password,
                    };
                OptionPackageRepositoryInfos.Add(viewModel);
            }

            // Selects the first entry, or null when the configuration has none; null also disables
            // the check button through the selection setter.
            SelectedOptionPackageRepositoryInfo = OptionPackageRepositoryInfos.FirstOrDefault();
            // Order matters because these setters cascade: disabling best-profile inspection
            // clears automatic activation and dynamic creation. The dynamic creation value read
            // from configuration is assigned last, so it is what remains. Example: inspection
            // disabled true and dynamic creation true in configuration leave
            // IsAutomaticDynamicProfileCreationEnabled true with its checkbox locked.
            IsAutomaticActivationEnabled = switchConfiguration.IsAutomaticActivationEnabled;
            IsBestProfileInspectionDisabled = switchConfiguration.IsBestProfileInspectionDisabled;
            IsAutomaticDynamicProfileCreationEnabled = switchConfiguration.IsAutomaticOnDemandProfileCreationEnabled;
            UpdateStrategy = switchConfiguration.UpdateStrategy;
        }

        /// <summary>
        /// Credentials are removed only when the stored repository info names a credentials
        /// provider, and that name is the key used here.
        /// </summary>
        private void RemoveCredential(OptionPackageRepositoryInfoAdapter repository)
        {
            if (!string.IsNullOrEmpty(repository.OptionPackageRepositoryInfo.CredentialsProvider))
            {
                ICredentialsProvider credentialsProvider =
                    credentialsProviderFactory.Create(repository.OptionPackageRepositoryInfo.CredentialsProvider);

                credentialsProvider.RemoveCredentials();
            }
        }

        /// <summary>
        /// Rebuilds the loaded configuration's repository list in place, in display order. It skips
        /// entries whose path fails IsValidPath and keeps only the first entry for each repository
        /// name or normalized path. Skipped entries lose their stored credentials. Example: with
        /// two entries of the same name, the first is kept and the second's credentials are
        /// removed.
        /// </summary>
        private void SaveConfiguration()
        {
            List<OptionPackageRepositoryInfo> repositories = switchConfiguration.Repositories;
            repositories.Clear();

            foreach (OptionPackageRepositoryInfoAdapter repository in OptionPackageRepositoryInfos)
            {
                if (IsValidPath(repository.RepositoryPath))
                {
                    if (repositories.Any(x => x.RepositoryName == repository.RepositoryName
                                              || x.RepositoryPath.NormalizePath().Equals(repository.RepositoryPath.NormalizePath(),
                                                                                         StringComparison.InvariantCultureIgnoreCase)))
                    {
                        // repository is a dupe. don't add it to the configuration!

                        RemoveCredential(repository);
                    }
                    else
                    {
                        repositories.Add(repository.OptionPackageRepositoryInfo);
                    }
                }
                else
                {
                    RemoveCredential(repository);
                }
            }

            // The four settings are copied from the view model before the whole object is written.
            switchConfiguration.IsAutomaticOnDemandProfileCreationEnabled = IsAutomaticDynamicProfileCreationEnabled;
            switchConfiguration.IsBestProfileInspectionDisabled = IsBestProfileInspectionDisabled;
            switchConfiguration.IsAutomaticActivationEnabled = IsAutomaticActivationEnabled;
            switchConfiguration.UpdateStrategy = UpdateStrategy;

            profileSwitchConfigurationAccessor.WriteConfiguration(switchConfiguration);
        }

        /// <summary>
        /// Stores credentials under the repository name, only for entries with a valid path and
        /// both a non-empty user name and password; nothing is written or removed for other
        /// entries.
        /// </summary>
        private void SaveCredentials()
        {
            foreach (OptionPackageRepositoryInfoAdapter repository in OptionPackageRepositoryInfos)
            {
                bool emptyUserName = string.IsNullOrEmpty(repository.ServerUserName);
                bool emptyPassword = string.IsNullOrEmpty(repository.ServerPassword);
                bool validPath = IsValidPath(repository.RepositoryPath);

                if (emptyUserName || emptyPassword || !validPath)
                {
                    continue;
                }

                ICredentialsProvider credentialsProvider = credentialsProviderFactory.Create(repository.RepositoryName);
                credentialsProvider.SaveCredentials(repository.ServerUserName, repository.ServerPassword);
            }
        }

        public bool ShowPackageCheckResult
        {
            get => showPackageCheckResult;
            set
            {
                if (value == showPackageCheckResult)
                {
                    return;
                }

                showPackageCheckResult = value;

                FirePropertyChanged();
            }
        }

        public string CheckPackagesButtonToolTip
        {
            get => checkPackagesButtonToolTip;
            set
            {
                if (value == checkPackagesButtonToolTip)
                {
                    return;
                }

                checkPackagesButtonToolTip = value;

                FirePropertyChanged();
            }
        }

        public bool EnableCredentialsInputControls
        {
            get => enableCredentialsInputControls;
            set
            {
                if (value == enableCredentialsInputControls)
                {
                    return;
                }

                enableCredentialsInputControls = value;

                FirePropertyChanged();
            }
        }

        public string CredentialsInputControlsTooltip
        {
            get => credentialsInputControlsTooltip;
            set
            {
                if (value == credentialsInputControlsTooltip)
                {
                    return;
                }

                credentialsInputControlsTooltip = value;

                FirePropertyChanged();
            }
        }

        public bool EnableCheckPackagesButton
        {
            get => enableCheckPackagesButton;
            set
            {
                if (value == enableCheckPackagesButton)
                {
                    return;
                }

                enableCheckPackagesButton = value;

                FirePropertyChanged();
            }
        }

        public bool IsAutomaticActivationEnabledCheckboxEnabled
        {
            get => isAutomaticActivationEnabledCheckboxEnabled;
            private set
            {
                if (value == isAutomaticActivationEnabledCheckboxEnabled)
                {
                    return;
                }

                isAutomaticActivationEnabledCheckboxEnabled = value;

                FirePropertyChanged();
            }
        }

        public bool IsAutomaticDynamicProfileCreationEnabledCheckBoxEnabled
        {
            get => isAutomaticDynamicProfileCreationEnabledCheckBoxEnabled;
            private set
            {
                if (value == isAutomaticDynamicProfileCreationEnabledCheckBoxEnabled)
                {
                    return;
                }

                isAutomaticDynamicProfileCreationEnabledCheckBoxEnabled = value;

                FirePropertyChanged();
            }
        }

        public bool IsBestProfileInspectionDisabled
        {
            get => isBestProfileInspectionDisabledCheckBoxEnabled;
            set
            {
                // The cascade runs before the equality check, so assigning the current value still
                // reapplies it. True clears automatic activation and dynamic creation and locks
                // both checkboxes. False unlocks only the activation checkbox and leaves the
                // dynamic creation checkbox to IsAutomaticActivationEnabled.
                if (value)
                {
                    IsAutomaticActivationEnabled = false;
                    IsAutomaticDynamicProfileCreationEnabled = false;
                    IsAutomaticActivationEnabledCheckboxEnabled = false;
                    IsAutomaticDynamicProfileCreationEnabledCheckBoxEnabled = false;
                }
                else
                {
                    IsAutomaticActivationEnabledCheckboxEnabled = true;
                }

                if (value == isBestProfileInspectionDisabledCheckBoxEnabled)
                {
                    return;
                }

                isBestProfileInspectionDisabledCheckBoxEnabled = value;

                FirePropertyChanged();
            }
        }

        public bool IsAutomaticActivationEnabled
        {
            get => isAutomaticActivationEnabledCheckBoxEnabled;
            set
            {
                if (value == isAutomaticActivationEnabledCheckBoxEnabled)
                {
                    return;
                }

                // Turning activation off also clears dynamic creation and locks its checkbox;
                // turning it on only unlocks that checkbox and leaves its value as it was.
                if (!value)
                {
                    IsAutomaticDynamicProfileCreationEnabled = false;
                    IsAutomaticDynamicProfileCreationEnabledCheckBoxEnabled = false;
                }
                else
                {
                    IsAutomaticDynamicProfileCreationEnabledCheckBoxEnabled = true;
                }

                isAutomaticActivationEnabledCheckBoxEnabled = value;

                FirePropertyChanged();
            }
        }

        public bool IsAutomaticDynamicProfileCreationEnabled
        {
            get => isAutomaticDynamicProfileCreationEnabled;
            set
            {
                if (value == isAutomaticDynamicProfileCreationEnabled)
                {
                    return;
                }

                isAutomaticDynamicProfileCreationEnabled = value;

                FirePropertyChanged();
            }
        }

        /// <summary>
        /// Results of GetErrorMessage: no selection or a blank path, a duplicate or unrecognized
        /// path, a valid local path without or with an existing directory, and a valid UNC path.
        /// </summary>
        private enum PathType
        {
            Empty,
            Invalid,
            NotExistLocal,
            LocalExist,
            Unc,
        }
    }
}
