/*
 * Opens the reboot countdown dialog when the view model's required restart operation is a full
 * reboot. It gathers the installed options of every profile, not only the selected one. Those
 * options, the extension manager and the wait time go to RebootDialogViewModel. The view model
 * gets its view before the modal dialog opens.
 */
using System.Linq;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.Common.WorkVisual;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.BrisaLio.OptionPackages.Resources;
using BelneVel.BrisaLio.OptionPackages.ViewModels;
using BelneVel.BrisaLio.OptionPackages.Views;

namespace BelneVel.BrisaLio.OptionPackages.Commands
{
    /// <summary>
    /// Shows the reboot countdown when installed options need a reboot of the computer; the
    /// catalogs of all options are released before the reboot.
    /// </summary>
    public class ShowRebootDialogCommand : ParameterlessCommandBase
    {
        /// <summary>
        /// Seconds of the countdown before the computer is restarted.
        /// </summary>
        public const int WaitSecondsBeforeReboot = 10;

        private readonly IDialogManager dialogManager;
        private readonly IExtensionManager extensionManager;
        private readonly ProfileManagerViewModel profileManagerViewModel;

        public ShowRebootDialogCommand(ProfileManagerViewModel profileManagerViewModel, IDialogManager dialogManager, IExtensionManager extensionManager)
        {
            this.profileManagerViewModel = profileManagerViewModel;
            this.dialogManager = dialogManager;
            this.extensionManager = extensionManager;
        }

        public override bool CanExecute()
        {
            // Only RestartOperation.Reboot enables the command, and only while no other operation
            // is busy.
            return !this.profileManagerViewModel.IsBusy && this.profileManagerViewModel.RequiredRestartOperation == RestartOperation.Reboot;
        }

        public override void Execute()
        {
            // SelectMany flattens the option lists of all profiles, and ToList takes a fixed
            // snapshot for the dialog. An option listed in two profiles appears twice.
            var options = this.profileManagerViewModel.Profiles.SelectMany(profile => profile.InstalledOptions).ToList();
            var viewModel = new RebootDialogViewModel(this.profileManagerViewModel.ServiceProvider, this.extensionManager, options, WaitSecondsBeforeReboot);
            var view = new RebootDialog { DataContext = viewModel };
            // The back reference is set before ShowDialog, which blocks until the dialog closes.
            viewModel.View = view;
            this.dialogManager.ShowDialog(view, ExtensionManagerResources.rebootNeededText);
        }
    }
}
