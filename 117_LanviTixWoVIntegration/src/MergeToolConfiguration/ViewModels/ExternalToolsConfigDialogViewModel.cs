/*
 * Loads the stored external tool configuration into the shared options view model, turned to the
 * page for one tool type, and saves it back when the OK command runs. The constructor reads the
 * configuration once to fill the view model. OK is enabled only while tools of that type are
 * present and free of validation errors. Saving rereads the stored configuration, replaces its
 * tool list, writes it and raises CloseRequest, which the dialog view turns into closing with a
 * positive result.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Diff.MergeTools.DataContracts;
using BelneVel.Diff.MergeTools.DataContracts.Enums;
using BelneVel.Diff.MergeTools.ViewModels;
using Syritia.Components;

namespace LanviTix.WoVIntegration.MergeToolConfiguration.ViewModels
{
    /// <summary>
    /// Backs the external tools dialog. It edits the shared ExternalToolsOptionViewModel and writes
    /// every tool in it back to the "BelneVel.Diff" configuration on OK.
    /// </summary>
    public class ExternalToolsConfigDialogViewModel : NotifyPropertyChanged
    {
        private readonly RelayCommand applyCommand;
        private readonly ExternalToolType externalToolType;
        /// <summary>
        /// Resolved lazily by ConfigurationService, and the constructor's ReadConfiguration call is
        /// its first use.
        /// </summary>
        private ISyritiaConfigurationService configurationService;

        public ExternalToolsConfigDialogViewModel(ExternalToolType externalToolType)
        {
            this.externalToolType = externalToolType;
            var configuration = this.ReadConfiguration();
            // Because this is the singleton instance, every dialog opened edits the same view
            // model object.
            Viewmodel = ExternalToolsOptionViewModel.Instance;
            Viewmodel.Initialize(configuration.ExternalTools);
            Viewmodel.ChangeOptionPage(this.externalToolType);

            this.applyCommand = new RelayCommand(o => this.SaveConfiguration(), this.CanSaveConfiguration);
        }

        public event EventHandler<CancelEventArgs> CloseRequest;

        public ICommand OkCommand => this.applyCommand;

        public ExternalToolsOptionViewModel Viewmodel { get; set; }

        private ISyritiaConfigurationService ConfigurationService =>
            this.configurationService ?? (this.configurationService = Utils.GetAfService<ISyritiaConfigurationService>());

        private bool CanSaveConfiguration(object obj)
        {
            // Example: with the type Merge and two merge tools, one of them invalid, the list has
            // two entries and the result is false. With no merge tools at all the result is also
            // false.
            var relevantConfigurationAdapters = this.Viewmodel.ToolConfigurations
                .Where(x=>x.ExternalToolType == this.externalToolType)
                .ToList();
            
            if (relevantConfigurationAdapters.Any())
            {
                return relevantConfigurationAdapters
                    .All(x => !x.HasValidationErrors);
            }
            
            return false;
        }

        private void OnCloseRequest(CancelEventArgs e)
        {
            this.CloseRequest?.Invoke(this, e);
        }

        private ExternalToolConfiguration ReadConfiguration()
        {
            // A missing or differently typed stored value yields an empty new configuration, so
            // callers never get null.
            return (this.ConfigurationService.ReadConfiguration("BelneVel.Diff") as ExternalToolConfiguration) ??
                   new ExternalToolConfiguration();
        }

        private void SaveConfiguration()
        {
            // Takes the tools of every type, not only the one on the shown page, so the saved list
            // replaces the whole stored tool list.
            var toolConfigurationList = this.Viewmodel.ToolConfigurations
                .Select(config=> config.ExternalTool)
                .ToList();
            // Rereading the stored configuration keeps any other settings in it, and only
            // ExternalTools is replaced.
            var existingConfiguration = this.ReadConfiguration();
            existingConfiguration.ExternalTools = toolConfigurationList;
            this.ConfigurationService.WriteConfiguration("BelneVel.Diff", existingConfiguration);
            // Cancel false makes the dialog set a true dialog result.
            this.OnCloseRequest(new CancelEventArgs(false));
        }
    }
}
