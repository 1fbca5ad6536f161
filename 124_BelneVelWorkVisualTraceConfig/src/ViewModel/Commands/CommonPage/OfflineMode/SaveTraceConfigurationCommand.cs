/*
 * Saves the currently loaded trace configuration. Ordinary files are saved in place, while
 * Landalia and OptionDependent types go through a Save As dialog. CanExecute requires a loaded
 * container with both file information and configuration data, and Execute branches on the same
 * type test. An in-place save passes the file name, the configuration and the container's Source
 * to the saver. If the saved version then differs from the version selected on the common page,
 * the page's apply-version command is run.
 */
using System;

using JetBrains.Annotations;

using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ConfigSaverDialog;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage.OfflineMode
{
    public class SaveTraceConfigurationCommand : ParameterlessCommandBase
    {
        /// <summary>
        /// The provider itself is kept because the save dialog helper takes it as an argument. The
        /// saver and the dialog launcher are resolved from it once.
        /// </summary>
        private readonly ITraceConfigurationServiceProvider traceConfigurationServiceProvider;
        private readonly ITraceConfigurationViewModel traceConfigurationViewModel;
        private readonly IConfigSaveDialogLauncher   configSaveDialogLauncher;
        private readonly ITraceConfigurationSaver    traceConfigurationSaver;


        public SaveTraceConfigurationCommand([NotNull] ITraceConfigurationViewModel traceConfigurationViewModel,
                                             [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
        {
            if (traceConfigurationViewModel == null)
            {
                throw new ArgumentNullException(nameof(traceConfigurationViewModel));
            }

            if (traceConfigurationServiceProvider == null)
            {
                throw new ArgumentNullException(nameof(traceConfigurationServiceProvider));
            }

            this.traceConfigurationServiceProvider = traceConfigurationServiceProvider;
            this.traceConfigurationViewModel = traceConfigurationViewModel;

            traceConfigurationSaver   = traceConfigurationServiceProvider.GetService<ITraceConfigurationSaver>();
            configSaveDialogLauncher  = traceConfigurationServiceProvider.GetService<IConfigSaveDialogLauncher>();
        }

        /// <summary>
        /// Enabled for unsaved changes, and always for Landalia or option-dependent setups since
        /// saving those means Save As.
        /// </summary>
        public override bool CanExecute()
        {
            // The null-conditional handles a missing container. Execute reads the same members
            // without these checks and depends on this method having returned true.
            ConfigurationContainer loadedContainer = traceConfigurationViewModel.LoadedConfigurationContainer;

            if (loadedContainer?.ConfigInfo == null || loadedContainer.TraceConfiguration == null)
            {
                return false;
            }

            // canCancel is true only for Landalia. Together with the option-dependent flag, it
            // keeps the command enabled even when ConfigChanged is false.
            bool canCancel = loadedContainer.ConfigInfo.TraceConfigurationType == TraceConfigurationType.Landalia;
            bool showOptionDependentConfigState = loadedContainer.ConfigInfo.TraceConfigurationType == TraceConfigurationType.OptionDependent;

            return traceConfigurationViewModel.ConfigChanged || canCancel || showOptionDependentConfigState;
        }

        public override void Execute()
        {
            ICommonPageViewModel commonPageViewModel = traceConfigurationViewModel.CommonPageVM;
            ConfigurationContainer loadedContainer   = traceConfigurationViewModel.LoadedConfigurationContainer;

            // This is the same type test as CanExecute. For these two types the loaded file is
            // never overwritten in place.
            bool canCancel = loadedContainer.ConfigInfo.TraceConfigurationType == TraceConfigurationType.Landalia;
            bool showOptionDependentConfigState = loadedContainer.ConfigInfo.TraceConfigurationType == TraceConfigurationType.OptionDependent;

            if (canCancel || showOptionDependentConfigState)
            {
                // Discard is hidden and the overwrite box starts unchecked. The dialog is told to
                // select the new configuration after saving.
                var settings = new SaveDialogSettings
                {
                    IsDiscardVisible = false,
                    SelectConfigurationAfterSaving = true,
                    IsOverwriteCheckedInitially = false
                };

                ConfigSaveDialogResult saveResult = CommonPageHelper.ShowSaveDialog(traceConfigurationViewModel,
                                                                                    commonPageViewModel,
                                                                                    traceConfigurationServiceProvider,
                                                                                    configSaveDialogLauncher,
                                                                                    settings);

                // Only Save and Cancel are handled here. Any other result, including Discard,
                // throws.
                switch (saveResult.DialogResult)
                {
                    case DialogResult.Save:
                        traceConfigurationSaver.SaveAs(traceConfigurationViewModel, saveResult.FileName);

                        // Update displayed configuration in combo box
                        commonPageViewModel.SetSelectedTraceConfiguration(loadedContainer.ConfigInfo);
                        break;
                    case DialogResult.Cancel:
                        break;
                    default:
                        throw new InvalidOperationException($"Invalid DialogResult value.");
                }

                // Returning here keeps the in-place save below from also running for these types.
                return;
            }
            
            DataContracts.Model.Configuration.TraceConfiguration traceConfiguration = loadedContainer.TraceConfiguration;
            DataContracts.Model.Configuration.TraceConfigurationFileInformation fileInfo = loadedContainer.ConfigInfo;

            // saveIfNotChanged lets the save go ahead even when nothing was edited. A false result
            // ends the command before the version comparison.
            if (!traceConfigurationSaver.Save(traceConfigurationViewModel, fileInfo.FileName, traceConfiguration, loadedContainer.Source, saveIfNotChanged: true, wipeNonNecessaryItems: true))
            {
                return;
            }

            // Versions are compared by their string form. When they differ, the page's apply
            // command is executed with a null parameter.
            if (loadedContainer.Version.ToString() != commonPageViewModel.SelectedConfigurationContainer.Version.ToString())
            {
                commonPageViewModel.ApplySelectedControllerVersionCommand.Execute(null);
            }
        }
    }
}
