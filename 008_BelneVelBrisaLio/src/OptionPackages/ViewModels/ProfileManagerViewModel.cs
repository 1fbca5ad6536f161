/*
 * View model for the profile manager window. It lists option profiles, tracks the selected profile
 * and option, and exposes the commands that add or remove options and create, rename, duplicate,
 * delete or activate profiles. The constructor takes its collaborators from OptionProfileUtils and
 * passes itself to each command, so the commands act on this Profiles list and selection.
 * CreateProfiles rebuilds Profiles and selects the active profile, and UpdateRestartOperation
 * summarises all options into RequiredRestartOperation. It also accepts dropped .kop files and
 * asks how to handle an open solution before closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.WorkVisual;
using BelneVel.Controls.DragDrop;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.Configuration;
using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
using BelneVel.BrisaLio.OptionPackages.Commands;
using BelneVel.BrisaLio.OptionPackages.Logic;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels
{
    /// <summary>
    ///     Viewmodel class for the extension manager option/dependency view
    /// </summary>
    public class ProfileManagerViewModel : ViewModel, IDropTarget, IProfileManagerViewModel
    {
        private readonly IOptionCatalogStore catalogStore;
        private readonly ILandaliaMessageBoxLauncher messageBoxLauncher;
        private readonly IObjectStore objectStore;
        private readonly IOptionProfileAdapterCreator optionProfileAdapterCreator;
        private bool isBusy;

        private RestartOperation requiredRestartOperation;
        private InstalledOptionData selectedOption;
        private ProfileData selectedProfile;

        /// <summary>
        /// Filled by CreateProfiles. Each ProfileData built through ExtendedProfileToProfileData
        /// forwards its property changes to this view model as "Profiles.&lt;name&gt;".
        /// </summary>
        public BindingList<ProfileData> Profiles { get; } = new BindingList<ProfileData>();

        public ProfileManagerViewModel([NotNull] IServiceProvider serviceProvider, [NotNull] IObjectStore objectStore, [NotNull] IExtensionManager extensionManager, [NotNull] IDialogManager dialogManager, [NotNull] IIndexedResourceAccessor resourceAccessor, [NotNull] ILandaliaMessageBoxLauncher landaliaMessageBoxLauncher, [NotNull] OptionProfileUtils utils) : base(serviceProvider, resourceAccessor)
        {
            // A null argument throws ArgumentNullException before anything is stored.
            if (serviceProvider == null)
            {
                throw new ArgumentNullException(nameof(serviceProvider));
            }

            if (dialogManager == null)
            {
                throw new ArgumentNullException(nameof(dialogManager));
            }

            if (utils == null)
            {
                throw new ArgumentNullException(nameof(utils));
            }

            this.objectStore = objectStore ?? throw new ArgumentNullException(nameof(objectStore));
            ExtensionManager = extensionManager ?? throw new ArgumentNullException(nameof(extensionManager));
            // These collaborators come from the utils bundle, so all the commands below share the
            // same profile manager, adapter creator and catalog store instances.
            OptionProfileManager = utils.OptionProfileManager;
            optionProfileAdapterCreator = utils.OptionProfileAdapterCreator;
            catalogStore = utils.OptionCatalogStore;
            messageBoxLauncher = landaliaMessageBoxLauncher;
            Resources = resourceAccessor ?? throw new ArgumentNullException(nameof(resourceAccessor));

            // Each command receives this view model so it can read the selection and update
            // Profiles. The commands are created after the fields above are assigned, because
            // their arguments read those fields.
            AddOptionsCommand = new AddOptionsCommand(this, dialogManager, catalogStore, ServiceProvider, ExtensionManager, OptionProfileManager, utils.OptionAndOptionDependenciesRemover, optionProfileAdapterCreator);
            ActivateProfileCommand = new ActivateProfileCommand(this, OptionProfileManager, objectStore, utils.OptionProfileNameValidator, messageBoxLauncher);
            CreateShortcutCommand = new CreateShortcutCommand(this, utils.OptionProfileNameValidator);
            DeleteProfileCommand = new DeleteProfileCommand(this, messageBoxLauncher, resourceAccessor, OptionProfileManager);
            RenameCommand = new RenameCommand(this);
            RemoveOptionCommand = new RemoveOptionCommand(this, utils.OptionAndOptionDependenciesRemover);
            CreateProfileCommand = new CreateProfileCommand(this, catalogStore, OptionProfileManager, optionProfileAdapterCreator);
            CloseCommand = new CloseCommand(this, objectStore);
            DuplicateProfileCommand = new DuplicateProfileCommand(this, OptionProfileManager, messageBoxLauncher, catalogStore, optionProfileAdapterCreator);
            ShowRebootDialogCommand = new ShowRebootDialogCommand(this, dialogManager, ExtensionManager);
            RenameProfileCommand = new RenameProfileCommand(this, messageBoxLauncher);
            RestartCommand = new RestartCommand(this, ExtensionManager);
            // Captured once here, so a solution opened or closed later is not reflected.
            OpenProject = objectStore.Solution.IsOpen ? objectStore.Solution.ConnectionString : null;
        }

        /// <summary>
        /// A drop is accepted only onto an active selected profile, only while AddOptionsCommand
        /// can execute, and only if at least one dragged path has the .kop extension, compared
        /// case-insensitively. It reads SelectedProfile.IsActive, so a profile must be selected.
        /// </summary>
        public bool AllowDrop(DragDropInfo dragDropInfo)
        {
            if (!selectedProfile.IsActive || !AddOptionsCommand.CanExecute(null))
            {
                return false;
            }

            return dragDropInfo.DraggedObject is IList<string> files && files.Any(path => string.Equals(".kop", Path.GetExtension(path), StringComparison.InvariantCultureIgnoreCase));
        }

        public void Drop(DragDropInfo dragDropInfo)
        {
            // Paths without the .kop extension are filtered out; for example, a.kop, b.txt and
            // C.KOP pass on a.kop and C.KOP.
            if (dragDropInfo.DraggedObject is IList<string> list)
            {
                var kopFiles = list.Where(path => string.Equals(".kop", Path.GetExtension(path), StringComparison.InvariantCultureIgnoreCase)).ToList();

                // Runs the add command on a thread-pool thread, so Drop returns without waiting
                // for it.
                Task.Run(() => AddOptionsCommand.Execute(kopFiles));
            }
        }

        public ActivateProfileCommand ActivateProfileCommand { get; }

        public CreateShortcutCommand CreateShortcutCommand { get; }

        public ICommand AddOptionsCommand { get; }

        public ICommand CloseCommand { get; }

        public ICommand CreateProfileCommand { get; }

        public ICommand DeleteProfileCommand { get; }

        public ICommand DuplicateProfileCommand { get; }

        public IExtensionManager ExtensionManager { get; }

        public IIndexedResourceAccessor Resources { get; }

        /// <summary>
        /// Read from the application settings on every access rather than cached.
        /// </summary>
        public bool HideProfileManagement => AppSettings.Flag("HideProfileManagement");

        public bool IsBusy
        {
            get => isBusy;
            set
            {
                isBusy = value;
                FirePropertyChanged(nameof(IsBusy));
            }
        }

        public string OpenProject { get; }

        public IOptionProfileManager OptionProfileManager { get; }

        public ICommand ShowRebootDialogCommand { get; }

        [SuppressMessage("ReSharper", "MemberCanBePrivate.Global", Justification = "Required to have this property public for databinding")]
        public ICommand RemoveOptionCommand { get; }

        public ICommand RenameCommand { get; }

        public ICommand RenameProfileCommand { get; }

        /// <summary>
        /// Set only by UpdateRestartOperation.
        /// </summary>
        public RestartOperation RequiredRestartOperation
        {
            get => requiredRestartOperation;

            private set
            {
                requiredRestartOperation = value;
                FirePropertyChanged(nameof(RequiredRestartOperation));
            }
        }

        public ICommand RestartCommand { get; }

        public InstalledOptionData SelectedOption
        {
            get => selectedOption;

            // InvalidateRequerySuggested makes WPF re-query CanExecute on its commands, so command
            // buttons can update for the new selection.
            set
            {
                selectedOption = value;
                FirePropertyChanged(nameof(SelectedOption));
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public ProfileData SelectedProfile
        {
            get => selectedProfile;

            set
            {
                // Ends any rename in progress on the profile being left, so it does not stay in
                // rename mode once deselected.
                if (selectedProfile != null)
                {
                    selectedProfile.IsRenaming = false;
                }

                selectedProfile = value;
                FirePropertyChanged(nameof(SelectedProfile));
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public object View { get; set; }

        /// <summary>
        /// Decides whether the manager may go on with an operation that needs the open solution
        /// closed. When there is nothing to ask, it returns true without a dialog. Otherwise it
        /// shows a message box and returns true only after the solution has been closed, saving it
        /// first on Yes if it is dirty.
        /// </summary>
        public bool AskToCanClose(ClosingReason reason)
        {
            string message = null;
            string title = null;
            var buttons = LandaliaMessageBoxButton.OK;

            // A dirty solution gets Yes/No/Cancel (save, discard, abort), and an open but clean
            // one gets Yes/No. ChangeProfileRestart also asks when no solution is open, while any
            // other reason leaves message null.
            switch (reason)
            {
                case ClosingReason.AddRemoveOptions:
                    if (objectStore.Solution.IsDirty)
                    {
                        message = Resources.GetString(this, "OptionOperationCloseSolutionDirty");
                        title = Resources.GetString(this, "SaveSolutionTitle");
                        buttons = LandaliaMessageBoxButton.YesNoCancel;
                    }
                    else if (objectStore.Solution.IsOpen)
                    {
                        message = Resources.GetString(this, "OptionOperationCloseSolutionNotDirty");
                        title = Resources.GetString(this, "CloseSolutionTitle");
                        buttons = LandaliaMessageBoxButton.YesNo;
                    }

                    break;

                case ClosingReason.ChangeProfileNoRestart:
                    if (objectStore.Solution.IsDirty)
                    {
                        message = Resources.GetString(this, "ChangeProfileNoRestartSaveSolution", SelectedProfile.Name);
                        title = Resources.GetString(this, "SaveSolutionTitle");
                        buttons = LandaliaMessageBoxButton.YesNoCancel;
                    }
                    else if (objectStore.Solution.IsOpen)
                    {
                        message = Resources.GetString(this, "ChangeProfileNoRestartCloseSolution", SelectedProfile.Name);
                        title = Resources.GetString(this, "CloseSolutionTitle");
                        buttons = LandaliaMessageBoxButton.YesNo;
                    }

                    break;

                case ClosingReason.ChangeProfileRestart:
                    if (objectStore.Solution.IsDirty)
                    {
                        message = Resources.GetString(this, "ChangeProfileSaveSolution", SelectedProfile.Name);
                        title = Resources.GetString(this, "RestartAndSaveSolutionTitle");
                        buttons = LandaliaMessageBoxButton.YesNoCancel;
                    }
                    else if (objectStore.Solution.IsOpen)
                    {
                        message = Resources.GetString(this, "ChangeProfileCloseSolution", SelectedProfile.Name);
                        title = Resources.GetString(this, "RestartAndCloseSolutionTitle");
                        buttons = LandaliaMessageBoxButton.YesNo;
                    }
                    else
                    {
                        message = Resources.GetString(this, "ChangeProfileRestart", SelectedProfile.Name);
                        title = Resources.GetString(this, "ChangeProfileAndRestartTitle");
                        buttons = LandaliaMessageBoxButton.YesNo;
                    }

                    break;
            }

            if (message == null)
            {
                return true;
            }

            var result = messageBoxLauncher.Show(message, title, LandaliaMessageBoxMessageType.ExclamationMark, buttons);

            // Save and close
            if (result == LandaliaMessageBoxResult.Yes)
            {
                // The save is started and then polled through IsSaving until it finishes, so Close
                // does not run on a solution that is still saving.
                if (objectStore.Solution.IsDirty)
                {
                    objectStore.Solution.Save();

                    // ReSharper disable once EmptyEmbeddedStatement
                    while (objectStore.Solution.IsSaving)
                    {
                        // Wait until saving has finished
                    }
                }

                objectStore.Solution.Close();
                return true;
            }

            // In the Yes/No/Cancel case No means discard changes and close; in the plain Yes/No
            // case No means do not proceed.
            if (result == LandaliaMessageBoxResult.No)
            {
                // Close without saving
                if (buttons == LandaliaMessageBoxButton.YesNoCancel)
                {
                    objectStore.Solution.Close();
                    return true;
                }

                // Cancel, do not restart
                return false;
            }

            // Any other result, such as Cancel, stops the operation.
            return false;
        }

        /// <summary>
        /// Rebuilds the list from the profile manager, replacing all earlier entries, then selects
        /// the active profile. Single throws unless exactly one profile is active, so the manager
        /// must report one and only one.
        /// </summary>
        public void CreateProfiles()
        {
            Profiles.Clear();
            var extendedOptionsProfiles = OptionProfileManager.GetProfiles();

            foreach (var profile in extendedOptionsProfiles)
            {
                var profileData = optionProfileAdapterCreator.ExtendedProfileToProfileData(profile, catalogStore, this);
                Profiles.Add(profileData);
            }

            SelectedProfile = Profiles.Single(profile => profile.IsActive);
        }

        /// <summary>
        /// The priority is Reboot over Restart over None, taken across the options of all profiles,
        /// not just the selected one. For example, one option in RegisteredForUninstall with none
        /// needing a reboot gives Restart. An option with PreparationState.Done but
        /// ApplicationRestartRequired false adds nothing.
        /// </summary>
        public void UpdateRestartOperation()
        {
            var installedOptions = Profiles.SelectMany(profile => profile.InstalledOptions).ToList();
            if (installedOptions.Any(option => option.RebootRequired))
            {
                RequiredRestartOperation = RestartOperation.Reboot;
            }
            else if (installedOptions.Any(option => (option.PreparationState == PreparationState.Done && option.ApplicationRestartRequired) || option.PreparationState == PreparationState.RegisteredForUninstall))
            {
                RequiredRestartOperation = RestartOperation.Restart;
            }
            else
            {
                RequiredRestartOperation = RestartOperation.None;
            }
        }
    }
}
