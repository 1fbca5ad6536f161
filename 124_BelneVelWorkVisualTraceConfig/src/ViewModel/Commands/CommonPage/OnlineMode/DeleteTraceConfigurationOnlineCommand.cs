/*
 * Deletes the selected trace configuration from a connected device after the user confirms in a
 * Yes/No dialog. CanExecute enables this only in online mode, with a configuration loaded, the
 * selected source available and the device trace state equal to Constants.TraceStateEnd. After a
 * successful delete, the entry is removed from the common page's TraceConfigurations list. The
 * first remaining entry by sort order is then selected and loaded from the same device; if no
 * entry remains, the loaded configuration is reset through the ordered initializers. A delete that
 * returns false or throws shows an error dialog and leaves the list unchanged.
 */
using JetBrains.Annotations;
using BelneVel.Common.ApplicationServices.Dialogs;
using BelneVel.Common.ResourceAccess;
using BelneVel.CoreUtil.Logging;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Util;
using BelneVel.WorkVisual.Trace.Config.Util.Extensions;
using BelneVel.WorkVisual.Trace.Config.ViewModel.ConnectionMode;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;
using System;
using System.Linq;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage.OnlineMode
{
    /// <summary>
    /// Provides a <see cref="ICommand"/> that serves as a handler for clicking the DeleteTraceConfigurationInfoButton button.
    /// </summary>
    public class DeleteTraceConfigurationOnlineCommand : ParameterlessFailSafeCommandBase
    {
        private readonly ICommonPageViewModel commonPageViewModel;
        private readonly IOnlineTraceAccess onlineTraceAccess;
        private readonly ITraceConfigurationViewModel traceConfigViewModel;
        private readonly ITraceDataLoader traceDataLoader;
        private readonly IDialogService dialogService;

        /// <summary>
        /// Initializers sorted by ExecutionOrder, used only when the last configuration is deleted.
        /// OrderBy is deferred, so the sort runs each time the sequence is enumerated, not in the
        /// constructor.
        /// </summary>
        private readonly IOrderedEnumerable<ITraceConfigurationViewModelInitializer> traceConfigurationViewModelInitializers;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteTraceConfigurationOnlineCommand"/> class.
        /// </summary>
        /// <param name="traceConfigViewModel">
        /// The <see cref="ITraceConfigurationViewModel"/> instance.
        /// </param>
        /// <param name="commonPageViewModel">
        /// The <see cref="ICommonPageViewModel"/> instance.
        /// </param>
        /// <param name="serviceProvider">
        /// The <see cref="ITraceConfigurationServiceProvider"/> that provides needed services.
        /// </param>
        public DeleteTraceConfigurationOnlineCommand([NotNull] ITraceConfigurationViewModel traceConfigViewModel, [NotNull] ICommonPageViewModel commonPageViewModel, [NotNull] ITraceConfigurationServiceProvider serviceProvider)
        {
            if (traceConfigViewModel == null)
            {
                throw new ArgumentNullException("traceConfigViewModel");
            }

            if (commonPageViewModel == null)
            {
                throw new ArgumentNullException("commonPageViewModel");
            }

            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }

            this.traceConfigViewModel = traceConfigViewModel;
            this.commonPageViewModel = commonPageViewModel;

            // These services are resolved once here and reused for every execution of the command.
            onlineTraceAccess = serviceProvider.GetService<IOnlineTraceAccess>();
            traceDataLoader = serviceProvider.GetService<ITraceDataLoader>();
            dialogService = serviceProvider.GetService<IDialogService>();

            this.traceConfigurationViewModelInitializers = serviceProvider.GetServices<ITraceConfigurationViewModelInitializer>().OrderBy(x => x.ExecutionOrder);
        }

        /// <summary>
        /// Analog to <see cref="FailSafeCanExecute"/> and used to modify the "normal" behavior of CanExecute.
        /// </summary>
        /// <remarks>In case of an exception fail-safe CanExecute is used instead.</remarks>
        /// <seealso cref="FailSafeCanExecute"/>
        public override bool CanExecute()
        {
            // The command stays disabled while nothing is loaded in the editor, even if an entry
            // is selected in the list.
            if (traceConfigViewModel.LoadedConfigurationContainer.TraceConfiguration == null)
            {
                return false;
            }

            // Any connection mode other than OnlineModeViewModel makes the cast yield null, which
            // disables deletion.
            var viewModel = commonPageViewModel.CurrentConnectionModeViewModel as OnlineModeViewModel;

            if (viewModel == null)
            {
                return false;
            }

            var selectedConfigurationContainer = commonPageViewModel.SelectedConfigurationContainer;
            // Deletion needs a selected entry, a reachable source and the trace state at
            // TraceStateEnd, so a configuration cannot be deleted while the device trace is in any
            // other state.
            return selectedConfigurationContainer.ConfigInfo != null &&
                   selectedConfigurationContainer.Source != null &&
                   selectedConfigurationContainer.Source.IsCurrentlyAvailable &&
                   viewModel.KrcTraceState == Constants.TraceStateEnd;
        }

        /// <summary>
        /// The execution in fail safe context.
        /// </summary>
        public override void FailSafeExecute()
        {
            // Source and ConfigInfo are captured before anything changes the selection. The reload
            // at the end uses this captured source, so it targets the same device the entry was
            // deleted from.
            var selectedConfigurationContainer = commonPageViewModel.SelectedConfigurationContainer;
            var source = selectedConfigurationContainer.Source;
            var selectedTraceConfig = selectedConfigurationContainer.ConfigInfo;

            if (selectedTraceConfig == null)
            {
                return;
            }

            // The source display name is passed as the message argument. Any result other than Yes
            // ends the command with nothing deleted.
            var result = this.dialogService.ModalMessageBox(this.traceConfigViewModel.Resources, Constants.TitleRscKey, MessageBoxSymbol.Question, MessageBoxButtons.YesNo, Constants.DialogDeleteRemoteTraceConfig, source.DisplayName);

            if (result != MessageBoxButtons.Yes)
            {
                return;
            }

            try
            {
                // The device is addressed by its base address, and the configuration is identified
                // by its display name. The reload below uses FileName instead.
                if (!onlineTraceAccess.DeleteConfiguration(source.DeviceInfo.BaseAddress, selectedTraceConfig.DisplayName, source.DisplayName))
                {
                    // A false return is logged as a warning and reported to the user, and the
                    // local list is left untouched.
                    MessageLogger.WriteWarning("General", Constants.DeleteTraceConfigFailed, null, source.DisplayName, selectedTraceConfig.DisplayName);

                    ShowDeletionFailedMessageBox(source.DisplayName);
                    return;
                }
            }
            catch (Exception)
            {
                // Exceptions from the delete call stop here and do not reach HandleError, so the
                // source keeps its availability flag. The user sees the same error dialog as for a
                // false return.
                ShowDeletionFailedMessageBox(source.DisplayName);
                return;
            }

            MessageLogger.WriteInfo("General", Constants.DeleteTraceConfigSuccessful, null, selectedTraceConfig.DisplayName);

            // The entry is removed locally only after the device reported success, so the list
            // matches what the device holds.
            commonPageViewModel.TraceConfigurations.RemoveEquivalent(selectedTraceConfig);

            // This picks the replacement selection. A null result, handled below, means there is
            // nothing left to select.
            var configInfo = commonPageViewModel.TraceConfigurations.SortedFirstOrDefault();

            if (configInfo == null)
            {
                // With no configuration left, the loaded configuration is reset using the
                // initializers in ExecutionOrder.
                TraceConfigurationCommandHelper.ResetLoadedConfiguration(this.traceConfigViewModel, this.traceConfigurationViewModelInitializers);
                return;
            }
            
            commonPageViewModel.SetSelectedTraceConfiguration(configInfo);

            // ConfigInfo is read again from the container after selecting, so the file loaded is
            // the one SetSelectedTraceConfiguration actually stored.
            selectedTraceConfig = commonPageViewModel.SelectedConfigurationContainer.ConfigInfo;

            traceDataLoader.LoadTraceConfigurationOnline(source.DeviceInfo.BaseAddress, selectedTraceConfig.FileName, source.DisplayName);

        }

        /// <summary>
        /// A customized "catch {}" - handler.
        /// </summary>
        /// <param name="ex">
        /// The exception that caused the handler to "jump in".
        /// </param>
        public override void HandleError(Exception ex)
        {
            // The source is marked unavailable, which makes CanExecute of this command return
            // false from then on.
            commonPageViewModel.SelectedConfigurationContainer.Source.IsCurrentlyAvailable = false;
        }

        /// <summary>
        /// This shows an error dialog with a single Ok button, naming the device; its result is
        /// ignored.
        /// </summary>
        private void ShowDeletionFailedMessageBox(string remoteMachineDisplayName)
        {
            this.dialogService.ModalMessageBox(this.traceConfigViewModel.Resources, Constants.TitleRscKey, MessageBoxSymbol.Error, MessageBoxButtons.Ok, Constants.DialogDeleteRemoteTraceConfigError, remoteMachineDisplayName);
        }
        
    }
}
