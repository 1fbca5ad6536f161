/*
 * Command that starts the trace configuration import/export wizard. Execute looks up a wizard
 * provider from the view model's site. When the configuration has unsaved changes, it first shows
 * a save dialog whose Save, Discard or Cancel result decides whether to save, reload or stop. The
 * wizard then runs through the application's SynchronizeInvoke, and an OK result reloads the
 * configuration file list. CanExecute allows this only for a selected container whose source is
 * not online. The dialog launcher, saver and loader are resolved once in the constructor and
 * reused on every execution.
 */
using System;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Util.Extensions;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ConfigSaverDialog;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage
{
    /// <summary>
    /// Will launch the wizard to import or export a trace configuration.
    /// </summary>
    public class ImportExportCommand : ParameterlessCommandBase
    {
        private readonly ITraceConfigurationViewModel traceConfigurationViewModel;
        private readonly ICommonPageViewModel commonPageViewModel;
        private readonly ITraceConfigurationServiceProvider traceConfigurationServiceProvider;
        private readonly IConfigSaveDialogLauncher configSaveDialogLauncher;
        private readonly ITraceConfigurationSaver traceConfigurationSaver;
        private readonly ITraceDataLoader traceDataLoader;

        public ImportExportCommand([NotNull] ITraceConfigurationViewModel traceConfigurationViewModel, [NotNull] ICommonPageViewModel commonPageViewModel, ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
        {
            if (traceConfigurationViewModel == null)
            {
                throw new ArgumentNullException(nameof(traceConfigurationViewModel));
            }

            if (commonPageViewModel == null)
            {
                throw new ArgumentNullException(nameof(commonPageViewModel));
            }

            this.traceConfigurationViewModel = traceConfigurationViewModel;
            this.commonPageViewModel = commonPageViewModel;
            this.traceConfigurationServiceProvider = traceConfigurationServiceProvider;

            this.configSaveDialogLauncher = traceConfigurationServiceProvider.GetService<IConfigSaveDialogLauncher>();
            this.traceConfigurationSaver = traceConfigurationServiceProvider.GetService<ITraceConfigurationSaver>();
            this.traceDataLoader = traceConfigurationServiceProvider.GetService<ITraceDataLoader>();
        }

        /// <summary>
        /// Method to query the state of the command, to know whether it is executable.
        /// </summary>
        /// <returns>True if the command is executable, else false.</returns>
        public override bool CanExecute()
        {
            // True only when a container is selected and its source is offline; it is false for
            // any online source, including the controller currently connected.
            return this.commonPageViewModel.SelectedConfigurationContainer != null && !this.commonPageViewModel.SelectedConfigurationContainer.Source.IsOnlineSource;
        }

        /// <summary>
        /// Executes an import or export of a trace configuration.
        /// </summary>
        public override void Execute()
        {
            // Returns silently when the site offers no IWizardProvider, before any save prompt is
            // shown.
            if (!(this.traceConfigurationViewModel.Site.GetService(typeof(IWizardProvider)) is IWizardProvider wizard))
            {
                return;
            }

            // Unsaved changes must be dealt with before the wizard runs, so the user is asked
            // first.
            if (this.traceConfigurationViewModel.ConfigChanged)
            {
                // The dialog shows a Discard choice, selects the saved configuration afterwards,
                // and starts with overwrite checked.
                var currentProperties = new SaveDialogSettings { IsDiscardVisible = true, SelectConfigurationAfterSaving = true, IsOverwriteCheckedInitially = true };
                // The dialog gets the display names of the user-specific configurations, the
                // service provider and the currently loaded container.
                var saveConfigVm = new ConfigSaveDialogViewModel(this.commonPageViewModel.TraceConfigurations.SelectDisplayNamesOfUserSpecificConfigurations(), this.traceConfigurationServiceProvider, this.traceConfigurationViewModel.LoadedConfigurationContainer, currentProperties);

                switch (this.configSaveDialogLauncher.ShowDialog(saveConfigVm))
                {
                    // Saves under the file name chosen in the dialog, then selects the loaded
                    // container's configuration info on the page so the selection follows the
                    // saved file.
                    case DialogResult.Save:
                        // Perform saving
                        this.traceConfigurationSaver.SaveAs(this.traceConfigurationViewModel, saveConfigVm.FileName);
                        this.commonPageViewModel.SetSelectedTraceConfiguration(this.traceConfigurationViewModel.LoadedConfigurationContainer.ConfigInfo);
                        break;
                    // Cancel leaves the method before the wizard opens, so nothing is imported or
                    // exported.
                    case DialogResult.Cancel:
                        // Cancel operation
                        return;
                    // Discard throws away the edits by reloading the trace configuration through
                    // the data loader, then falls through to the wizard.
                    case DialogResult.Discard:
                        // Reload trace config from controller and continue
                        this.traceDataLoader.LoadTraceConfiguration();
                        break;
                    default:
                        // Any other dialog result is rejected, so the wizard never opens after an
                        // unknown result.
                        throw new InvalidOperationException("Invalid DialogResult value.");
                }
            }

            // Open import/export wizard
            Func<string, System.Windows.Forms.DialogResult> showWizard = x => wizard.ShowWizard("BelneVel.WorkVisual.Trace.Config.ImportExport.TraceConfigImportExportWizardsComponent", "TraceConfigImportExport", x);
            // The wizard is shown through TheApplication.SynchronizeInvoke with an empty string as
            // its argument. The returned object is cast to the Windows Forms DialogResult, which
            // is a different type from the DialogResult enum switched on above.
            var result = (System.Windows.Forms.DialogResult)TheApplication.SynchronizeInvoke.Invoke(showWizard, new object[] { string.Empty });

            // Only OK triggers the file info reload; any other wizard result leaves the display as
            // it was.
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                // Refresh display
                this.commonPageViewModel.CurrentConnectionModeViewModel.LoadTraceConfigurationFileInfoDataCommand.Execute(null);
            }
        }
    }
}
