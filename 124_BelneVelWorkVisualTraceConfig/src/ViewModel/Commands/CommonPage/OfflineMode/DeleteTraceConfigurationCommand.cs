/*
 * Deletes the trace configuration file selected on the common page once the user confirms, then
 * removes it from the list and reloads. CanExecute and Execute both read the selection's
 * ConfigInfo and refuse Landalia and OptionDependent entries. For those entries Execute shows an
 * information box instead of deleting. After a successful delete, the list, the selection and the
 * loaded data are updated in that order. After a failed delete, only an error box is shown and the
 * list stays as it was.
 */
using System;
using System.IO;

using JetBrains.Annotations;

using BelneVel.Common.ApplicationServices.Dialogs;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Util;
using BelneVel.WorkVisual.Trace.Config.Util.Extensions;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;

using Constants = BelneVel.WorkVisual.Trace.Config.Util.Constants;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage.OfflineMode
{
    public class DeleteTraceConfigurationCommand : ParameterlessCommandBase
    {
        private readonly ICommonPageViewModel                      commonPageViewModel;
        private readonly ITraceConfigurationViewModel              traceConfigurationViewModel;
        /// <summary>
        /// Services are resolved once in the constructor from the service provider. The command
        /// keeps no other state besides these and the two view models.
        /// </summary>
        private readonly ITraceConfigurationProvider               traceConfigProvider;
        private readonly ITraceDataLoader                          traceDataLoader;
        private readonly IDialogService                            dialogService;
        
        public DeleteTraceConfigurationCommand([NotNull] ITraceConfigurationViewModel traceConfigurationViewModel,
                                               [NotNull] ICommonPageViewModel commonPageViewModel,
                                               [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
        {
            if (traceConfigurationViewModel == null)
            {
                throw new ArgumentNullException(nameof(traceConfigurationViewModel));
            }

            if (commonPageViewModel == null)
            {
                throw new ArgumentNullException(nameof(commonPageViewModel));
            }

            if (traceConfigurationServiceProvider == null)
            {
                throw new ArgumentNullException(nameof(traceConfigurationServiceProvider));
            }

            this.traceConfigurationViewModel = traceConfigurationViewModel;
            this.commonPageViewModel         = commonPageViewModel;

            traceConfigProvider = traceConfigurationServiceProvider.GetService<ITraceConfigurationProvider>();
            traceDataLoader     = traceConfigurationServiceProvider.GetService<ITraceDataLoader>();
            dialogService = traceConfigurationServiceProvider.GetService<IDialogService>();
        }

        /// <summary>
        /// Needs a loaded configuration and a selection; Landalia templates and option-dependent
        /// setups are never offered for deletion.
        /// </summary>
        public override bool CanExecute()
        {
            // Nothing can be deleted while no configuration data is loaded, even if a file entry
            // is selected.
            if (traceConfigurationViewModel.LoadedConfigurationContainer.TraceConfiguration == null)
            {
                return false;
            }

            TraceConfigurationFileInformation fileInformation = commonPageViewModel.SelectedConfigurationContainer.ConfigInfo;

            if (fileInformation == null)
            {
                return false;
            }

            // Both flags are true for every other type, so the result is false for exactly the two
            // protected types.
            bool showState = fileInformation.TraceConfigurationType != DataContracts.Enums.TraceConfigurationType.Landalia;
            bool showOptionDependentConfigState = fileInformation.TraceConfigurationType != DataContracts.Enums.TraceConfigurationType.OptionDependent;

            return showState && showOptionDependentConfigState;
        }

        public override void Execute()
        {
            // A null ConfigInfo makes Execute a silent no-op, which matches the CanExecute result
            // for the same state.
            TraceConfigurationFileInformation fileInformation = commonPageViewModel.SelectedConfigurationContainer.ConfigInfo;

            if (fileInformation == null)
            {
                return;
            }

            // These checks repeat the CanExecute test with the opposite sense. A caller that
            // invokes Execute without asking CanExecute gets an explanation rather than a
            // deletion.
            bool showState = fileInformation.TraceConfigurationType == DataContracts.Enums.TraceConfigurationType.Landalia;
            bool showOptionDependentConfigState = fileInformation.TraceConfigurationType == DataContracts.Enums.TraceConfigurationType.OptionDependent;

            if (showState || showOptionDependentConfigState)
            {
                // A single enum value cannot match both types, so at most one flag is set and the
                // message choice is unambiguous.
                string message = showState
                                     ? Constants.LandaliaTemplateConfigCannotBeDeletedMessage
                                     : Constants.OptionDependentConfigCannotBeDeletedMessage;
                dialogService.ModalMessageBox(traceConfigurationViewModel.Resources, Constants.CouldNotDeleteConfigurationHeader, MessageBoxSymbol.Information, MessageBoxButtons.Ok, message);
                return;
            }

            // Any result other than Yes cancels the deletion without touching the file or the
            // list.
            MessageBoxButtons result = dialogService.ModalMessageBox(traceConfigurationViewModel.Resources, Constants.TitleRscKey, MessageBoxSymbol.Question, MessageBoxButtons.Yes | MessageBoxButtons.No, Constants.DialogDeleteTraceConfig);

            if (result != MessageBoxButtons.Yes)
            {
                return;
            }

            // The target path is the user configuration directory combined with the entry's stored
            // file name. Delete reports success through its bool result.
            if (traceConfigProvider.Delete(Path.Combine(traceConfigurationViewModel.TraceUserConfigurationDirectory, fileInformation.FileName)))
            {
                // The entry is removed before a new selection is made, so SortedFirstOrDefault
                // cannot pick the deleted file. If the list becomes empty, the selection receives
                // whatever that default yields.
                commonPageViewModel.TraceConfigurations.RemoveEquivalent(fileInformation);

                commonPageViewModel.SetSelectedTraceConfiguration(commonPageViewModel.TraceConfigurations.SortedFirstOrDefault());

                // The reload comes after the selection change so the loaded container matches the
                // newly selected entry.
                traceDataLoader.LoadTraceConfiguration();
            }
            else
            {
                // On failure the list and the selection are left untouched, and the user only sees
                // an error box.
                dialogService.ModalMessageBox(traceConfigurationViewModel.Resources, Constants.TitleRscKey, MessageBoxSymbol.Error, MessageBoxButtons.Ok, Constants.DialogDeleteTraceConfigError, Array.Empty<object>());
            }
        }
    }
}
