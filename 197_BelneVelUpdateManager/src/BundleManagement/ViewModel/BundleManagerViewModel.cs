/*
 * Backs the bundle editor: its commands add the packages selected in the package browser to the
 * bundle as instructions, create, reorder, remove and clear instructions, and open the bundle
 * settings dialog. Every edit, and every change reported by the bundle view model, its custom
 * attributes or the settings' display name, goes through SetDirtyFlag, which sets IsModified.
 * IsModified raises IsModifiedChanged only when its value actually flips. Save is the only place
 * the flag is cleared. It first strips empty attributes, then persists, and it reports each
 * failure in a message box instead of letting it propagate.
 */
namespace BelneVel.UpdateManager.BundleManagement.ViewModel
{
    using System;
    using System.Collections.Specialized;
    using System.IO;
    using System.Linq;
    using System.Windows.Input;
    using JetBrains.Annotations;
    using BelneVel.AFApplicationCore.Contracts;
    using BelneVel.Controls.MessageBox;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.CoreUtil.Windows;
    using BelneVel.UpdateManager.BundleManagement.Model;
    using BelneVel.UpdateManager.BundleManagement.View;
    using BelneVel.UpdateManager.Utils;
    using BelneVel.Update.Core;
    using BelneVel.Update.UiBase;
    using IDispatcher = BelneVel.Update.UiBase.IDispatcher;

    [UsedImplicitly]
    public class BundleManagerViewModel : NotifyPropertyChanged
    {
        private readonly INameGenerator bundleNameGenerator;
        private readonly IBundleNameValidator bundleNameValidator;
        private readonly IBundlePersistence bundlePersistence;
        private readonly ILandaliaMessageBoxLauncher messageBox;
        private readonly ITheApplication theApplication;
        private readonly IDispatcher uiDispatcher;

        private ICommand addInstructionsCommand;
        private ICommand clearInstructionsCommand;
        private ICommand createInstructionCommand;
        private bool isModified;
        private ICommand moveDownCommand;
        private ICommand moveUpCommand;
        private ICommand openBundleSettingsCommand;
        private ICommand removeInstructionsCommand;

        [SonarSuppression("S1309", "S107")]
        public BundleManagerViewModel(IPackageProviderContainer packageProviderContainer,
            [NotNull] IOptionsOpener optionsPageOpener, [NotNull] IDispatcher uiThreadDispatcher,
            [NotNull] IBundlePersistence bundlePersistence, [NotNull] ILandaliaMessageBoxLauncher messageBox,
            [NotNull] INameGeneratorContainer nameGeneratorContainer, [NotNull] IBundleSettings bundleSettings,
            [NotNull] IBundleNameValidator bundleNameValidator, [NotNull] ITheApplication theApplication)
        {
            // This container is checked by hand rather than with the ?? pattern because it is
            // never stored; it is only used once below to look up the bundle name generator.
            if (nameGeneratorContainer == null)
            {
                throw new ArgumentNullException(nameof(nameGeneratorContainer));
            }

            this.bundlePersistence = bundlePersistence ?? throw new ArgumentNullException(nameof(bundlePersistence));
            this.messageBox = messageBox ?? throw new ArgumentNullException(nameof(messageBox));
            this.Settings = bundleSettings ?? throw new ArgumentNullException(nameof(bundleSettings));
            this.bundleNameValidator =
                bundleNameValidator ?? throw new ArgumentNullException(nameof(bundleNameValidator));
            this.theApplication = theApplication ?? throw new ArgumentNullException(nameof(theApplication));

            // Renaming the bundle through the shared settings object marks the editor as modified.
            bundleSettings.DisplayNameChanged += this.DisplayNameChanged;

            // The Boolean result is not checked; the generator obtained here is only handed on to
            // the settings dialog's view model.
            nameGeneratorContainer.TryGetNameGenerator("Bundle", out this.bundleNameGenerator);

            this.uiDispatcher = uiThreadDispatcher;

            this.PackageBrowserViewModel = new PackageBrowserViewModel(packageProviderContainer, uiThreadDispatcher,
                optionsPageOpener);

            this.BundleViewModel = new BundleViewModel(bundleSettings);
            // A modification reported by the bundle view model only ever sets this flag to true;
            // the bundle view model becoming unmodified does not clear it here.
            this.BundleViewModel.IsModifiedChanged += this.OnIsModifiedChanged;
            this.BundleViewModel.CustomAttributes.CollectionChanged += this.OnCustomAttributesCollectionChanged;
            this.BundleViewModel.CustomAttributes.PropertyChanged += this.OnCustomAttributesPropertyChanged;
        }

        [UsedImplicitly]
        public event EventHandler CloseRequest;

        public event EventHandler IsModifiedChanged;

        /// <summary>
        /// Each command is built on first access and cached in its field. Its CanExecute predicate
        /// is evaluated on demand, so this one is enabled only while at least one available package
        /// is selected in the browser.
        /// </summary>
        public ICommand AddInstructionsCommand => this.addInstructionsCommand
            ?? (this.addInstructionsCommand = new RelayCommand(
                _ => this.AddInstructions(),
                _ => this.PackageBrowserViewModel.SelectedAvailablePackages.Count > 0));

        public BundleViewModel BundleViewModel { get; }

        public ICommand ClearInstructionsCommand => this.clearInstructionsCommand
            ?? (this.clearInstructionsCommand = new RelayCommand(
                _ => this.Clear(),
                _ => this.BundleViewModel.InstructionViewModels.Count > 0));

        /// <summary>
        /// Unlike the other instruction commands, this one has no CanExecute predicate and is
        /// always enabled.
        /// </summary>
        public ICommand CreateInstructionCommand => this.createInstructionCommand
            ?? (this.createInstructionCommand = new RelayCommand(
                _ => this.CreateInstruction()));

        public bool IsModified
        {
            get
            {
                return this.isModified;
            }

            // The equality guard means repeated SetDirtyFlag calls during a series of edits raise
            // IsModifiedChanged once, on the false-to-true transition, and again only when Save
            // resets it.
            set
            {
                if (this.isModified == value)
                {
                    return;
                }

                this.isModified = value;
                this.IsModifiedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public ICommand MoveDownCommand => this.moveDownCommand
            ?? (this.moveDownCommand = new RelayCommand(
                _ => this.MoveInstructionsDown(),
                _ => this.BundleViewModel.SelectedInstructionViewModels.Count > 0));

        public ICommand MoveUpCommand => this.moveUpCommand
            ?? (this.moveUpCommand = new RelayCommand(
                _ => this.MoveInstructionsUp(),
                _ => this.BundleViewModel.SelectedInstructionViewModels.Count > 0));

        [UsedImplicitly]
        public ICommand OpenBundleSettingsCommand => this.openBundleSettingsCommand
            ?? (this.openBundleSettingsCommand = new RelayCommand(_ => this.OpenBundleSettings()));

        public PackageBrowserViewModel PackageBrowserViewModel { get; }

        public ICommand RemoveInstructionsCommand => this.removeInstructionsCommand
            ?? (this.removeInstructionsCommand = new RelayCommand(
                _ => this.RemoveInstructions(),
                _ => this.BundleViewModel.SelectedInstructionViewModels.Count > 0));

        public IBundleSettings Settings { get; }

        /// <summary>
        /// IsModified is cleared only after persistence returns normally, so any exception below
        /// leaves the bundle marked as modified. It is cleared last because removing empty
        /// attributes may itself raise collection notifications that set the flag again.
        /// </summary>
        public void Save()
        {
            try
            {
                this.uiDispatcher.Invoke(new Action(() => this.BundleViewModel.RemoveEmptyAttributes()));
                this.bundlePersistence.Save(this.BundleViewModel, this.Settings);
                this.IsModified = false;
            }
            catch (DuplicatedAttributeException e)
            {
                // Select(x => x) passes the duplicates through unchanged, and Aggregate seeds with
                // the explanatory text, appending each duplicate on its own line. For duplicates
                // "A" and "B" the result is the content text, a newline, "A", a newline, then "B".
                // With no duplicates it is just the content text.
                string duplicatesString = e.Duplicates.Select(x => x)
                    .Aggregate(BundleManagerResources.DuplicatedAttributes_Content,
                        (sum, next) => sum + Environment.NewLine + next);

                this.messageBox.Show(
                    duplicatesString,
                    BundleManagerResources.DuplicatedAttributes_Header,
                    LandaliaMessageBoxMessageType.Information);
            }
            catch (InvalidOperationException e) when (e.Message.Contains("non-option package uninstall"))
            {
                string errorMessage = BundleManagerResources.SaveBundleDialog_ErrorWhileSavingBundle
                    + " (" + e.Message.Split(':').Last() + ")";

                this.messageBox.Show(errorMessage, LandaliaMessageBoxMessageType.Information);
            }
            catch (FileNotFoundException updateFileMissing)
            {
                // The exception message is shown in quotes on a new line beneath the explanatory
                // text.
                this.messageBox.Show(
                    BundleManagerResources.Save_Packages_From_Job_Error_Message + Environment.NewLine
                    + "'" + updateFileMissing.Message + "'",
                    LandaliaMessageBoxMessageType.Information);
            }
            catch (Exception e)
            {
                // The catch-all logs two entries, one with the bundle name and directory and one
                // with the exception itself, then shows the name and message to the user. Nothing
                // is rethrown.
                DebugLogger.WriteError(
                    "BundleManager",
                    BundleManagerResources.OpenBundleDialog_ErrorWhileSavingBundle
                    + " - " + this.Settings.DisplayName
                    + " ( in " + this.bundlePersistence.BundleDirectoryPath + " ) ",
                    123);
                DebugLogger.WriteError("BundleManager", e);

                this.messageBox.Show(
                    BundleManagerResources.OpenBundleDialog_ErrorWhileSavingBundle
                    + " - " + this.Settings.DisplayName
                    + Environment.NewLine + e.Message,
                    LandaliaMessageBoxMessageType.Information);
            }
        }

        /// <summary>
        /// Loading a bundle delegates entirely to the bundle view model and does not touch the
        /// dirty flag here.
        /// </summary>
        public void Show(IUpdateInstructionSet updateInstructionSet)
        {
            this.BundleViewModel.Show(updateInstructionSet);
        }

        private void AddInstructions()
        {
            // Packages are added in the order the selection enumerates them, and one dirty flag
            // follows the whole batch.
            foreach (PackageViewModel packageViewModel in this.PackageBrowserViewModel.SelectedAvailablePackages)
            {
                this.BundleViewModel.AddInstruction(packageViewModel);
            }

            this.SetDirtyFlag();
        }

        private void Clear()
        {
            this.BundleViewModel.ClearInstructions();
            this.SetDirtyFlag();
        }

        private void CreateInstruction()
        {
            this.BundleViewModel.AddInstruction();
            this.SetDirtyFlag();
        }

        /// <summary>
        /// This and the handlers below ignore their arguments, so any notification at all counts as
        /// a modification.
        /// </summary>
        [SonarSuppression("S1309", "S1172")]
        private void DisplayNameChanged(object sender, NameEventArgs e)
        {
            this.SetDirtyFlag();
        }

        private void MoveInstructionsDown()
        {
            this.BundleViewModel.MoveSelectedInstructionsDown();
            this.SetDirtyFlag();
        }

        private void MoveInstructionsUp()
        {
            this.BundleViewModel.MoveSelectedInstructionsUp();
            this.SetDirtyFlag();
        }

        [SonarSuppression("S1309", "S1172")]
        private void OnCustomAttributesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.SetDirtyFlag();
        }

        [SonarSuppression("S1309", "S1172")]
        private void OnCustomAttributesPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.SetDirtyFlag();
        }

        private void OnIsModifiedChanged(object sender, EventArgs e)
        {
            this.SetDirtyFlag();
        }

        private void OpenBundleSettings()
        {
            // The dialog receives the same Settings instance this view model holds. A display-name
            // change made through it therefore reaches DisplayNameChanged and marks the bundle as
            // modified.
            var viewModel = new OpenBundleDialogViewModel(
                this.bundlePersistence,
                this.bundleNameGenerator,
                this.Settings,
                this.bundleNameValidator);

            var view = new OpenBundleDialog(viewModel);

            this.theApplication.ShowDialog(view);
        }

        private void RemoveInstructions()
        {
            this.BundleViewModel.RemoveSelectedInstructions();
            this.SetDirtyFlag();
        }

        /// <summary>
        /// This only ever sets the flag. Clearing it is left to Save.
        /// </summary>
        private void SetDirtyFlag()
        {
            this.IsModified = true;
        }
    }
}
