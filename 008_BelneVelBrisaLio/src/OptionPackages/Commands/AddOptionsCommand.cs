/*
 * Installs option package files into the selected, active profile. Execute takes the passed file
 * list, or asks through an open-file dialog when none was passed. It then asks the profile manager
 * whether the solution may close, and hands the files to a newly built MultiFileInstallerViewModel
 * shown in a modal dialog. IsBusy is set for that time, which disables every command that checks
 * it. Afterwards the profile's option list is replaced by the installer's result and the restart
 * state is recomputed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.Common.OptionPackage;
using BelneVel.Common.WorkVisual;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess;
using BelneVel.DeploymentPackage.OptionPackage.Dependencies;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
using BelneVel.BrisaLio.OptionPackages.Logic;
using BelneVel.BrisaLio.OptionPackages.ViewModels;
using BelneVel.BrisaLio.OptionPackages.Views;

namespace BelneVel.BrisaLio.OptionPackages.Commands
{
    /// <summary>
    /// Installs option packages (.kop) into the active profile: the files dropped on the profile
    /// manager, or else the ones the user picks. The open solution is closed first (the user is
    /// asked), then the installer dialog shows the progress; afterwards the restart state is
    /// updated.
    /// </summary>
    public class AddOptionsCommand : TypedCommandBase<IEnumerable<string>>
    {
        /// <summary>
        /// These collaborators are only passed on to the installer view model; this command does
        /// not call them itself.
        /// </summary>
        private readonly IOptionCatalogStore catalogStore;
        private readonly IDialogManager dialogManager;
        private readonly IExtensionManager extensionManager;
        private readonly IOptionAndOptionDependenciesRemover optionAndOptionDependenciesRemover;
        private readonly IOptionProfileAdapterCreator optionProfileAdapterCreator;
        private readonly IOptionProfileManager optionProfileManager;
        private readonly IProfileManagerViewModel profileManagerViewModel;
        private readonly IServiceProvider serviceProvider;

        public AddOptionsCommand(
            IProfileManagerViewModel profileManagerViewModel,
            IDialogManager dialogManager,
            IOptionCatalogStore catalogStore,
            IServiceProvider serviceProvider,
            IExtensionManager extensionManager,
            IOptionProfileManager optionProfileManager,
            IOptionAndOptionDependenciesRemover optionAndOptionDependenciesRemover,
            IOptionProfileAdapterCreator optionProfileAdapterCreator)
        {
            this.profileManagerViewModel = profileManagerViewModel;
            this.dialogManager = dialogManager;
            this.catalogStore = catalogStore;
            this.serviceProvider = serviceProvider;
            this.extensionManager = extensionManager;
            this.optionProfileManager = optionProfileManager;
            this.optionAndOptionDependenciesRemover = optionAndOptionDependenciesRemover;
            this.optionProfileAdapterCreator = optionProfileAdapterCreator;
        }

        /// <summary>
        /// Options go into the active profile only, and not while another operation runs.
        /// </summary>
        public override bool CanExecute(IEnumerable<string> parameter)
        {
            // The null-conditional with == true makes a missing selection count as not active.
            return !this.profileManagerViewModel.IsBusy && this.profileManagerViewModel.SelectedProfile?.IsActive == true;
        }

        public override void Execute(IEnumerable<string> parameter)
        {
            // A null parameter means nothing was dropped, so the user picks the files. An empty
            // list that is passed in stays empty and ends the command below without any dialog.
            var files = parameter?.ToList() ?? this.AskForFiles();
            // AskToCanClose is evaluated only when there are files, so cancelling the file dialog
            // never brings up the closing question. A refusal ends the command before anything
            // changes.
            if (files.Count == 0 || !this.profileManagerViewModel.AskToCanClose(ClosingReason.AddRemoveOptions))
            {
                return;
            }

            // The profile is captured once, so the same profile object receives the result even if
            // the selection changes while the dialog is open.
            var profile = this.profileManagerViewModel.SelectedProfile;
            // A new installer is built for each run, so no progress or state carries over from an
            // earlier install.
            var installer = new MultiFileInstallerViewModel(
                new ConsistencyChecker(),
                OptionPackageAccess.Instance,
                new KopFileInfoBuilder(),
                new ExtensionManagerDependencyChecker(this.catalogStore),
                new KopFileInstallerFactory(this.serviceProvider),
                this.catalogStore,
                new DependencyChecker(),
                this.extensionManager,
                this.optionProfileManager,
                this.optionAndOptionDependenciesRemover,
                this.optionProfileAdapterCreator);

            // The finally block clears IsBusy even when AddOptions or the dialog throws, so the
            // profile commands do not stay disabled.
            this.profileManagerViewModel.IsBusy = true;
            try
            {
                // AddOptions receives the files and the profile's current options. Its returned
                // list is applied to the profile only after the dialog has closed.
                var options = installer.AddOptions(files, profile.InstalledOptions);
                this.dialogManager.ShowDialog(new MultiFileInstallerView { DataContext = installer }, profile.Name);
                // The collection is cleared and refilled rather than replaced, so views bound to
                // it see the change. An exception before this point leaves the list as it was.
                profile.InstalledOptions.Clear();
                foreach (var option in options)
                {
                    profile.InstalledOptions.Add(option);
                }
            }
            finally
            {
                this.profileManagerViewModel.IsBusy = false;
            }

            // This sits outside the try, so it runs only when the install did not throw, and after
            // IsBusy is false again.
            this.profileManagerViewModel.UpdateRestartOperation();
        }

        /// <summary>
        /// Shows a multi-select dialog filtered to the package extension. A false or null dialog
        /// result gives an empty list, which makes Execute return.
        /// </summary>
        private List<string> AskForFiles()
        {
            var dialog = new OpenFileDialog
            {
                Filter = "Option packages (*" + OptionPackageAccess.KopExtension + ")|*" + OptionPackageAccess.KopExtension,
                Multiselect = true
            };

            return this.dialogManager.ShowDialog(dialog) == true ? dialog.FileNames.ToList() : new List<string>();
        }
    }
}
