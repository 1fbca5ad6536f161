/*
 * Runs the save-as flow. It builds a dialog view model from the available cell sources, sorted by
 * cell name, and from the display names of user-specific configurations, then shows it. Unless the
 * dialog is cancelled, it saves the loaded trace configuration under the chosen file name for
 * every checked controller node. The node whose source is the loaded one goes through SaveAs and
 * becomes the selected configuration; other sources go through Save with the loaded
 * TraceConfiguration. The whole flow runs inside a SuspendTraceStateProviderAutoUpdate scope for
 * the selected container's source, which the using block disposes on every exit, including cancel.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.SaveAsDialog;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Util.Extensions;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.Dialogs.SaveAsDialog
{
    public class SaveAsCommand : ParameterlessCommandBase
    {
        private readonly ITraceConfigurationViewModel traceConfigurationViewModel;

        private readonly ICommonPageViewModel commonPageViewModel;

        private readonly ITraceConfigurationSaver configurationSaver;

        private readonly ISaveAsDialogLauncher saveAsDialogLauncher;

        private readonly ISaveAsDialogViewModelBuilder saveAsDialogViewModelBuilder;

        private readonly ITraceConfigurationServiceProvider serviceProvider;

        /// <summary>
        /// This field is resolved lazily through TraceStateProvider, unlike the services resolved
        /// in the constructor.
        /// </summary>
        private ITraceStateProvider traceStateProvider;

        public SaveAsCommand(
            [NotNull] ITraceConfigurationViewModel traceConfigurationViewModel,
            [NotNull] ICommonPageViewModel commonPageViewModel,
            [NotNull] ITraceConfigurationServiceProvider serviceProvider, [NotNull] ISaveAsDialogViewModelBuilder saveAsDialogViewModelBuilder)
        {
            if (traceConfigurationViewModel == null)
            {
                throw new ArgumentNullException("traceConfigurationViewModel");
            }

            if (commonPageViewModel == null)
            {
                throw new ArgumentNullException("commonPageViewModel");
            }

            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }

            this.traceConfigurationViewModel = traceConfigurationViewModel;
            this.commonPageViewModel = commonPageViewModel;
            this.serviceProvider = serviceProvider;

            this.saveAsDialogViewModelBuilder = saveAsDialogViewModelBuilder;

            // These services are fetched once here and reused for every execution.
            this.configurationSaver = serviceProvider.GetService<ITraceConfigurationSaver>();
            this.saveAsDialogLauncher = serviceProvider.GetService<ISaveAsDialogLauncher>();
        }

        public ITraceStateProvider TraceStateProvider
        {
            get
            {
                // The assignment inside ?? caches the first non-null result; a null from
                // GetService is requested again on the next access.
                return this.traceStateProvider ?? (this.traceStateProvider = this.serviceProvider.GetService<ITraceStateProvider>());
            }
        }

        public override void Execute()
        {
            using (new SuspendTraceStateProviderAutoUpdate(this.commonPageViewModel.SelectedConfigurationContainer.Source, this.TraceStateProvider, false))
            {
                // ToList takes the names once, before the dialog opens.
                List<string> userSpecificConfigurationDisplayNames = this.commonPageViewModel.TraceConfigurations.SelectDisplayNamesOfUserSpecificConfigurations().ToList();
                // OrderBy is deferred, so the sort runs whenever the builder enumerates the
                // sequence.
                IOrderedEnumerable<ConfigurationSource> availableCells = this.commonPageViewModel.AvailableSources.OrderBy(src => src.CellName);

                ISaveAsDialogViewModel saveAsDialogViewModel = this.saveAsDialogViewModelBuilder.CreateViewModel(availableCells, userSpecificConfigurationDisplayNames, this.traceConfigurationViewModel.LoadedConfigurationContainer, this.serviceProvider);

                DialogResult saveDialogResult = this.ShowSaveAsDialog(saveAsDialogViewModel);
                // Only Cancel stops the flow; any other result proceeds to saving.
                if (saveDialogResult == DialogResult.Cancel)
                {
                    return;
                }

                this.SaveAsCore(saveAsDialogViewModel);
            }
        }

        private void HandleCurrentSelectedSource(string newFileName)
        {
            this.configurationSaver.SaveAs(this.traceConfigurationViewModel, newFileName);
            // This points the page selection at the loaded container's ConfigInfo as it stands
            // after SaveAs.
            this.commonPageViewModel.SetSelectedTraceConfiguration(this.traceConfigurationViewModel.LoadedConfigurationContainer.ConfigInfo);
        }

        private void SaveAsCore(ISaveAsDialogViewModel saveAsDialogViewModel)
        {
            // Only nodes with IsChecked exactly true are saved; null and false are skipped. ToList
            // snapshots them before any save runs. Every cell must have non-null CheckableChildren
            // here, unlike in the filter executor.
            foreach (ControllerNode controllerNode in saveAsDialogViewModel.Cells.SelectMany(c => c.CheckableChildren).Where(x => x.IsChecked == true).OfType<ControllerNode>().ToList())
            {
                // Sources are compared with ==, and a match takes the SaveAs path for the loaded
                // configuration.
                if (controllerNode.ConfigurationSource == this.traceConfigurationViewModel.LoadedConfigurationContainer.Source)
                {
                    this.HandleCurrentSelectedSource(saveAsDialogViewModel.FileName);
                }
                else
                {
                    // Other sources receive the loaded container's TraceConfiguration under the
                    // same file name, with the source's own IsOnlineSource flag passed through.
                    this.configurationSaver.Save(
                        this.traceConfigurationViewModel,
                        saveAsDialogViewModel.FileName,
                        this.traceConfigurationViewModel.LoadedConfigurationContainer.TraceConfiguration,
                        controllerNode.ConfigurationSource,
                        false,
                        true,
                        controllerNode.ConfigurationSource.IsOnlineSource);
                }
            }
        }

        private DialogResult ShowSaveAsDialog(ISaveAsDialogViewModel saveAsDialogViewModel)
        {
            return this.saveAsDialogLauncher.ShowDialog(saveAsDialogViewModel);
        }
    }
}
