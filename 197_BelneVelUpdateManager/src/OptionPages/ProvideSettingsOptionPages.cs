/*
 * Option pages that read a configuration section through ConfigurationService, show a WPF control,
 * and write the section back on save. The rollout page copies three confirmation flags into a
 * plain view model and reads them back from it. The local directory page tracks bundle and package
 * paths from text box events, and it creates a default bundle directory when no section is stored.
 * The network share page tracks server path and user name, and it saves the path only when the
 * path is empty or a valid UNC path. Its view model enables a connect test only when the path and
 * credentials are present.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.UpdateManager.BundleManagement.NetworkConnection;
using BelneVel.UpdateManager.Contracts;
using BelneVel.UpdateManager.Utils;
using BelneVel.WorkVisualCommonUI.OptionsPage;

namespace BelneVel.UpdateManager.OptionPages
{
    /// <summary>
    /// A plain holder with no change notification; the page reads the values back only when saving.
    /// </summary>
    public class RolloutSettingsOptionsViewModel
    {
        public RolloutSettingsOptionsViewModel(bool isDistributionStartConfirmationDisabled, bool isRolloutCancellationConfirmationDisabled, bool isRolloutStartConfirmationDisabled)
        {
            IsDistributionStartConfirmationDisabled = isDistributionStartConfirmationDisabled;
            IsRolloutCancellationConfirmationDisabled = isRolloutCancellationConfirmationDisabled;
            IsRolloutStartConfirmationDisabled = isRolloutStartConfirmationDisabled;
        }

        /// <summary>
        /// Gets or sets a value indicating whether a distribution start dialog is displayed to be confirmed.
        /// </summary>
        public bool IsDistributionStartConfirmationDisabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a rollout cancellation dialog is displayed to be confirmed.
        /// </summary>
        public bool IsRolloutCancellationConfirmationDisabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a rollout start dialog is displayed to be confirmed.
        /// </summary>
        public bool IsRolloutStartConfirmationDisabled { get; set; }
    }

    [UsedImplicitly]
    public class RolloutSettingsProviderOptionsPage : OptionsPage
    {
        private RolloutManagerConfigurationSection configurationSection;
        private RolloutSettingsOptionsViewModel rolloutSettingsOptionsViewModel;

        /// <summary>
        /// ProvideControl must run before SaveConfiguration, because saving dereferences both the
        /// section and the view model assigned here.
        /// </summary>
        protected override FrameworkElement ProvideControl()
        {
            ReadConfiguration();

            rolloutSettingsOptionsViewModel =
                new RolloutSettingsOptionsViewModel(
                    configurationSection.IsDistributionStartConfirmationDisabled,
                    configurationSection.IsRolloutCancellationConfirmationDisabled,
                    configurationSection.IsRolloutStartConfirmationDisabled);

            return new RolloutSettingsOptionsPage {DataContext = rolloutSettingsOptionsViewModel};
        }

        /// <summary>
        /// Writes back the same section instance read in ProvideControl, with its three flags
        /// overwritten; the section is not re-read.
        /// </summary>
        protected override void SaveConfiguration()
        {
            configurationSection.IsDistributionStartConfirmationDisabled =
                rolloutSettingsOptionsViewModel.IsDistributionStartConfirmationDisabled;
            configurationSection.IsRolloutCancellationConfirmationDisabled =
                rolloutSettingsOptionsViewModel.IsRolloutCancellationConfirmationDisabled;
            configurationSection.IsRolloutStartConfirmationDisabled =
                rolloutSettingsOptionsViewModel.IsRolloutStartConfirmationDisabled;

            ConfigurationService.WriteConfiguration(RolloutManagerConfigurationSection.SectionName, configurationSection);
        }

        private void ReadConfiguration()
        {
            configurationSection =
                ConfigurationService.ReadConfiguration(RolloutManagerConfigurationSection.SectionName) as
                    RolloutManagerConfigurationSection;

            // A missing section, or one of another type, falls back to all confirmations enabled
            // (every flag false).
            if (configurationSection != null)
            {
                return;
            }

            configurationSection = new RolloutManagerConfigurationSection
            {
                IsDistributionStartConfirmationDisabled = false,
                IsRolloutStartConfirmationDisabled = false,
                IsRolloutCancellationConfirmationDisabled = false
            };
        }
    }

    [UsedImplicitly]
    public class DirectoryPackageProviderOptionsPage : OptionsPage
    {
        private BundleManagerConfigurationSection configurationSection;
        /// <summary>
        /// Both paths start empty, so a save before ProvideControl fails the Directory.Exists check
        /// and writes nothing.
        /// </summary>
        private string bundlePath = string.Empty;
        private string packagePath = string.Empty;

        protected override FrameworkElement ProvideControl()
        {
            ReadConfiguration();

            // Null stored paths are normalized to empty strings so the equality check in
            // SaveConfiguration compares strings, not nulls.
            bundlePath = configurationSection.BundlePath ?? string.Empty;
            packagePath = configurationSection.PackagePath ?? string.Empty;

            var optionPage = new LocalPathOptionsPage();
            // These handlers keep the page's own fields in step with the typed text.
            // SaveConfiguration uses these fields, not the view model set on Loaded.
            optionPage.bundlePathTextBox.TextChanged += OnBundlePathTextBoxOnTextChanged;
            optionPage.packagePathTextBox.TextChanged += OnPackagePathTextBoxOnTextChanged;
            // The DataContext is assigned only once the control has loaded, and it is built from
            // the section read above.
            optionPage.Loaded += OptionsPageOnLoaded;

            return optionPage;
        }

        protected override void SaveConfiguration()
        {
            // The save is silently skipped when the bundle directory does not exist or matches the
            // package path. The == comparison is ordinal, so "C:\B" and "c:\b" count as different
            // here, unlike the view model's PathEquals check.
            if (!Directory.Exists(bundlePath) || bundlePath == packagePath)
            {
                return;
            }

            // Re-reading keeps any other stored settings in the section; only the two paths are
            // overwritten.
            ReadConfiguration();

            configurationSection.BundlePath = bundlePath;
            configurationSection.PackagePath = packagePath;

            ConfigurationService.WriteConfiguration(BundleManagerConfigurationSection.SectionName, configurationSection);
        }

        private ISyritiaApplicationPathService GetPathService()
        {
            // Throws InvalidOperationException when the host does not provide the service.
            var pathService = GetService(typeof(ISyritiaApplicationPathService)) as ISyritiaApplicationPathService;

            if (pathService == null)
            {
                throw new InvalidOperationException("pathService");
            }

            return pathService;
        }

        [SonarSuppression("S1309", "S1172")]
        private void OnBundlePathTextBoxOnTextChanged(object sender, TextChangedEventArgs args)
        {
            var textBox = args.Source as TextBox;
            // When the event source is not a TextBox, the previous value is kept.
            bundlePath = textBox?.Text ?? bundlePath;
        }

        [SonarSuppression("S1309", "S1172")]
        private void OnPackagePathTextBoxOnTextChanged(object sender, TextChangedEventArgs args)
        {
            var textBox = args.Source as TextBox;
            packagePath = textBox?.Text ?? packagePath;
        }

        [SonarSuppression("S1309", "S1172")]
        private void OptionsPageOnLoaded(object sender, RoutedEventArgs e)
        {
            var page = sender as LocalPathOptionsPage;

            if (page == null)
            {
                return;
            }

            // Built from the stored section, not from the bundlePath and packagePath fields,
            // although both hold the same values right after ProvideControl.
            var viewModel =
                new LocalPathOptionsViewModel(configurationSection.BundlePath ?? string.Empty, configurationSection.PackagePath ?? string.Empty,
                    new PathHandler(), new LandaliaMessageBoxLauncher());

            page.DataContext = viewModel;
        }

        private void ReadConfiguration()
        {
            // The service is fetched before the read, so a missing service throws even when a
            // stored section exists.
            ISyritiaApplicationPathService pathService = GetPathService();
            
            configurationSection =
                ConfigurationService.ReadConfiguration(BundleManagerConfigurationSection.SectionName) as BundleManagerConfigurationSection;

            if (configurationSection != null)
            {
                return;
            }

            // The second argument is the UserData path combined with an UpdateBundles subfolder.
            string bundlePath = pathService.GetPath("UpdateBundles", Path.Combine(pathService.GetPath("UserData"), "UpdateBundles"));

            // Ensures the default directory exists, so the Directory.Exists check in
            // SaveConfiguration can pass; this does nothing if it is already there.
            Directory.CreateDirectory(bundlePath);

            // PackagePath takes the current field value: empty on the first ProvideControl, or the
            // typed text when reached from SaveConfiguration.
            configurationSection = new BundleManagerConfigurationSection
            {
                BundlePath = bundlePath,
                PackagePath = packagePath
            };
        }
    }

    /// <summary>
    /// View model for the local path page. The two browse commands open a folder dialog, validate
    /// the chosen folder against the other path, and assign it only if the validation message is
    /// empty.
    /// </summary>
    public class LocalPathOptionsViewModel : NotifyPropertyChanged
    {
        private readonly ILandaliaMessageBoxLauncher messageBox;
        private readonly IPath path;
        private string bundleDirectoryPath;
        private string packageDirectoryPath;

        public LocalPathOptionsViewModel(
            [NotNull] string bundleDirectoryPath,
            [NotNull] string packageDirectoryPath,
            [NotNull] IPath path,
            [NotNull] ILandaliaMessageBoxLauncher messageBox)
        {
            this.path = path ?? throw new ArgumentNullException(nameof(path));
            this.messageBox = messageBox ?? throw new ArgumentNullException(nameof(messageBox));

            BrowseBundlePathCommand = new BelneVel.Update.UiBase.RelayCommand(_ => SetBundlePath());

            BrowsePackagePathCommand = new BelneVel.Update.UiBase.RelayCommand(_ => SetPackagePath());

            // The properties are set through their setters after the commands exist, so each
            // assignment raises PropertyChanged.
            BundleDirectoryPath = bundleDirectoryPath ?? throw new ArgumentNullException(nameof(bundleDirectoryPath));
            PackageDirectoryPath = packageDirectoryPath ?? throw new ArgumentNullException(nameof(packageDirectoryPath));
        }

        public System.Windows.Input.ICommand BrowseBundlePathCommand { get; }

        public System.Windows.Input.ICommand BrowsePackagePathCommand { get; }

        public string BundleDirectoryPath
        {
            get { return bundleDirectoryPath; }
            set
            {
                bundleDirectoryPath = value;
                FirePropertyChanged(nameof(BundleDirectoryPath));
            }
        }

        public string PackageDirectoryPath
        {
            get { return packageDirectoryPath; }
            set
            {
                packageDirectoryPath = value;
                FirePropertyChanged(nameof(PackageDirectoryPath));
            }
        }

        [UsedImplicitly]
        [Pure]
        [NotNull]
        public string ValidateBundlePath([NotNull] string dirPath)
        {
            if (dirPath == null)
            {
                throw new ArgumentNullException(nameof(dirPath));
            }

            if (!Directory.Exists(dirPath))
            {
                return "Please specify an existing directory";
            }

            if (path.PathEquals(dirPath, PackageDirectoryPath))
            {
                return "The path to packages has to be different than the path to the bundle save location";
            }

            return string.Empty;
        }

        [UsedImplicitly]
        [NotNull]
        public string ValidatePackagePath([NotNull] string dirPath)
        {
            if (dirPath == null)
            {
                throw new ArgumentNullException(nameof(dirPath));
            }

            // The package path does not need to exist; only its distinctness from the bundle path
            // is checked.
            if (!path.PathEquals(BundleDirectoryPath, dirPath))
            {
                return string.Empty;
            }

            return "The path to packages has to be different than the path to the bundle save location";
        }

        [CanBeNull]
        private string Browse([NotNull] string startingPath)
        {
            if (startingPath == null)
            {
                throw new ArgumentNullException(nameof(startingPath));
            }

            try
            {
                using (var browseDialog = new System.Windows.Forms.FolderBrowserDialog())
                {
                    browseDialog.ShowNewFolderButton = true;
                    // Rooting the dialog at MyComputer lets the user browse every drive, with the
                    // starting path preselected.
                    browseDialog.RootFolder = Environment.SpecialFolder.MyComputer;
                    browseDialog.SelectedPath = startingPath;

                    if (browseDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        return browseDialog.SelectedPath;
                    }
                }
            }
            catch (PathTooLongException)
            {
                messageBox.Show(CommonResources.UpdateManager_PathOrFileNameIsTooLong, LandaliaMessageBoxMessageType.Error);
            }

            return null;
        }

        private void SetBundlePath()
        {
            string path = Browse(BundleDirectoryPath);

            if (path == null)
            {
                return;
            }

            // The chosen folder is checked against the current package path; an invalid choice
            // shows the error and leaves the property unchanged.
            string errorMessage = ValidateBundlePath(path);

            if (!string.IsNullOrEmpty(errorMessage))
            {
                messageBox.Show(errorMessage, LandaliaMessageBoxMessageType.Error);
                return;
            }

            BundleDirectoryPath = path;
        }

        private void SetPackagePath()
        {
            string path = Browse(PackageDirectoryPath);

            if (path == null)
            {
                return;
            }

            // Same flow as SetBundlePath, but only distinctness from the bundle path is checked.
            string errorMessage = ValidatePackagePath(path);

            if (!string.IsNullOrEmpty(errorMessage))
            {
                messageBox.Show(errorMessage, LandaliaMessageBoxMessageType.Error);
                return;
            }

            PackageDirectoryPath = path;
        }
    }

    [UsedImplicitly]
    public class NetworkShareProviderOptionsPage : OptionsPage
    {
        private readonly NetworkConnectionFactory networkConnectionFactory  = new NetworkConnectionFactory();
        /// <summary>
        /// This one validator instance is used both for the page's isValidPath flag and by the view
        /// model it creates.
        /// </summary>
        private readonly UncPathValidator uncPathValidator = new UncPathValidator();

        private BundleManagerConfigurationSection configurationSection;
        /// <summary>
        /// Stays false until the server path text changes, so saving without editing the path keeps
        /// the stored ServerPath.
        /// </summary>
        private bool isValidPath;
        private string serverPath = string.Empty;
        private string userName = string.Empty;

        protected override FrameworkElement ProvideControl()
        {
            ReadConfiguration();

            userName = configurationSection.UserName ?? string.Empty;
            serverPath = configurationSection.ServerPath ?? string.Empty;

            // The view model gets the stored values; the page's own fields are then updated
            // separately by the text box handlers below.
            var viewModel = new NetworkShareOptionsViewModel(userName, serverPath, uncPathValidator, networkConnectionFactory, new DirectoryProxy());

            var optionPage = new NetworkShareOptionsPage
            {
                DataContext = viewModel,
            };

            optionPage.networkShareServerPathTextBox.TextChanged += OnNetworkShareServerPathTextBoxTextChanged;
            optionPage.networkShareServerUserName.TextChanged += OnNetworkShareServerUserNameTextChanged;

            return optionPage;
        }

        protected override void SaveConfiguration()
        {
            ReadConfiguration();
            // An invalid typed path is dropped and the stored one kept; the user name is always
            // saved as typed.
            configurationSection.ServerPath = isValidPath ? serverPath : configurationSection.ServerPath;
            configurationSection.UserName = userName;

            ConfigurationService.WriteConfiguration(BundleManagerConfigurationSection.SectionName, configurationSection);
        }

        [SonarSuppression("S1309", "S1172")]
        private void OnNetworkShareServerPathTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = e.Source as TextBox;
            serverPath = textBox?.Text ?? serverPath;
            // An empty path counts as valid so that clearing it can be saved. For example, typing
            // "abc" fails UNC validation, so SaveConfiguration keeps the old path.
            isValidPath = serverPath == string.Empty || uncPathValidator.ValidateUncPath(serverPath);
        }

        [SonarSuppression("S1309", "S1172")]
        private void OnNetworkShareServerUserNameTextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = e.Source as TextBox;
            userName = textBox?.Text ?? userName;
        }

        private void ReadConfiguration()
        {
            // When no section is stored, the fallback carries the current field values.
            configurationSection = ConfigurationService.ReadConfiguration(BundleManagerConfigurationSection.SectionName) as BundleManagerConfigurationSection
                       ?? new BundleManagerConfigurationSection
                       {
                           UserName = userName,
                           ServerPath = serverPath
                       };
        }
    }

    /// <summary>
    /// View model for the network share page. It tracks the server path and credentials, keeps a
    /// tooltip explaining why connecting is unavailable, and runs a connection test that reports
    /// its outcome in ConnectionResult.
    /// </summary>
    public class NetworkShareOptionsViewModel : NotifyPropertyChanged
    {
        private readonly IDirectory directoryProxy;
        private readonly INetworkConnectionFactory networkConnectionFactory;
        private readonly IUncPathValidator uncPathValidator;
        private string connectionResult;
        private string serverPassword;
        private string serverPath;
        private string serverUserName;
        private bool showConnectionResult;
        private string connectButtonErrorToolTip;

        public NetworkShareOptionsViewModel(
            [NotNull] string userName,
            [NotNull] string serverPath,
            [NotNull] IUncPathValidator uncPathValidator,
            [NotNull] INetworkConnectionFactory networkConnectionFactory,
            [NotNull] IDirectory directoryProxy)
        {
            // The validator is assigned first because the ServerPath and ServerUserName setters
            // call CanConnectToServer, which uses it. At construction the password is still null,
            // so the tooltip starts with the credentials error.
            this.uncPathValidator = uncPathValidator ?? throw new ArgumentNullException(nameof(uncPathValidator));
            ServerPath = serverPath ?? throw new ArgumentNullException(nameof(serverPath));
            this.networkConnectionFactory = networkConnectionFactory ?? throw new ArgumentNullException(nameof(networkConnectionFactory));
            this.directoryProxy = directoryProxy ?? throw new ArgumentNullException(nameof(directoryProxy));
            ServerUserName = userName ?? throw new ArgumentNullException(nameof(userName));
            
            ConnectToServerCommand = new RelayCommand(_ => ConnectToServer(), _ => CanConnectToServer());
        }

        public string ConnectionResult
        {
            get { return connectionResult; }
            set
            {
                connectionResult = value;
                FirePropertyChanged(nameof(ConnectionResult));
            }
        }

        public System.Windows.Input.ICommand ConnectToServerCommand { get; }

        public string ServerPassword
        {
            get { return serverPassword; }
            set
            {
                serverPassword = value;
                // Re-runs the check only to refresh the tooltip; the boolean result is discarded
                // here.
                CanConnectToServer();
                FirePropertyChanged(nameof(ServerPassword));
            }
        }

        public string ServerPath
        {
            get { return serverPath; }
            set
            {
                serverPath = value;
                CanConnectToServer();
                FirePropertyChanged(nameof(ServerPath));
            }
        }

        public string ServerUserName
        {
            get { return serverUserName; }
            set
            {
                serverUserName = value;
                CanConnectToServer();
                FirePropertyChanged(nameof(ServerUserName));
            }
        }

        public bool ShowConnectionResult
        {
            get { return showConnectionResult; }
            set
            {
                showConnectionResult = value;
                FirePropertyChanged(nameof(ShowConnectionResult));
            }
        }

        public string ConnectButtonErrorToolTip
        {
            get
            {
                return this.connectButtonErrorToolTip;
            }

            set
            {
                // Equal values return early, so no redundant notification is raised.
                if (value == connectButtonErrorToolTip)
                {
                    return;
                }

                this.connectButtonErrorToolTip = value;
                FirePropertyChanged(nameof(ConnectButtonErrorToolTip));
            }
        }

        [UsedImplicitly]
        [Pure]
        [NotNull]
        public string ValidatePath([NotNull] string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            // An empty path passes here, while CanConnectToServer passes it to the validator
            // unchanged.
            if (path != string.Empty && !uncPathValidator.ValidateUncPath(path))
            {
                return CommonResources.OptionsPage_NetworkShare_IncorrectServerPath;
            }

            return string.Empty;
        }

        private bool CanConnectToServer()
        {
            // Writes the backing field directly, bypassing the setter, and raises a single
            // notification at the end.
            this.connectButtonErrorToolTip = string.Empty;

            bool isValidPath = this.uncPathValidator.ValidateUncPath(this.serverPath);
            if (!isValidPath)
            {
                // With an invalid path and no password, the tooltip reads the path error plus ".",
                // a newline, then the credentials error.
                this.connectButtonErrorToolTip = CommonResources.OptionsPage_NetworkShare_IncorrectServerPath + ".";
            }

            // Whitespace-only user names or passwords count as missing.
            bool hasServerCredentials = !string.IsNullOrWhiteSpace(this.ServerUserName) && !string.IsNullOrWhiteSpace(this.ServerPassword);
            
            if (!hasServerCredentials)
            {
                if (this.connectButtonErrorToolTip != string.Empty)
                {
                    this.connectButtonErrorToolTip += Environment.NewLine;
                }

                this.connectButtonErrorToolTip += CommonResources.NoCredentialsError;
            }

            FirePropertyChanged(nameof(this.ConnectButtonErrorToolTip));
            
            return hasServerCredentials && isValidPath;
        }

        private void ConnectToServer()
        {
            var credentials = new System.Net.NetworkCredential(ServerUserName, ServerPassword);

            // The connection is disposed once the test finishes, whether it succeeded or not.
            using (INetworkConnection connection = networkConnectionFactory.Create(serverPath, credentials))
            {
                int ec = connection.TryConnect();

                // Zero means the connection succeeded; any other code is shown in the error
                // message below.
                if (ec == 0)
                {
                    try
                    {
                        // Any exception from the access check or the file search is reported as a
                        // generic connection error.
                        directoryProxy.GetAccessControl(serverPath);

                        // Searches all subdirectories for *.kop files; finding none reports that
                        // the server holds no packages.
                        ConnectionResult = directoryProxy.GetFiles(serverPath, "*.kop", SearchOption.AllDirectories).Length == 0
                            ? CommonResources.OptionsPage_NetworkShare_NoPackageOnServer
                            : CommonResources.OptionsPage_NetworkShare_ConnectionSuccessfull;
                    }
                    catch (Exception)
                    {
                        ConnectionResult = CommonResources.OptionsPage_NetworkShare_ConnectionError;
                    }
                }
                else
                {
                    ConnectionResult = CommonResources.OptionsPage_NetworkShare_ConnectionError + Environment.NewLine + CommonResources.OptionsPage_NetworkShare_ErrorCode + $" {ec}";
                }

                // Set after either branch so the result text becomes visible.
                ShowConnectionResult = true;
            }
        }
    }
}
